/*
 * Demonstrates the ActivityView sharing plugin. Start sets the popover anchor, the file paths and
 * the excluded activity types. Coroutines capture the screen or load an image or GIF file into
 * imgBytes, then pass the bytes to the plugin. The native side reports Twitter results through the
 * callbacks, which it finds by the object name and method name passed as strings. The GIF share
 * shows a progress bar, and its callback hides the bar and allows it to be shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using IndieYP;

public class Example : MonoBehaviour
{
    public GameObject screenshotView;
    private ActivityView.UIActivityType[] excludedActivities;
    private byte[] imgBytes;
    private uint imgLength;
    private Texture2D lastCapture;

    public string textForSharing = "Unity 3d plugin";
    public string subjectTitle = "Unity title";
    public string errorMessage = "Check your social service login status";

    private string streamingImg = string.Empty;
    private string streamingGif = string.Empty;

    private bool showProgressBarEnabled = true;

    void Start()
    {
        // before other function, please set a anchor to set the start point of popover.
        ActivityView.InitAnchor(ActivityView.Anchor.BottomRight);

        // Paths under the plugin's app data directory, ready for the load coroutines.
        streamingImg = ActivityView.AppDataPath + "/test.png";
        streamingGif = ActivityView.AppDataPath + "/test.gif";

        excludedActivities = new ActivityView.UIActivityType[] { ActivityView.UIActivityType.Message, ActivityView.UIActivityType.Mail, ActivityView.UIActivityType.AirDrop };
    }

    // Call back function from native module (iOS & Android)
    public void CallbackTwitter(string status)
    {
        // Only the exact string "Done" counts as success; any other status is logged as given.
        if (status == "Done")
        {
            Debug.Log("Twitter post result : DONE ");
        }
        else
        {
            Debug.Log("Twitter post result : " + status);
        }
    }

    public void CallbackGifToTwitter(string status)
    {
        // Re-arms the flag so the next GIF share initialises and shows the bar again.
        showProgressBarEnabled = true;
        ActivityView.HideProgressBar();
        // Any status other than "Done" is logged as cancelled.
        if (status == "Done")
        {
            Debug.Log("Twitter post result : DONE ");
        }
        else
        {
            Debug.Log("Twitter post result : CANCELLED ");
        }
    }

    IEnumerator takeCapture()
    {
        // ReadPixels needs the finished frame, so the capture waits for the end of the frame.
        yield return new WaitForEndOfFrame();

        // The texture matches the screen size; e.g. a 1920×1080 screen gives a 1920×1080 PNG whose
        // bytes stay in imgBytes for sharing.
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();

        imgBytes = screenshot.EncodeToPNG();
        imgLength = (uint)imgBytes.Length;

        screenshotView.GetComponent<Renderer>().material.mainTexture = screenshot;
        // The capture it replaces is released, so repeated captures hold one texture.
        if (lastCapture != null) Destroy(lastCapture);
        lastCapture = screenshot;
    }

    IEnumerator loadFromFile(string imagePath)
    {
        WWW www = new WWW(imagePath);
        // Yielding the WWW suspends the coroutine until the load finishes or fails.
        yield return www;

        if (www.error == null)
        {
            imgBytes = www.bytes;
            imgLength = (uint)imgBytes.Length;

            // An empty file counts as a failure, and the coroutine stops before sharing.
            if (imgLength == 0)
            {
                Debug.Log("Image bytes array is null");
                yield break;
            }

            ActivityView.Share(textForSharing, subjectTitle, imgBytes, imgLength, null);
        }
        else
        {
            Debug.Log("Error load image : " + www.error);
        }
    }

    IEnumerator loadGifFromFile(string imagePath)
    {
        WWW www = new WWW(imagePath);
        yield return www;

        if (www.error == null)
        {
            imgBytes = www.bytes;
            imgLength = (uint)imgBytes.Length;

            if (imgLength == 0)
            {
                Debug.Log("Image bytes array is null");
                yield break;
            }

            // The flag stays false until CallbackGifToTwitter, so a second share before that
            // callback does not set up the bar again.
            if (showProgressBarEnabled)
            {
                showProgressBarEnabled = false;
                // e.g. on a 1080×1920 screen the arguments are 270 and about 548.6.
                ActivityView.InitProgressBar(Screen.width / 4, Screen.height / 3.5f);
                ActivityView.ShowProgressBar();
            }

            // The object name and "CallbackGifToTwitter" tell the native side where to send the
            // result.
            ActivityView.ShareGifByTwitter("Test status", imgBytes, imgLength, gameObject.name, "CallbackGifToTwitter");
        }
        else
        {
            Debug.Log("Error load image : " + www.error);
        }
    }
}
