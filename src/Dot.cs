/*
 * A falling dot that the player links with lines. Reset gives it a bad, star or good role from a
 * roll on a 0–100 scale, and Update moves it down at GameControl's speed. Once it passes y -3.5,
 * its connections decide what happens. A bad dot is recycled and an unconnected star is disabled.
 * An unconnected good dot that never grew ends the game. The first connection grows the dot and
 * shows its collect ring. Line and touch hits end the game only for bad dots during play.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dot : MonoBehaviour {

	public GameObject visibleObject;
	public GameObject badObject;
	public GameObject starObject;
	public SpriteRenderer collectSprite;
	[HideInInspector]
	public string state = "wait";
	SphereCollider visibleCollider;
	SphereCollider starCollider;
	Vector3 velocity;
	float speed = 1.0f;
	float maxSpeed = 3.0f;
	GameControl gameControl;
	Vector3 startPos;
	[HideInInspector]
	public bool blink = false;
	int blinkCounter = 0;
	Line line;
	public List<Dot> connections;
	GameObject blinkObject;
	SphereCollider blinkCollider;
	SpriteRenderer blinkSprite;
	Sprite dotSprite;
	ParticleSystem particle;
	float targetSize = 1.0f;
	[HideInInspector]
	public string type = "good";

// init
	void Awake () {

		gameControl = FindObjectOfType<GameControl>();
		startPos = transform.position;
		visibleCollider = visibleObject.GetComponent<SphereCollider>();
		starCollider = starObject.GetComponent<SphereCollider>();
		blinkSprite = visibleObject.GetComponent<SpriteRenderer>();
		particle = gameObject.GetComponentInChildren<ParticleSystem>();
		dotSprite = blinkSprite.sprite;
	}

// update
	void Update () {

		if (state == "wait") return;
		blinkCounter += 1;
		// The active visual toggles every 20 frames, so the blink rate follows the frame rate.
		if (blink && blinkCounter % 20 == 0) blinkObject.SetActive(!blinkObject.activeSelf);
		// Reset sets velocity to (0, 3, 0), so subtracting it moves the dot down 3 units per
		// second times the game speed.
		transform.position -= velocity * Time.deltaTime * gameControl.speed;
		// Requiring "move" makes this branch run only once; afterwards the dot is "offscreen" and
		// keeps falling.
		if (transform.position.y <= -3.5f && state == "move") {
			state = "offscreen";
			if (type == "bad") gameControl.RecycleDot(this);
			else if (connections.Count == 0) {
				if (type == "star") Disable();
				else if (targetSize == 1.0f) {
					blink = true;
					blinkCounter = 0;

					eTracker.IncrInt("death_miss",1,false);
					gameControl.deathType = "miss";
					ShowParticle(true);
					gameControl.GameOver();
				}
			}
		}

		// collect sprite hit object
		if (blinkObject) {
			// Eases toward targetSize by closing 10 × deltaTime of the gap each frame; e.g.
			// growing from 1 to 1.9 at 60 fps adds about 0.15 in the first frame.
			float newScale = blinkObject.transform.localScale.x + (targetSize - blinkObject.transform.localScale.x)  * Time.deltaTime * 10.0f;
			blinkObject.transform.localScale = new Vector3(newScale,newScale,newScale);
		}
		// Only grown dots animate the collect ring.
		if (targetSize != 1.0f) UpdateCollectSprite ();
	}

// move
	void Move () {

		state = "move";
	}

// emit particle
	void ShowParticle (bool good) {
		if (particle == null) return;

		if (good) {
			particle.transform.localScale = Vector3.one * 2.0f;
			particle.startColor = gameControl.dotColor;
			particle.Emit(100);
		}
		else {
			particle.transform.localScale = Vector3.one * 2.0f;
			particle.startColor = gameControl.badColor;
			particle.Emit(100);
		}
	}

// line hit
	public void LineHit () {
		if (gameControl.state != "playing") return;

		if (type == "bad") {
			eTracker.IncrInt("death_line",1,false);
			blink = true;
			blinkCounter = 0;
			gameControl.deathType = "line_hit";
			gameControl.GameOver();

			ShowParticle(false);
		}
	}

// touch hit
	public void TouchHit () {
		if (gameControl.state != "playing") return;

		if (type == "bad") {
			eTracker.IncrInt("death_touch",1,false);
			blink = true;
			blinkCounter = 0;
			gameControl.deathType = "touch_hit";
			gameControl.GameOver();

			ShowParticle(false);
		}
	}

// update collect sprite
	void UpdateCollectSprite () {

		// scale
		float reduce = 3.0f;
		// The same easing is applied to a third of the ring's scale, so the ring settles at 3 ×
		// 1.9 = 5.7. e.g. from scale 1 at 60 fps: 1/3 + (1.9 − 1/3) × 0.083 ≈ 0.464, times 3 ≈
		// 1.39.
		float newScale = collectSprite.transform.localScale.x / reduce + (targetSize - collectSprite.transform.localScale.x / reduce)  * Time.deltaTime * 5.0f;
		newScale *= reduce;
		collectSprite.transform.localScale = new Vector3(newScale,newScale,newScale);

		// alpha
		collectSprite.color -= new Color(0,0,0,0.01f);
	}

// grow
	public void Grow () {

		// Only the first call does anything; targetSize stays 1.9 until Reset sets it back to 1.
		if (targetSize != 1.0f) return;

		targetSize = 1.9f;
		blinkCollider.enabled = false;

		if (collectSprite) {
			collectSprite.enabled = true;
			collectSprite.color = gameControl.collectColor;
			collectSprite.color -= new Color(0,0,0,0.6f);
			collectSprite.transform.localScale = Vector3.one;
		}

		// set sprite
		if (type == "good") {
			Sprite newSprite = dotSprite;
			// If GameControl supplies a dotCollect sprite, collected good dots switch to it;
			// otherwise they keep the original dot sprite.
			if (gameControl.dotCollect != null) {
				newSprite = gameControl.dotCollect;
			}
			SpriteRenderer[] spriteList = blinkObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer thisSprite in spriteList) {
				thisSprite.sprite = newSprite;
			}
		}
	}

// add connection
	public void AddConnection (Dot whichDot) {
		connections.Add(whichDot);
		// Only the first connection grows the dot; later ones are just appended.
		if (connections.Count == 1) {
			Grow ();
		}
	}

// remove connection
	public void RemoveConnection (Dot whichDot) {
		// Removes only the first match, so a dot added twice needs two calls.
		for (int i=0;i<connections.Count;i++) {
			if (connections[i] == whichDot) {
				connections.RemoveAt(i);
				break;
			}
		}
	}

// connection offscreen
	public bool ConnectionsOffscreen () {
		// True if any connected dot has already gone offscreen.
		bool gone = false;

		foreach (Dot thisDot in connections) {
			if (thisDot.state == "offscreen") gone = true;
		}

		return gone;
	}

// init
	public void Init (Vector3 newStartPos,float typeRandom) {
		// Reactivates a pooled dot and sets its spawn point before Reset moves it there and rolls
		// its type.
		gameObject.SetActive(true);
		startPos = newStartPos;
		Reset (typeRandom);
	}

// set line
	public void SetLine (Line whichLine) {
		line = whichLine;
	}

// disable
	public void Disable () {

		state = "wait";

		// The Line given through SetLine is disabled along with the dot.
		if (line != null) line.Disable();
		if (collectSprite) {
			collectSprite.transform.localScale = Vector3.one;
			collectSprite.enabled = false;
		}
		gameObject.SetActive(false);
	}

// update UI
	void UpdateUI () {
		// Reapplies the collected look; a dot that never grew keeps its default look.
		if (targetSize == 1.0f) return;

		if (collectSprite) {
			collectSprite.enabled = true;
		}

		// set sprite
		if (type == "good") {
			Sprite newSprite = dotSprite;
			if (gameControl.dotCollect != null) {
				newSprite = gameControl.dotCollect;
			}
			SpriteRenderer[] spriteList = blinkObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer thisSprite in spriteList) {
				thisSprite.sprite = newSprite;
			}
		}
	}

// reset
	public void Reset (float typeRandom) {

		// Each old partner drops its link to this dot before the list is replaced, so no partner
		// keeps pointing at a reused dot.
		foreach (Dot thisDot in connections) {
			thisDot.RemoveConnection(this);
		}

		blink = false;
		line = null;
		connections = new List<Dot>();
		transform.position = startPos;
		velocity = new Vector3(0,maxSpeed,0);
		state = "move";

		// bad dot
		if (typeRandom <= 20 && gameControl.score > 1) {
			type = "bad";
			blinkObject = badObject;
			visibleObject.SetActive(false);
			badObject.SetActive(true);
			starObject.SetActive(false);
		// bomb dot
		} else if (typeRandom <= 23 && gameControl.score > 1) {
			type = "star";
			blinkObject = starObject;
			visibleObject.SetActive(false);
			badObject.SetActive(false);
			starObject.SetActive(true);
			blinkCollider = starCollider;
			blinkCollider.enabled = true;

		// normal dot
		} else {
			type = "good";
			blinkObject = visibleObject;
			visibleObject.SetActive(true);
			badObject.SetActive(false);
			starObject.SetActive(false);
			blinkCollider = visibleCollider;
			blinkCollider.enabled = true;

			// set sprite
			SpriteRenderer[] spriteList = blinkObject.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer thisSprite in spriteList) {
				thisSprite.sprite = dotSprite;
			}
		}

		targetSize = 1.0f;
		// Scale returns to 1 so the easing in Update starts from normal size.
		blinkObject.transform.localScale = Vector3.one;

		if (collectSprite) {
			collectSprite.transform.localScale = Vector3.one;
			collectSprite.enabled = false;
		}
	}
}
