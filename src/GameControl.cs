/*
 * Runs one round of a touch game in which players chain dots that spawn near the top of the
 * screen, and keeps the player's saved data around it. Start fills fixed pools of dots, lines and
 * touch particles, creates four columns, hooks up the platform services, and restores stars,
 * theme, sound, ad and doubler settings from PlayerPrefs. StartGame resets the pools, columns and
 * counters and sets state to "playing". While playing, LateUpdate eases the speed, sends every
 * touch through CheckContactPoint to grow lineDots, and releases the oldest chained dot once it is
 * offscreen. GameOver returns to "menu", saves records, reports progress and analytics, and opens
 * a menu two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class GameControl : MonoBehaviour {

	public GameObject bottomMatte;
	public string version = "1.0 b2";
	public GameObject watermark;
	public Text starsRoundUI;
	public Text scoreUI;
	public GameObject bestScoreGO;
	private Text bestScoreUI;
	public AudioClip rewardSound;
	public AudioSource music;
	public AudioSource sfx;
	/// <summary>
	/// Only "playing" and "menu" are assigned here; while it is not "playing", LateUpdate does
	/// nothing except ease the music pitch.
	/// </summary>
	[HideInInspector] public string state = "menu";
	[HideInInspector] public int score;
	/// <summary>
	/// Eased toward targetSpeed on every playing frame; both are 0 between rounds because Start and
	/// GameOver zero them.
	/// </summary>
	[HideInInspector] public float speed = 1;
	private float targetSpeed = 1;
	private int maxDots = 4;						//The max dots allowed on the screen
	public Transform dotPrefab;
	public Transform linePrefab;
	/// <summary>
	/// Start creates twenty pooled dots and twenty pooled lines once; an entry counts as free when
	/// its GameObject is inactive.
	/// </summary>
	private List<Dot> dotPool;
	private List<Line> linePool;
	private Vector3 startPos = new Vector3(0, 7, 0);
	[HideInInspector] public bool buttonReady = true;
	private int dotsAtTop = 0;
	private Ray ray;
	private RaycastHit hit;
	/// <summary>
	/// The current chain in joining order: index 0 is the oldest, and the last entry is the dot
	/// that the next touched dot connects from.
	/// </summary>
	private List<Dot> lineDots;
	/// <summary>
	/// Dots spawned during the tutorial, in order; tutorialId indexes the one the hand should point
	/// at.
	/// </summary>
	private List<Dot> tutorialDots;
	private int tutorialId = 0;
	private List<ParticleSystem> particlePool;
	public Transform particlePrefab;
	private float scoreMultiplier = 0.5f;
	private float targetSoundSpeed = 1;
	private bool showMousePos = false;
	
	private List<Column> columns;
	
	//------------------------- THEMES

	//Memory variables
	public Color dotColor = Color.white;
	public Color backColor = Color.black;
	public Color gradientColor = Color.black;
	public Color badColor = Color.red;
	public Color lineColor = Color.white;
	public Color collectColor = Color.white;
	public Sprite dotCollect;
	
	[HideInInspector] public Theme currentTheme;

	//------------------------------- Price and Score
	[HideInInspector] public int stars = 0;
	public Text starsUI;
	
	[HideInInspector] public Theme[] themes;
	
	private AudioListener audioListener;
	[HideInInspector] public bool starDoubler = false;
	
	//----------------------------- OPTIONS
	public bool cheatsOn = true;
	[HideInInspector] public bool soundOn = true;
	[HideInInspector] public bool adsOn = true;
	[HideInInspector] public int showStarScore = 25;
	private Dot hotDot;
	private bool tutorial;
	private float startSpeed = 1.8f;
	private float maxSpeed = 2.5f;
	/// <summary>
	/// Stars earned this round after doubling, shown as "+n" in starsRoundUI.
	/// </summary>
	private int starsRound;
	[HideInInspector] public string deathType = "none";
	private int hintTheme;
	private int lastScore;

	[HideInInspector] public int reward = 25;
	private int rewardBase = 25;

	// Called from eQuests with result
	void QuestAccepted(string questName) {
		foreach (Theme t in themes) {
			if (t.name == questName) {
				SetTheme(t);
				music.Stop();
				sfx.PlayOneShot(rewardSound);
				break;
			}
		}
	}

	// Called from eQuest with results
	void QuestClaimed(string howManyStars) {
		// int.Parse throws on text that is not a whole number, so the callback must pass plain
		// digits.
		ClaimReward(System.Int32.Parse(howManyStars));
	}
	
	/// <summary>
	/// Stores the amount in reward for whichever component handles the "Reward" menu, which is
	/// broadcast to this object and its children.
	/// </summary>
	public void ClaimReward(int rewardStars) {
		reward = rewardStars;
		music.Stop();
		sfx.PlayOneShot(rewardSound);
		gameObject.BroadcastMessage("MenuShow", "Reward", SendMessageOptions.DontRequireReceiver);
	}
	
	void Start() {
		cheatsOn = false;

		eTracker.Initialize();
		eSocial.Initialize("dots", "1.0");
		eQuests.onAccepted += QuestAccepted;
		eQuests.onClaimed += QuestClaimed;
		Application.targetFrameRate = 60;
		eGift.Initialize();
		eBonusTimer.Initialize(new int[] {5, 15, 30, 60, 120, 180});

		// Reward Videos
		eAds.Initialize();
		eAds.onVideoSuccess += VideoSuccess;
        eAds.onVideoFailed += VideoFailed;

		// IAPs
		string itemString = "com.elvonia.dots.removeads,com.elvonia.dots.doubler";
    	string[] itemArray = itemString.Split (',');
		eIAP.Initialize(itemArray);
        eIAP.onStoreSuccess += StoreSuccess;
        eIAP.onStoreFailed += StoreFailed;
        eIAP.onStoreRestore += StoreRestore;

		//Fill and create the dot pool
		dotPool = new List<Dot>();
		for(int i = 0; i < 20; i ++) {
			Transform newDot = Instantiate(dotPrefab, Vector3.zero, Quaternion.identity) as Transform;
			newDot.parent = transform;
			dotPool.Add(newDot.GetComponent<Dot>());
			newDot.gameObject.SetActive(false);
		}
		
		//Fill and create the dot line pool
		linePool = new List<Line>();
		for(int i = 0; i < 20; i ++) {
			Transform newLine = Instantiate(linePrefab, Vector3.zero, Quaternion.identity) as Transform;
			newLine.parent = transform;
			linePool.Add(newLine.GetComponent<Line>());
			newLine.gameObject.SetActive(false);
		}
		
		//Fill and create the touch particle pool, one system for each finger
		particlePool = new List<ParticleSystem>();
		// Five particle systems, matched to touches by index in MoveParticles.
		for(int i = 0; i < 5; i ++) {
			Transform newParticle = Instantiate(particlePrefab, Vector3.zero, Quaternion.identity) as Transform;
			newParticle.parent = transform;
			particlePool.Add(newParticle.GetComponent<ParticleSystem>());
		}
		
		//Create and initialize the columns
		columns = new List<Column>();
		for(int i = 0; i < 4; i ++) {
			columns.Add(gameObject.AddComponent<Column>());
		}
		
		// The four columns sit symmetrically around x = 0, 1.46 units apart.
		columns[0].Init(-2.19f);
		columns[1].Init(-.73f);
		columns[2].Init(.73f);
		columns[3].Init(2.19f);
		
		//Initialize the dot lines
		lineDots = new List<Dot>();
		
		// Get the number of stars
		stars = PlayerPrefs.GetInt("stars", 0);
		// Adding zero stars only clamps, saves and displays the loaded balance.
		AddStars(0);
		
		if(bestScoreGO) {
			bestScoreUI = bestScoreGO.GetComponent<Text>();
		}
		// score is still 0 here, so this only displays the stored best score.
		ShowBestScore();
		
		// Get all the themes
		themes = gameObject.GetComponentsInChildren<Theme>(true);
		
		// Get the current theme
		hintTheme = PlayerPrefs.GetInt("hintTheme", 0);
		string whichTheme = PlayerPrefs.GetString("currentTheme", "Default");
		
		// Themes are looked up among this object's children, inactive ones included; if none
		// carries the saved name, no theme is applied and currentTheme stays unset.
		foreach (Theme t in themes) {
			if (t.name == whichTheme) {
				SetTheme(t);
				break;
			}
		}

		// Sound
		soundOn = ((PlayerPrefs.GetInt("soundOn", 1) == 1) ? true : false);
		// AudioListener.volume is global, so 0 silences every source in the scene.
		if (soundOn) {
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}
		
		// Ads
		adsOn = ((PlayerPrefs.GetInt("adsOn", 1) == 1) ? true : false);
		
		// Star doubler
		starDoubler = ((PlayerPrefs.GetInt("starDoubler", 0) == 1) ? true : false);

		// Reward
		RewardReset();

		//--------- Check to see if first time
		lastScore = PlayerPrefs.GetInt("bestScore", 0);
		// A player whose best score is below 10 starts in tutorial mode.
		if (lastScore < 10) {
			tutorial = true;
		}

		targetSpeed = 0;
		targetSoundSpeed = 1;
		speed = 0;

		if (starsRoundUI) {
			starsRoundUI.text = string.Empty;
		}
		
		if (bottomMatte) {
			bottomMatte.SetActive(false);
		}
	}

	/// <summary>
	/// The emission rate is a struct, so the edited copy must be assigned back for the change to
	/// take effect.
	/// </summary>
	private void ParticleChangeRate(ParticleSystem particleSystem, float newRate)
	{
		var emitter = particleSystem.emission;
		var rate = emitter.rate;
		rate.constantMax = newRate;
		emitter.rate = rate;
	}

	private void UnlockIAP(string productID) {
	}
	
	///-------------------------- IAPs
	private void StoreSuccess(string productID) {
		music.pitch = 1;
		targetSoundSpeed = 1;
		music.Stop();
		sfx.PlayOneShot(rewardSound);
		// A purchase unlocks its product through the same path as a restore.
		StoreRestore(productID);
		gameObject.BroadcastMessage("ChooseButtons", SendMessageOptions.DontRequireReceiver);
	}

	private void StoreFailed (string productID) {
	}

	/// <summary>
	/// Products are matched by substring, so any ID containing "doubler" or "removeads" unlocks
	/// that feature and the flag is saved.
	/// </summary>
	private void StoreRestore(string productID) {
		if (productID.IndexOf("doubler") != -1) {
			starDoubler = true;
			PlayerPrefs.SetInt("starDoubler", 1);
		} else if (productID.IndexOf("removeads") != -1) {
			adsOn = false;
			PlayerPrefs.SetInt("adsOn", 0);
		}
	}

	public void RewardReset() {
		reward = rewardBase;
	}

	private void VideoSuccess() {
		music.pitch = 1;
		targetSoundSpeed = 1;
		music.Stop();
		sfx.PlayOneShot(rewardSound);
		RewardReset();
		gameObject.BroadcastMessage("MenuShow", "Reward", SendMessageOptions.DontRequireReceiver);
	}

	private void VideoFailed() {
		
	}

	public void ToggleSound() {
		soundOn = !soundOn;

		if (soundOn) {
			AudioListener.volume = 1;
		} else {
			AudioListener.volume = 0;
		}

		PlayerPrefs.SetInt("soundOn", soundOn ? 1 : 0);
	}

	/// <summary>
	/// Restarting the coroutine keeps buttonReady false until one second after the most recent
	/// call.
	/// </summary>
	public void ButtonWait() {
		StopCoroutine("PauseButtonCR");
		StartCoroutine("PauseButtonCR");
	}

	IEnumerator PauseButtonCR() {
		buttonReady = false;
		yield return new WaitForSeconds(1);
		buttonReady = true;
	}

	/// <summary>
	/// Ends the round when the given dot is the newest dot in the chain; it does nothing while the
	/// chain is empty.
	/// </summary>
	public void CheckLastDot(Dot thisDot) {
		if (lineDots.Count == 0) {
			return;
		}

		if (lineDots[lineDots.Count - 1] == thisDot) {
			GameOver();
		}
	}

	void LateUpdate() {
		if (music) {
			// Moves the pitch a fraction deltaTime of the way to its target each frame, e.g. from
			// -5 toward 1 at 60 fps the first step reaches -4.9.
			music.pitch = music.pitch + (targetSoundSpeed - music.pitch) * Time.deltaTime * 1;
		}
		
		if (state != "playing") {
			return;
		}

		// Update the speed
		speed = speed + (targetSpeed - speed) * Time.deltaTime;

		// Runs after speed has moved a deltaTime fraction of the gap, e.g. 1.8 toward 2.0 at 60
		// fps gives about 1.8033.
		CheckDots();
		MoveParticles();

		// Only the oldest chained dot is checked, so at most one dot leaves the chain per frame,
		// and only after it is "offscreen" and ConnectionsOffscreen returns true.
		if (lineDots.Count > 0) {
			if (lineDots[0].state == "offscreen") {
				if (lineDots[0].ConnectionsOffscreen()) {
					lineDots[0].Disable();
					lineDots.RemoveAt(0);
				}
			}
		}
	}
	
	public void RecycleDot(Dot whichDot){
		whichDot.Disable();
	}
	
	/// <summary>
	/// Takes the first inactive pooled dot and spawns it at startPos height; if all twenty are
	/// active, no dot is added.
	/// </summary>
	public void AddDot(float xPos, float type) {
		for(int i = 0; i < dotPool.Count; i ++) {
			if(!dotPool[i].gameObject.activeSelf) {
				dotPool[i].Init(new Vector3(xPos, startPos.y, startPos.z), type);
				
				// Tutorial
				if (tutorial) {
					tutorialDots.Add(dotPool[i]);
					// Only the first tutorial dot of a round triggers HandShow here; later targets
					// are shown as each tutorial dot is joined.
					if (tutorialDots.Count == 1) {
						gameObject.BroadcastMessage("HandShow", tutorialDots[tutorialId].transform, SendMessageOptions.DontRequireReceiver);
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Removes only the first occurrence; a dot not in the chain is ignored.
	/// </summary>
	public void ClearDot(Dot whichDot) {
		for(int i = 0; i < lineDots.Count; i ++) {
			if(lineDots[i] == whichDot) {
				lineDots.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// Raycasts one screen point and joins the hit dot to the chain, or passes a "bad" dot its
	/// touch.
	/// </summary>
	private void CheckContactPoint(Vector2 contactPoint) {
		//Cast a ray from the tap position
		ray = Camera.main.ScreenPointToRay(contactPoint);
		Transform hitTransform = null;
		if(Physics.Raycast(ray, out hit)) {
			hitTransform = hit.collider.transform;
		}		

		Dot hitDot = null;
		if(hitTransform != null) {
			hitDot = hitTransform.GetComponentInParent<Dot>();
		}
		
	  	//Check to see if the current touch has hit a new dot
		if(hitDot != null) {
			// A dot already in the chain is ignored, so a finger resting on it does not rejoin it
			// every frame.
			foreach(Dot dot in lineDots) {
				if(dot == hitDot) {
					hitDot = null;
					break;
				}
			}
		}
		if(hitDot != null && hitDot) {
			
			// Bad dots are never added to the chain.
			if (hitDot.type == "bad") {
				hitDot.TouchHit();
			} else {
			
				// Tutorial
				if (tutorial) {
					// Each non-bad join advances the tutorial: ids 1 and 2 move the hand to
					// tutorialDots[1] and [2], and id 3 ends the tutorial at startSpeed.
					tutorialId += 1;
					if (tutorialId > 2) {
						tutorial = false;
						targetSpeed = startSpeed;
						music.Play();
						gameObject.BroadcastMessage("HandHide", SendMessageOptions.DontRequireReceiver);
					} else if (tutorialId < tutorialDots.Count) {
						gameObject.BroadcastMessage("HandShow", tutorialDots[tutorialId].transform, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				Dot lastHitDot = null;
				// The first dot of a chain only grows; every later dot connects both ways to the
				// previous newest dot and gets a line from it.
				if(lineDots.Count > 0) {
					lastHitDot = lineDots[lineDots.Count - 1];
					lastHitDot.AddConnection(hitDot);
					hitDot.AddConnection(lastHitDot);
					if (hitDot.type == "star") {
						AddScore(1);
						AddStars(1);
					} else {
						AddScore(1);
					}
					
					AddLine(1, lastHitDot, hitDot);
				} else {
					hitDot.Grow();
					AddScore(1);
				}
				
				lineDots.Add(hitDot);
			}
		}
	}
	
	/// <summary>
	/// Touch i drives particle system i, placed at the touch's world point plus 2 on z.
	/// </summary>
	private void MoveParticles() {
		Vector3 mousePosition;
		
		//Move a particle system to each touch
		int i = 0;
		while(i < Input.touchCount) {
			mousePosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position);
			ParticleChangeRate(particlePool[i], 50);
			particlePool[i].transform.position = mousePosition + new Vector3(0, 0, 2);
			i++;
		}
		// Unused systems emit nothing, so their existing particles fade out.
		for(int j = Input.touchCount; j < particlePool.Count; j ++) {
			ParticleChangeRate(particlePool[j], 0);
		}
	}
	
	private void CheckDots() {
		for(int i = 0; i < Input.touchCount; i++) {			
			CheckContactPoint(Input.GetTouch(i).position);
		}
	}
	
	/// <summary>
	/// Takes the first inactive pooled line; the line is registered on dot1, the older dot of the
	/// pair.
	/// </summary>
	private void AddLine(float width, Dot dot1, Dot dot2) {
		for(int i = 0; i < linePool.Count; i ++) {
			if(!linePool[i].gameObject.activeSelf) {
				linePool[i].Init(width, dot1, dot2);
				dot1.SetLine(linePool[i]);
				break;
			}
		}
	}
	
	private void AddScore(int howMuch) {
		score += howMuch;
		// Concatenating with an empty string turns the int into display text.
		scoreUI.text = string.Empty + score;
	}
	
	public void AddStarScore() {
		// Sets the star-score threshold 75 points above the current score.
		showStarScore = score + 75;
	}
	
	public void ShowWatermark(bool showIt) {
		if (watermark) {
			watermark.SetActive(showIt);
		}
	}

	public void StartGame() {

		ShowWatermark(false);
		
		if (bottomMatte) {
			bottomMatte.SetActive(true);
		}
		
		state = "playing";
		score = 0;
		bestScoreGO.SetActive(false);
		eTracker.IncrInt("games_started", 1, true);

		showStarScore = 25;
		starsRound = 0;
		
		// lastScore is the previous round's score, or the best score at launch, so a weak round
		// brings the tutorial back.
		if (lastScore < 10) {
			tutorial = true;
		}
		tutorialId = 0;
		tutorialDots = new List<Dot>();
		if (tutorial) {
			targetSpeed = 0.5f;
		} else {
			targetSpeed = startSpeed;
		}
		// Speed jumps straight to the target at round start instead of easing.
		speed = targetSpeed;
		targetSoundSpeed = 1;
		if (music) {
			// Starts at pitch -5, and LateUpdate then eases it up toward targetSoundSpeed.
			music.pitch = -5;
			music.Play();
		}
		
		scoreUI.text = string.Empty + score;
		if (starsRoundUI) {
			starsRoundUI.text = string.Empty;
		}
		
		// Unpause
		Time.timeScale = 1;
		
		//Hide all dot objects
		for(int i = 0; i < dotPool.Count; i ++) {
			// Every pooled dot and line is deactivated, which also marks it free for reuse.
			dotPool[i].gameObject.SetActive(false);
		}
		//Hide all line objects
		for(int i = 0; i < linePool.Count; i ++) {
			linePool[i].gameObject.SetActive(false);
		}
		
		eRandom.MakeRandom(true);
		
		//Reset all the columns
		for(int i = 0; i < columns.Count; i ++) {
			columns[i].ResetColumn();
			columns[i].Increment();
			// Divides each column's timeToAdd by the speed and adds it to the current time, e.g. 2
			// at speed 1.8 lands about 1.11 seconds ahead.
			columns[i].timeToAdd = Time.time + columns[i].timeToAdd / speed;
		}
		
		//Reset all variables
		lineDots = new List<Dot>();
		
		gameObject.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
		
		//Hide the main menu
		gameObject.BroadcastMessage("MenuShow", "Game", SendMessageOptions.DontRequireReceiver);
		
		// Cancelling first keeps only one repeating call active, at one call per second.
		CancelInvoke("IncreaseSpeed");
		InvokeRepeating("IncreaseSpeed", 1f, 1f);
	}

	private void IncreaseSpeed() {
		if (tutorial) {
			return;
		}
		// Adds 0.007 per second, clamped to between 1 and maxSpeed, e.g. from 1.8 it reaches 2.5
		// after 100 seconds.
		targetSpeed = Mathf.Clamp(targetSpeed + 0.007f, 1, maxSpeed);

		if (state == "playing") {
			// With startSpeed 1.8 the divisor is 2.7, and the highest targetSpeed of 2.5 gives
			// about 0.93, so the clamp yields 1.
			targetSoundSpeed = Mathf.Clamp(targetSpeed / (startSpeed * 1.5f), 1, 1.5f);
			if (targetSoundSpeed == 1 && music) {
				music.pitch = targetSoundSpeed;
			}
		}
	}
	
	/// <summary>
	/// Saves the round score only when it beats the stored best, then displays the larger of the
	/// two.
	/// </summary>
	private void ShowBestScore() {
		bestScoreGO.SetActive(true);
		int bestScore = PlayerPrefs.GetInt("bestScore", 0);
		if(score > bestScore) {
			bestScore = score;
			PlayerPrefs.SetInt("bestScore", bestScore);
		}
		
		bestScoreUI.text = string.Empty + bestScore;
	}
	
	private void ReportProgress() {
		// Report Scores
		int bestScore = PlayerPrefs.GetInt("bestScore", 0);
		// Each value is a percentage of its threshold, clamped to 0–100, e.g. a best score of 250
		// reports 100, 50 and 25.
		eSocial.ReportProgress("ACHIEVEMENT_SCORE_100", Mathf.Clamp(bestScore/100f * 100, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_SCORE_500", Mathf.Clamp(bestScore/500f * 100, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_SCORE_1000", Mathf.Clamp(bestScore/1000f * 100, 0f, 100f));
		
		// Dots
		eSocial.ReportProgress("ACHIEVEMENT_DOTS_1000", Mathf.Clamp(eTracker.GetInt("dots_joined", 0)/1000f * 100, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_DOTS_10000", Mathf.Clamp(eTracker.GetInt("dots_joined", 0)/10000f * 100, 0f, 100f));
	
		// Stars
		eSocial.ReportProgress("ACHIEVEMENT_STARS_100", Mathf.Clamp(eTracker.GetInt("stars_collected", 0)/100f * 100, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_STARS_1000", Mathf.Clamp(eTracker.GetInt("stars_collected", 0)/1000f * 100, 0f, 100f));
		
		// Games Played
		eSocial.ReportProgress("ACHIEVEMENT_GAMES_100", Mathf.Clamp(eTracker.GetInt("games_started", 0)/100f * 100, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_GAMES_500", Mathf.Clamp(eTracker.GetInt("games_started", 0)/500f * 100, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_GAMES_1000", Mathf.Clamp(eTracker.GetInt("games_started", 0)/1000f * 100, 0f, 100f));
		
		// Update the leaderboard
		eSocial.ReportScore(bestScore, GPGSIds.leaderboard_top_scores);
				
		// Update Quest if necessary
		eQuests.UpdateQuests();
		// Joined dots count toward the quest event only while the active theme's name equals
		// eQuests.current.
		if (currentTheme.name == eQuests.current) {
			uint howMany = (uint) DotsJoined();
			eQuests.IncrementEvent("EVENT_DOTS_JOINED", howMany);
		}
	}
	
	// Dots joined is the score minus the star dots linked this round; starsRound counts them
	// doubled with the doubler.
	int DotsJoined() {
		return score - starsRound / (starDoubler ? 2 : 1);
	}

	public void GameOver() {		
		ShowWatermark(true);

		state = "menu";
		CancelInvoke("IncreaseSpeed");
		// Stored before the speed reset so that Share and the next StartGame's tutorial check see
		// this round's score.
		lastScore = score;
		eTracker.IncrInt("dots_joined", DotsJoined(), true);
		ShowBestScore();
		float topSpeed = PlayerPrefs.GetFloat("topSpeed", 0);
		// Keeps the highest targetSpeed ever reached in PlayerPrefs.
		if (targetSpeed > topSpeed) {
			topSpeed = targetSpeed;
			PlayerPrefs.SetFloat("topSpeed", topSpeed);
		}
		targetSpeed = 0;
		// With a target of 0, LateUpdate slows the music toward pitch 0 while the menu is shown.
		targetSoundSpeed = 0;
		speed = targetSpeed;
		
		Invoke("ShowMainMenu", 2);
		
		ReportProgress();
		// Captures the end screen for a later Share call.
		TakeScreenshot();

		int dotsJoined = DotsJoined();
		Analytics.CustomEvent("game_over", new Dictionary<string, object>
		{
		    { "score", lastScore },
		    { "dots", dotsJoined },
			{ "stars", starsRound },
			{ "version", version },
			{ "death", deathType}
		});
	}
	
	public void Share() {
		eShare.ShareScreenshot("Join The Dots", "I just scored " + lastScore + " in #jointhedots http://dots.example");
	}
	
	private void TakeScreenshot() {
		StartCoroutine("TakeScreenshotCR");
	}
	
	IEnumerator TakeScreenshotCR() {
		// Waits until the frame has finished rendering, so the screenshot holds the completed
		// frame.
		yield return new WaitForEndOfFrame();
		eShare.TakeScreenshot();
	}
	
	private void ShowMainMenu() {
		if(adsOn) {
			eAds.InterShow();
		}
		
		if (bottomMatte) {
			bottomMatte.SetActive(false);
		}
		
		// Until a non-Default theme has been chosen, a player with at least 10 stars is sent to
		// the Themes menu.
		if (hintTheme == 0 && stars >= 10) {
			ShowWatermark(false);
			gameObject.BroadcastMessage("MenuShow", "Themes", SendMessageOptions.DontRequireReceiver);
		} else {
			gameObject.BroadcastMessage("MenuShow", "Main", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//------------------------------ THEMES ------------------------------
	public void SetTheme(Theme newTheme) {
		// Reapplying the current theme is skipped, so its music does not restart.
		if (currentTheme == newTheme) {
			return;
		}
		
		// Hint that they can use themes
		if (hintTheme == 0 && newTheme.name != "Default") {
			hintTheme = 1;
			PlayerPrefs.SetInt("hintTheme", hintTheme);
		}
		
		currentTheme = newTheme;
		
		PlayerPrefs.SetString("currentTheme", currentTheme.name);

		ApplyTheme();
	}
	
	/// <summary>
	/// Copies the theme's colors into the shared fields, restarts its music at normal pitch, then
	/// broadcasts UpdateUI so that listeners such as Gradient can recolor.
	/// </summary>
	private void ApplyTheme() {
		//Memory variables
		backColor = currentTheme.backColor;
		dotColor = currentTheme.dotColor;
		gradientColor = currentTheme.gradientColor;
		badColor = currentTheme.badColor;
		lineColor = currentTheme.lineColor;
		collectColor = currentTheme.collectColor;
		dotCollect = currentTheme.dotCollect;
		
		music.clip = currentTheme.music;
		music.pitch = 1;
		targetSoundSpeed = 1;
		music.Play();
		
		gameObject.BroadcastMessage("UpdateUI", SendMessageOptions.DontRequireReceiver);
	}

	public void ChangeMenu(string whichMenu) {
		gameObject.BroadcastMessage("MenuShow", whichMenu, SendMessageOptions.DontRequireReceiver);
	}
	
	//------------------------------ STARS ------------------------------
	public void AddStars(int howMany) {
		
		// The lifetime tracker counts stars before doubling, and only while a round is being
		// played.
		if (state == "playing") {
			eTracker.IncrInt("stars_collected", howMany, false);
		}
		
		// The doubler affects gains only, e.g. AddStars(1) adds 2 to stars and starsRound, while a
		// negative amount is applied unchanged.
		if (howMany > 0 && starDoubler) {
			howMany *= 2;
		}
		
		stars += howMany;
		
		if (state == "playing") {
			starsRound += howMany;
			if (starsRoundUI) {
				starsRoundUI.text = "+" + starsRound;
			}
		}
		
		// Spending more than the balance leaves the balance at 0.
		if (stars < 0) {
			stars = 0;
		}
		
		//Save the new value
		PlayerPrefs.SetInt("stars", stars);
		
		if (starsUI) {
			starsUI.text = string.Empty + stars;
		}
	}
}
