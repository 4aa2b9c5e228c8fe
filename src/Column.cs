/*
 * Spawns dots in one lane at a fixed x by rescheduling itself with Invoke. AddDot asks GameControl
 * for a dot, then Increment reads the next delay and type from two lists built in ResetColumn.
 * Init must run first so the lists exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class Column : MonoBehaviour {

	public float xPos = 0.0f;
	public float timeToAdd = 0.0f;
	List<float> deltaTimeList;
	List<float> typeList;
	public int index = 0;
	public float type = 0;

// system values
	GameControl gameControl;

// init
	void Awake () {

		gameControl = FindObjectOfType<GameControl>();
	}

// init
	public void Init (float newXpos) {

		CancelInvoke("AddDot");
		xPos = newXpos;
		ResetColumn();
	}

// increment
	public void Increment () {

		index++;
		// Wraps to the start after the last of the 10000 entries, so the sequence repeats.
		if (index >= deltaTimeList.Count) index = 0;
		timeToAdd = deltaTimeList[index];
		type = typeList[index];

		CancelInvoke("AddDot");
		// e.g. a delay of 0.5 at speed 2 waits (0.8 + 0.5) / 2 = 0.65 s; a higher game speed
		// shortens the gaps.
		Invoke("AddDot",(0.8f + timeToAdd) / gameControl.speed);
	}

// add dot
	void AddDot () {
		gameControl.AddDot(xPos,type);
		Increment ();
	}

// reset
	public void ResetColumn () {

		deltaTimeList = eRandom.MakeList(0,1.75f,10000);
		typeList = eRandom.MakeList(0,100,10000);
		// Starting at -1 makes the first Increment read entry 0.
		index = -1;
	}
}
