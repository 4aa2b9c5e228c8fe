/*
 * Defines a component whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class Watermark : MonoBehaviour
{

		void Start ()
		{
		
		}
	
		void Update ()
		{
		
		}
}
