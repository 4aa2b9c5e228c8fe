/*
 * Swaps the sound icon between the on and off sprites to match GameControl.soundOn. It refreshes
 * on enable and 0.1 seconds after Start, and does nothing until a GameControl is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound : MonoBehaviour
{
    public Sprite on;
    public Sprite off;

    GameControl gameControl;
    public Image soundImage;

    void Start()
    {
        gameControl = FindObjectOfType<GameControl>();
        Invoke("UpdateSprite", .1f);
    }

    public void UpdateSprite()
    {
        if (!gameControl)
            return;

        if (gameControl.soundOn)
            soundImage.sprite = on;
        else
            soundImage.sprite = off;
    }

    void OnEnable()
    {
        UpdateSprite();
    }
}
