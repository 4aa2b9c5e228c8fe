/*
 * Switches between named child menu panels. Awake collects every child transform into menus, shows
 * "Main" and "Overlay", and hides the rest. DoAction handles named commands and treats any other
 * string as the name of a menu to show. Switching sends HideMenu to the current panel and ShowMenu
 * to the new one without deactivating the old one. Update and DoAction do nothing while
 * gameControl.buttonReady is false.
 */
using UnityEngine;
using GooglePlayGames;
using System.Collections.Generic;

public class Menu : MonoBehaviour {

		public List<Transform> menus;
		string currentMenu = string.Empty;
		bool buttonReady = true;	
		GameControl gameControl;

		void Awake(){
				foreach(Transform menu in transform) {
						menus.Add(menu);
						if(menu.name == "Main"){
								menu.gameObject.SetActive(true);
								menu.gameObject.SendMessage("ShowMenu", SendMessageOptions.DontRequireReceiver);
								currentMenu = "Main";
						} else if(menu.name == "Overlay"){
								menu.gameObject.SetActive(true);
						} else {
								menu.gameObject.SetActive(false);
						}
				}
				gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
		}
	
		void Update () {
				if(!gameControl.buttonReady) return;
				// Escape is ignored during play. On Main it quits; on any other menu it returns to
				// Main.
				if(Input.GetKeyDown(KeyCode.Escape) && gameControl.state != "playing"){
						if(currentMenu == "Main") Application.Quit();
						else DoAction("Main");
				}
		}
		
		public void DoAction(string action){
				if(!gameControl.buttonReady) return;
				switch(action){
						// The leaderboard opens only outside play, but ButtonWait runs in either
						// case.
						case "ShowScores":
								if(gameControl.state != "playing") {
										eSocial.ShowUI(GPGSIds.leaderboard_top_scores);
								}
								gameControl.ButtonWait();
								break;
						case "ShowAchievements":
								eSocial.ShowAchievementsUI();
								break;
						case "ShowQuests":
								eQuests.ViewQuests();
								break;
						case "Facebook":
								Application.OpenURL("http://facebook.com/examplestudio");
								break;
						case "Sound":
								gameControl.ToggleSound();
								break;
						case "Start":
								gameControl.StartGame();
								gameControl.ButtonWait();
								break;
						case "VideoShow":
								eAds.VideoShow();
								BroadcastMessage("ChooseButtons", SendMessageOptions.DontRequireReceiver);
								break;
						case "NoAds":
								eIAP.Buy("com.elvonia.dots.removeads");
								break;
						case "Doubler":
								eIAP.Buy("com.elvonia.dots.doubler");
								break;
						case "Restore":
								eIAP.Restore();
								break;
						// Adds the pending reward to the stars, clears it through RewardReset, and
						// returns to Main.
						case "Collect":
								gameControl.AddStars(gameControl.reward);
								gameControl.RewardReset();
								MenuShow("Main");
								break;
						// Any unrecognised action is taken as a menu name; MenuShow logs a warning
						// if no menu has that name.
						default:
								MenuShow(action);
								break;
				}
		}

		void MenuShow(string newMenu){
				// Nothing changes unless the target exists.
				Transform newTransform = MenuTransform(newMenu);
				if(newTransform != null) {
						MenuTransform(currentMenu).gameObject.SendMessage("HideMenu", SendMessageOptions.DontRequireReceiver);
						currentMenu = newMenu;
						newTransform.gameObject.SetActive(true);
						newTransform.gameObject.SendMessage("ShowMenu", SendMessageOptions.DontRequireReceiver);
				} else{
						Debug.LogWarning("No menu for: "+newMenu);
				}
		}
		
		/// <summary>
		/// Searches menus in order and returns the first transform with a matching name, or null if
		/// there is none.
		/// </summary>
		Transform MenuTransform(string thisMenu){
				Transform menu = null;
				foreach(Transform mT in menus){
						if(mT.name == thisMenu){
								menu = mT;
								break;
						}
				}
				return menu;
		}
		
}
