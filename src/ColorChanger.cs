/*
 * Recolours the Image, Text, SpriteRenderer or mesh material on this object with the GameControl
 * palette colour chosen by the enum. The colour is applied on each enable, and UpdateUI reapplies
 * it. An object with a GradientUI gets the background and gradient colours instead. Components are
 * cached in Awake, which runs before OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour {

	public enum ColorType {Background,Dot,Bad,Line,Background2};

	public ColorType useColor = ColorType.Background;

	public float alpha = 1.0f;

	Image image;
	Text text;
	SpriteRenderer sprite;
	Material material;
	GradientUI gradientUI;
	GameControl gameControl;

// init
	void Awake () {

		gameControl = (GameControl) FindObjectOfType(typeof(GameControl));

		image = gameObject.GetComponent<Image>();
		text = gameObject.GetComponent<Text>();
		sprite = gameObject.GetComponent<SpriteRenderer>();
		gradientUI = gameObject.GetComponent<GradientUI>();
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		// sharedMaterial is the material asset itself, so setting its colour recolours every
		// renderer that uses it.
		if (meshRenderer) material = meshRenderer.sharedMaterial;
	}

// on enable
	void OnEnable () {

		// Keeps the alpha already on the Image or Text (Text wins if both exist), so fades set on
		// the component survive the recolour.
		float useAlpha = 1.0f;
		if (image) useAlpha = image.color.a;
		if (text) useAlpha = text.color.a;

		// Bad is the fallback; each check below overrides it, so each enum value ends with one
		// palette colour.
		Color useCol = gameControl.badColor;

		if (useColor == ColorType.Dot) useCol = gameControl.dotColor;
		if (useColor == ColorType.Background) useCol = gameControl.backColor;
		if (useColor == ColorType.Line) useCol = gameControl.lineColor;
		if (useColor == ColorType.Background2) useCol = gameControl.gradientColor;

		useCol = new Color(useCol.r,useCol.g,useCol.b,useAlpha);

		if (gradientUI) UpdateGradient();
		else {
			if (image) image.color = useCol;
			if (text) text.color = useCol;
			if (sprite) sprite.color = useCol;
			if (material) material.color = useCol;
		}
	}

// update gradient
	void UpdateGradient () {
		gradientUI.backgroundColor = gameControl.backColor;
		gradientUI.gradientColor = gameControl.gradientColor;
		// Turning the component off and on runs its OnDisable and OnEnable again, so it picks up
		// the colours just assigned.
		gradientUI.enabled = false;
		gradientUI.enabled = true;
	}

// update ui
	void UpdateUI () {

		OnEnable ();
	}
}
