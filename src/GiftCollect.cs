/*
 * Drives one gift tile in a bonus menu: day 0 makes it the hourly bonus tile, and any other value
 * makes it a daily-streak tile. The hourly tile refreshes every second from eGift's countdown.
 * Daily tiles refresh shortly after each enable, comparing their day with eGift.day and dayReady.
 * Collect redeems the matching bonus and passes reward to GameControl.ClaimReward.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCollect : MonoBehaviour {
	
	public Text mainLabel;
	public Text starLabel;
	public GameObject checkmark;
	public int day = 1;
	public int reward = 10;
	private Pulse pulse;
	private GameControl gameControl;
	private CanvasGroup canvasGroup;

	// Use this for initialization
	void Start () {
		canvasGroup = GetComponent<CanvasGroup>();
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		// The label shows twice the reward when the star doubler is owned.
		if (gameControl.starDoubler) {
			starLabel.text = "+" + (reward * 2);
		} else {
			starLabel.text = "+" + reward;
		}
		pulse = GetComponent<Pulse>();
		if (day == 0) {
			InvokeRepeating("UpdateHourly", 0, 1);
		} 
	}
	
	private void UpdateHourly() {
		string hourTime = eGift.SecondsUntilHourBonusReady();
		// A countdown of "00:00" means the hourly bonus is ready.
		if (hourTime == "00:00") {
			mainLabel.text = " FREE";
			pulse.enabled = true;
			canvasGroup.alpha = 1;
		} else {
			mainLabel.text = eGift.SecondsUntilHourBonusReady();
			pulse.enabled = false;
			transform.localScale = Vector3.one;
			canvasGroup.alpha = 0.5f;
		}
	}

	private void UpdateDaily() {
		// The first enable can come before Start has cached pulse, so the update is skipped until
		// then.
		if (pulse == null) {
			return;
		}
		
		pulse.enabled = false;
		starLabel.gameObject.SetActive(true);
		checkmark.SetActive(false);
		transform.localScale = Vector3.one;
		mainLabel.text = "DAY\n"+day;
		if (day > 10) {
			mainLabel.text = "DAY\n"+"+";
		}
		// eGift.day is clamped to 11, so the last tile, shown as "DAY +", stays active for any
		// later day, e.g. day 15 matches tile 11.
		if (day == Mathf.Clamp(eGift.day, 0, 11) && eGift.dayReady) {
			pulse.enabled = true;
			canvasGroup.alpha = 1;
		} else if (day < eGift.day) {
			canvasGroup.alpha = 1;
			starLabel.gameObject.SetActive(false);
			checkmark.SetActive(true);
		} else {
			canvasGroup.alpha = 0.5f;
		}
	}

	void OnEnable() {
		if (gameControl != null) {
			if (gameControl.starDoubler) {
				starLabel.text = "+" + (reward * 2);
			} else {
				starLabel.text = "+" + reward;
			}
		} else {
			starLabel.text = "+" + reward;
		}
		if (day == 0) {
			return;
		}
		Invoke("UpdateDaily", 0.1f);
	}
	
	public void Collect() {
		if (day == 0) {
			string hourTime = eGift.SecondsUntilHourBonusReady();
			if (hourTime == "00:00") {
				eGift.RedeemBonus("hour");
				gameControl.ClaimReward(reward);
			}
		} else if (day == Mathf.Clamp(eGift.day, 0, 11) && eGift.dayReady) {
			eGift.RedeemBonus("day");
			gameControl.ClaimReward(reward);
		}
	}
	
}
