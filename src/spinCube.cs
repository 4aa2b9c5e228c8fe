/*
 * Spins its object about the world up axis through its own position, at rotateSpeed degrees per
 * second.
 */
using UnityEngine;

public class spinCube : MonoBehaviour {
	public float rotateSpeed = 10.0f;

	void Update(){
		gameObject.transform.RotateAround(transform.position, Vector3.up, rotateSpeed * Time.deltaTime);
	}
}
