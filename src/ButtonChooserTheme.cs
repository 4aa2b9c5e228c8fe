/*
 * Shows the no-ads and star-doubler purchase buttons on a theme screen when purchases are ready
 * and the feature is not yet owned. The restore button is hidden and never shown again here. The
 * choice reruns on start and on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonChooserTheme : MonoBehaviour {

	public GameObject restoreGO;
	public GameObject noAdsGO;
	public GameObject doublerGO;

	GameControl gameControl;
	List<GameObject> buttonList;

	void Start () {
		gameControl = FindObjectOfType<GameControl>();
		ChooseButtons();
	}

	void ChooseButtons () {
		// OnEnable precedes Start, so the first call runs before GameControl is found and stops
		// here.
		if (gameControl == null) return;
		buttonList = new List<GameObject>();

		restoreGO.SetActive(false);
		noAdsGO.SetActive(false);
		doublerGO.SetActive(false);

		// build list
		if (gameControl.adsOn && eIAP.ready) buttonList.Add(noAdsGO);
		if (!gameControl.starDoubler && eIAP.ready) buttonList.Add(doublerGO);
		
		// activate
		foreach (GameObject thisGO in buttonList) {
			thisGO.SetActive(true);
		}
	}

	void OnEnable () {

		ChooseButtons();
	}	
}
