/*
 * Shows at most maxButtons (here one) of five promo buttons, chosen again on start and on each
 * enable. Every button is hidden first. Candidates are gathered from ad and purchase readiness,
 * then cut at random to the limit, and the sound button is added if the list ends up short.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonChooser : MonoBehaviour {

	int maxButtons = 1;
	public GameObject earnGO;
	public GameObject facebookGO;
	public GameObject noAdsGO;
	public GameObject doublerGO;
	public GameObject soundGO;

	List<GameObject> buttonList;
	GameControl gameControl;

	void Start () {
		gameControl = FindObjectOfType<GameControl>();
		ChooseButtons();
	}

	void ChooseButtons () {
		// OnEnable runs before Start, so the first call comes before GameControl is found and
		// returns here.
		if (gameControl == null) return;
		buttonList = new List<GameObject>();

		// Hiding all five first means a button picked on an earlier enable does not stay visible.
		earnGO.SetActive(false);
		noAdsGO.SetActive(false);
		facebookGO.SetActive(false);
		doublerGO.SetActive(false);
		soundGO.SetActive(false);

		// build list
		if (eAds.VideoIsReady()) buttonList.Add(earnGO);
		if (gameControl.adsOn && eIAP.ready) buttonList.Add(noAdsGO);
		if (!gameControl.starDoubler && eIAP.ready) buttonList.Add(doublerGO);
		buttonList.Add(facebookGO);

		// pick random
		while (buttonList.Count > maxButtons) {
			buttonList.RemoveAt(Random.Range(0,buttonList.Count));
		}

		// empty option
		if (buttonList.Count < maxButtons) {
			buttonList.Add(soundGO);
		}
		
		// activate
		foreach (GameObject thisGO in buttonList) {
			thisGO.SetActive(true);
		}
	}

	void OnEnable () {

		ChooseButtons();
	}
}
