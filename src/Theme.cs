/*
 * Represents one selectable colour theme. A theme is unlocked if the PlayerPrefs key "theme_" plus
 * its object name is set, if its price is zero, or if eQuests.current equals its name. UpdateUI
 * shows the unlocked or the locked child to match. While the theme is locked and affordable,
 * Update makes it pulse. SetTheme charges the price when needed, applies the theme through
 * gameControl, and returns to Main.
 */
using UnityEngine;
using UnityEngine.UI;

public class Theme : MonoBehaviour
{
		public AudioClip music;
		public Sprite dotCollect;
		public Image dot;
		public Image background;
		public GameObject locked;
		public GameObject unlockedGO;
		public int price = 50;
		public Color backColor = Color.black;
		public Color gradientColor = Color.black;
		public Color dotColor = Color.white;
		public Color badColor = Color.red;
		public Color lineColor = Color.white;
		public Color collectColor = Color.white;
		GameControl gameControl;
		bool unlocked = false;

		void Start ()
		{
				gameControl = FindObjectOfType<GameControl>();
				dot.color = dotColor;
				Text priceText = locked.GetComponentInChildren<Text>();
				if(priceText){
						// Concatenating with an empty string turns the int price into text.
						priceText.text = string.Empty + price;
				}
				UpdateUI();
		}
	
		void Update ()
		{
				if(unlocked){
						return;
				}
				if(gameControl.stars >= price){
						// Uses real time, so timeScale does not affect it; the scale swings
						// between 0.9 and 1.1 about every 1.26 seconds.
						float size = 1 + Mathf.Sin(Time.realtimeSinceStartup * 5) * 0.1f;
						transform.localScale = new Vector3(size, size, size);
				}
		}

		void UpdateUI(){
				unlocked = PlayerPrefs.GetInt("theme_" + transform.name, 0) == 1 ? true : false;
				if(price == 0) unlocked = true;
				if(eQuests.current == this.name) unlocked = true;
				if(unlocked) {
						unlockedGO.SetActive(true);
						locked.SetActive(false);
						GradientUI g = unlockedGO.GetComponent<GradientUI>();
						if(g){
								g.backgroundColor = backColor;
								g.gradientColor = gradientColor;
						}
				} else {
						unlockedGO.SetActive(false);
						locked.SetActive(true);
				}
				// Clears any pulse scale left over from Update.
				transform.localScale = Vector3.one;
		}

		public void SetTheme(){
				if(!gameControl.buttonReady) return;
				// An unlocked theme is applied at no cost.
				if(unlocked) {
				} else if(gameControl.stars >= price||gameControl.cheatsOn){
						gameControl.AddStars(-price);
						// The unlock is stored under the same key that UpdateUI reads.
						PlayerPrefs.SetInt("theme_"+transform.name, 1);
				} else {
						return;
				}
				gameControl.SetTheme(this);
				gameControl.ChangeMenu("Main");
		}

		void OnEnable(){
				// UpdateUI does not touch gameControl, so it can run here before Start has found
				// it.
				UpdateUI();
		}
}
