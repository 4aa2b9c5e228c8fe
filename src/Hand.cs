/*
 * Moves a tutorial pointer onto a target each LateUpdate; a HandShow broadcast sets the target,
 * and HandHide clears it and parks the pointer far offscreen.
 */
using UnityEngine;

public class Hand : MonoBehaviour {
	
	Transform follow;
	public GameObject hand;
	
	// Use this for initialization
	void Start () {
		HandHide();
	}
	
	void LateUpdate() {
		if (follow) {
			transform.position = follow.position;
		}
	}
	
	private void HandShow(Transform followTransform) {
		hand.SetActive(true);
		follow = followTransform;
	}
	
	private void HandHide() {
		follow = null;
		transform.position = new Vector3(-1000, -1000, -1000);
		hand.SetActive(false);
	}
}
