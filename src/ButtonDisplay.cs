/*
 * Chooses which buttons in an inspector-set array to show, using each object's name to pick its
 * rule. A ready gift bonus forces the gift button in ahead of the limit. Other buttons become
 * candidates by coin flip or by ad and purchase state, then are cut at random to the slots left.
 * Every button is hidden first, and the choice reruns on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonDisplay : MonoBehaviour {

	public GameObject[] buttons;
	public int maxButtons = 1;

	List<GameObject> buttonList;
	List<GameObject> forceList;
	GameControl gameControl;
	
	void Start () {

		gameControl = FindObjectOfType<GameControl>();
		ChooseButtons();
	}

	// determine what buttons to display, and which ones to hide
	void ChooseButtons () {
		if (gameControl == null) return;
		buttonList = new List<GameObject>();
		forceList = new List<GameObject>();

		foreach (GameObject thisGO in buttons) {

			// The rule is picked by GameObject name, so renaming a button in the scene changes its
			// behaviour, and any unrecognised name always becomes a candidate.
			switch (thisGO.name) {
			
				// gift
				case "Gift" :
					if (eGift.BonusesReady() > 0) forceList.Add(thisGO);
					else if (Random.Range(0,2) == 1) buttonList.Add(thisGO);
					break;

				// facebook
				case "Facebook" :
					if (Random.Range(0,2) == 1) buttonList.Add(thisGO);
					break;
				
				// video
				case "Earn" :
					if (eAds.VideoIsReady()) buttonList.Add(thisGO);
					break;
				
				// disable ads
				case "NoAds" :
					if (gameControl.adsOn && eIAP.ready) buttonList.Add(thisGO);
					break;
				
				// double coins
				case "Doubler" :
					if (!gameControl.starDoubler && eIAP.ready) buttonList.Add(thisGO);
					break;

				// restore IAP
				case "RestoreIAP" :
					// RestoreIAP joins neither list, so it stays hidden.
					break;

				// default
				default :
					buttonList.Add(thisGO);
					break;
			}

			thisGO.SetActive(false);
		}

		// Slots left after forced buttons; e.g. maxButtons 1 with a gift ready leaves 0, so the
		// loop below removes every random candidate.
		int activeButtons = maxButtons;

		// activate force list
		foreach (GameObject thisGO in forceList) {
			// Forced buttons past the limit stay hidden, so activeButtons never drops below 0.
			if (activeButtons > 0) {
				thisGO.SetActive(true);
				activeButtons--;
			}
		}

		// pick random
		if (buttonList.Count > activeButtons) {
			while (buttonList.Count > activeButtons) {
				buttonList.RemoveAt(Random.Range(0,buttonList.Count));
			}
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
