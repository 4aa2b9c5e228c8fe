/*
 * Slides buttons between their parent's origin and their authored positions. Awake records each
 * button's starting local position and collapses it to zero. Update then moves every button toward
 * either its recorded spot or zero, depending on state, which Toggle flips.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialButtons: MonoBehaviour
{
    public GameObject[] buttons;

    List<Vector3> origPos;
    string state = "awake";

    void Awake()
    {
        origPos = new List<Vector3>();

        foreach (GameObject button in buttons)
        {
            origPos.Add(button.transform.localPosition);
            button.transform.localPosition = Vector3.zero;
        }

        state = "hide";
    }

    void Update()
    {
        if (state == "show")
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                // Each frame covers the gap times deltaTime*10, which gives an ease-out. At 60 fps
                // that is about a sixth of the remaining distance.
                buttons[i].transform.localPosition += (origPos[i] - buttons[i].transform.localPosition) * Time.deltaTime * 10;
            }
        }
        else if (state == "hide")
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].transform.localPosition += (Vector3.zero - buttons[i].transform.localPosition) * Time.deltaTime * 10;
            }
        }
    }

    /// <summary>
    /// Restarting the half-second timer means rapid repeated calls produce a single Toggle.
    /// </summary>
    public void DelayedToggle()
    {
        CancelInvoke("Toggle");
        Invoke("Toggle", .5f);
    }

    public void Toggle()
    {
        if (state == "show")
            state = "hide";
        else
            state = "show";
    }

    void HideButtons()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].transform.localPosition = Vector3.zero;
        }

        state = "hide";
    }

    void OnEnable()
    {
        if (state != "awake")
            HideButtons();
    }
}
