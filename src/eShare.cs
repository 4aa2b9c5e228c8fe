using UnityEngine;
using IndieYP;

/// <summary>
/// Captures the screen as a PNG and shares the last capture with a text through the share sheet.
/// </summary>
public static class eShare
{
    static byte[] screenshot;

    #region PUBLIC

    /// <summary>
    /// Call at the end of a frame, as Example's takeCapture does, so the frame is fully drawn.
    /// </summary>
    public static void TakeScreenshot()
    {
        Texture2D capture = new Texture2D(Screen.width, Screen.height);
        capture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        capture.Apply();

        screenshot = capture.EncodeToPNG();
    }

    public static void ShareScreenshot(string subject, string text)
    {
        uint length = screenshot == null ? 0 : (uint)screenshot.Length;

        ActivityView.Share(text, subject, screenshot, length, null);
    }
    #endregion
}
