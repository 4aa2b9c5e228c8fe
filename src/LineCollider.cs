/*
 * Passes each trigger contact to the Dot on the touching object or its parents through LineHit.
 */
using UnityEngine;

public class LineCollider : MonoBehaviour {

	void Start () {
	
	}

	void OnTriggerEnter(Collider collision) {
		Dot dot = collision.gameObject.GetComponentInParent<Dot>();
		if(dot) dot.LineHit();
	}
}
