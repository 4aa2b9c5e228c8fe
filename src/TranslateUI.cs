/*
 * Applies eTranslate's active font and style to the child Text on wake and on each enable. It also
 * replaces the text with the translation of stringID unless stringID is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateUI: MonoBehaviour
{
    public string stringID;

    Text myLabel;

    void Awake()
    {
        myLabel = gameObject.GetComponentInChildren<Text>();
        UpdateUI();
    }

    void UpdateUI()
    {
        if (myLabel)
        {
            myLabel.font = eTranslate.activeFont;
            myLabel.fontStyle = eTranslate.fontStyle;

            if (stringID != string.Empty)
                myLabel.text = eTranslate.Translate(stringID);
        }
    }

    void OnEnable()
    {
        UpdateUI();
    }
}
