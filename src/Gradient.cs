/*
 * Colors a four-vertex mesh with the theme's gradientColor on vertices 0 and 2 and backColor on
 * vertices 1 and 3, refreshing on Start, on each later enable, and whenever an UpdateUI broadcast
 * follows a theme change.
 */
using UnityEngine;

public class Gradient : MonoBehaviour {
	
	private GameControl gameControl;
	
	public Color startColor = Color.red;
	public Color endColor = Color.blue;
	
	void Start () {
		gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		ChangeColor();
	}

	private void ChangeColor() {
		startColor = gameControl.gradientColor;
		endColor = gameControl.backColor;
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Color[] colors = new Color[mesh.vertices.Length];

		colors[0] = startColor;
		colors[1] = endColor;
		colors[2] = startColor;
		colors[3] = endColor;

		mesh.colors = colors;
	}

	private void UpdateUI() {
		ChangeColor();
	}
	
	void OnEnable() {
		if (gameControl == null) {
			return;
		}
		ChangeColor();
	}
}
