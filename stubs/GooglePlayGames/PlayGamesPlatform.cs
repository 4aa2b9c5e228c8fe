// Stand-in for the Play Games plugin's platform, which no registry serves; no Google service is
// reached. It is the Social platform once activated: the local player signs in, and it keeps each
// board's best score and each achievement's progress, and prints them on its screens.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi.Events;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());
        public static bool DebugLogEnabled { get; set; }

        /// <summary>Whether the player's sign-in succeeds; a test may set it false.</summary>
        public bool signInSucceeds = true;
        bool signedIn;
        Dictionary<string, long> scores = new Dictionary<string, long>();
        Dictionary<string, double> achievements = new Dictionary<string, double>();

        public IEventsClient Events { get; } = new EventsClient();
        public QuestsClient Quests { get; } = new QuestsClient();
        public ILocalUser localUser => this;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = signInSucceeds;
            callback(signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (signedIn && (!scores.TryGetValue(board, out long best) || score > best))
                scores[board] = score;
            callback(signedIn);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (signedIn)
                achievements[achievementID] = progress;
            callback(signedIn);
        }

        public void LoadScores(string board, Action<IScore[]> callback) =>
            callback(scores.TryGetValue(board, out long best) ? new IScore[] { new Score(best) } : new IScore[0]);

        public void ShowLeaderboardUI()
        {
            foreach (string board in scores.Keys)
                ShowLeaderboardUI(board);
        }

        public void ShowLeaderboardUI(string board) =>
            Console.WriteLine("Leaderboard " + board + ": " + (scores.TryGetValue(board, out long best) ? "player " + best : "no scores"));

        public void ShowAchievementsUI() =>
            Console.WriteLine("Achievements: " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value.ToString("0.#") + "%")));

        class Score : IScore
        {
            public Score(long value) { formattedValue = value.ToString(); }

            public string userID => "player";
            public string formattedValue { get; }
            public DateTime date { get; } = DateTime.Now;
        }
    }
}
