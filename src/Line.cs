/*
 * Draws a line between two Dot objects by placing this transform at the first dot, pointing its
 * forward axis at the second, and stretching its z scale by the distance times a growth factor.
 * Init shows the line and restarts growth at zero. LateUpdate then eases growth toward 1 each
 * frame, so the line extends out from the first dot. Disable and Reset return it to the idle
 * "wait" state.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
		Dot end1;
		Dot end2;
		string state = "wait";
		bool blink;
		float width = 1;
		float growth;
		GameControl gameControl;

		void Awake () {
				gameControl = FindObjectOfType<GameControl>();
		}
	
		void LateUpdate () {
				if(state == "wait") return;
				// Each frame closes a fraction of the remaining gap to 1; with deltaTime 0.016 and
				// speed 1 the fraction is 0.16, taking growth from 0 to 0.16, then to about 0.29.
				growth += (1-growth) * Time.deltaTime * 10 * gameControl.speed;
				DrawLine(end1.transform.position, end2.transform.position);
		}
		
		void DrawLine(Vector3 point1, Vector3 point2){
				// Coincident points give no direction for forward, so the previous pose is kept.
				if (point2 == point1) return;
				transform.position = point1;
				float ratio = Vector3.Distance(point1, point2)*growth;
				transform.localScale = new Vector3(width, width, ratio);
				transform.forward = point2 - point1;
		}
		
		public void Init(float howWide, Dot dot1, Dot dot2){
				state = "alive";
				gameObject.SetActive(true);
				width = howWide;
				growth = 0;
				end1 = dot1;
			 	end2 = dot2;
				DrawLine(end1.transform.position, end2.transform.position);
		}
		
		public void Disable(){
				state = "wait";
				gameObject.SetActive(false);
		}
		
		public void Reset(){
				growth = 0;
				end1 = null;
				end2 = null;
				blink = false;
				state = "wait";
		}
}
