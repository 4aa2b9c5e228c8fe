// Stand-in for the IndieYP ActivityView share plugin, whose native share sheet is not here: it
// prints what it would share or post, and reports a GIF post back by name, as the native side does.
using System;
using System.IO;
using UnityEngine;

namespace IndieYP
{
    public static class ActivityView
    {
        public enum UIActivityType { Message, Mail, AirDrop }

        public enum Anchor { BottomRight }

        /// <summary>The folder of the plugin's sample files, test.png and test.gif.</summary>
        public static string AppDataPath => Path.Combine(AppContext.BaseDirectory, "IndieYP");

        public static void InitAnchor(Anchor anchor) { }

        public static void Share(string text, string subject, byte[] image, uint length, UIActivityType[] excluded) =>
            Console.WriteLine("Share: \"" + text + "\" subject \"" + subject + "\" image " + length + " bytes");

        public static void InitProgressBar(float x, float y) { }

        public static void ShowProgressBar() => Console.WriteLine("Progress bar shown");

        public static void HideProgressBar() => Console.WriteLine("Progress bar hidden");

        public static void ShareGifByTwitter(string status, byte[] gif, uint length, string objectName, string methodName)
        {
            Console.WriteLine("Twitter post: \"" + status + "\" GIF " + length + " bytes");
            GameObject.Find(objectName)?.SendMessage(methodName, "Done");
        }
    }
}
