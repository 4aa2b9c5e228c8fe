// The game's start (dotnet run --project example). It plays Unity's part: builds the scene, reads
// commands from standard input, one a line, runs a frame after each and prints what the player sees.
using System;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;

namespace DotsExample
{
    public static class Program
    {
        const string Usage = "Commands: click OBJECT METHOD [ARG] | touch X Y [X Y ...] | back | wait SECONDS | quest accept|claim NAME";

        public static void Main()
        {
            EngineHost.SetPrefsFile("playerprefs.txt");
            Scene.Build();
            // One frame runs before the first status, so the first printout already shows the
            // scene after it has run once.
            EngineHost.Frame();
            Console.WriteLine(Scene.Status());
            string line;
            // The loop ends when input runs out (ReadLine gives null) or when a command has made
            // the game quit.
            while (!EngineHost.quit && (line = Console.ReadLine()) != null)
            {
                // A blank line is skipped because Split with RemoveEmptyEntries would give no
                // words, and Run reads words[0] unchecked.
                if (line.Trim().Length == 0)
                    continue;
                Run(line);
                Console.WriteLine(EngineHost.quit ? "The game quit." : Scene.Status());
            }
        }

        /// <summary>One command, then one frame (wait: 60 frames a second).</summary>
        public static void Run(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            // Words after the method name are joined back with single spaces into one string
            // argument. For example, "click Menu Show 2 3" sends Show with "2 3".
            if (words[0] == "click" && words.Length >= 3)
            {
                GameObject target = GameObject.Find(words[1]);
                if (target == null)
                    Console.WriteLine("No active object named " + words[1]);
                else if (words.Length == 3)
                    target.SendMessage(words[2]);
                else
                    target.SendMessage(words[2], string.Join(" ", words.Skip(3)));
            }
            else if (words[0] == "touch" && words.Length % 2 == 1)
                EngineHost.SetTouches(Enumerable.Range(0, words.Length / 2)
                    .Select(i => new Vector2(Number(words[2 * i + 1]), Number(words[2 * i + 2]))).ToArray());
            else if (words[0] == "back" && words.Length == 1)
                EngineHost.PressKey(KeyCode.Escape);
            else if (words[0] == "wait" && words.Length == 2)
                frames = (int)Math.Round(Number(words[1]) * 60);
            else if (words[0] == "quest" && words.Length >= 3 && (words[1] == "accept" || words[1] == "claim"))
                PlayGamesPlatform.Instance.Quests.Pick(words[1] == "accept" ? QuestUiResult.UserRequestsQuestAccepting
                    : QuestUiResult.UserRequestsMilestoneClaiming, string.Join(" ", words.Skip(2)));
            else
                Console.WriteLine(Usage);
            // Checking quit inside the loop stops a long wait at the frame where the game quits.
            for (int i = 0; i < frames && !EngineHost.quit; i++)
                EngineHost.Frame();
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same in every locale. A word that isn't a
        /// number reads as 0.
        /// </summary>
        static float Number(string word) =>
            float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0;
    }
}
