/*
 * Shows the video reward as "+N" on the child label, doubled when the star doubler is owned; e.g.
 * a reward of 25 with the doubler shows "+50". The label is refreshed in Awake and on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class EarnText : MonoBehaviour {

	Text myLabel;
	GameControl gameControl;

// init
	void Awake () {
		gameControl = FindObjectOfType<GameControl>();
		myLabel = gameObject.GetComponentInChildren<Text>();
		UpdateUI ();
	}

// update ui
	void UpdateUI () {
		if (myLabel) {
			int value = gameControl.reward;
			if (gameControl.starDoubler) value *= 2;
			myLabel.text = "+" + value;
		}
	}

// update
	void OnEnable () {

		UpdateUI();
	}
}
