/*
 * Static front end to Google Play Games through Unity's Social API. Initialize activates the
 * platform and starts authentication. The callback sets loggedIn, which eQuests checks before its
 * network calls, and a success also triggers a quest refresh. Scores are rounded up to whole
 * numbers before reporting, achievement progress is passed through as given, and both report their
 * outcome only to the debug log.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using GooglePlayGames.BasicApi.Video;
using GooglePlayGames.BasicApi;

public static class eSocial
{
    public static bool test = false;
    public static int topScore = 0;

    static bool debug = false; //show log messages for testing only

    static string leaderboardID = "";

    static bool loggedIn;
    
    static string platform;
    static string game;
    static string version;

    #region PUBLIC

    public static void Initialize(string theGame = "diverdash", string theVersion = "1.0")
    {
        game = theGame;
        version = theVersion;

        // Activate runs before Authenticate so the Social calls that follow are served by the Play
        // Games platform.
        PlayGamesPlatform.Activate();

        if (debug)
            PlayGamesPlatform.DebugLogEnabled = debug;

        Social.localUser.Authenticate(SocialProcessAuthentication);        
    }

    public static void SocialProcessAuthentication(bool success)
    {
        if (success)
        {
            if (debug)
                Debug.Log("ESOCIAL: Authenticated!");

            // loggedIn stays false until a successful callback, and the quest refresh runs only
            // after it is set.
            loggedIn = true;

            eQuests.UpdateQuests();
        }
        else
        {
            if (debug)
                Debug.Log("ESOCIAL: Failed to authenticate");

            loggedIn = false;
        }
    }


    //debug only
    public static void GetScores(string scoreBoardID)
    {
        Social.LoadScores(scoreBoardID, scores =>
        {
            if (scores.Length > 0)
            {
                if (debug)
                    Debug.Log("ESOCIAL: Got " + scores.Length + " scores");

                string leadboard = "Leaderboard:\n";

                foreach (IScore score in scores)
                    leadboard += "\t" + score.userID + " " + score.formattedValue + " " + score.date + "\n";

                if (debug)
                    Debug.Log(leadboard);
            }
            else
            {
                if (debug)
                    Debug.Log("ESOCIAL: No scores loaded");
            }
        });
    }

    public static void ShowUI()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// This overload skips Social and opens the given leaderboard directly on Play Games. Its
    /// parameter hides the static leaderboardID field.
    /// </summary>
    public static void ShowUI(string leaderboardID)
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
    }

    public static void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public static bool LoggedIn()
    {
        return loggedIn;
    }

    public static void ReportScore(float score, string scoreBoardID)
    {
        // CeilToInt rounds up, so 12.1 reports 13 and 12.0 stays 12.
        Social.ReportScore(Mathf.CeilToInt(score), scoreBoardID, SocialProcessScore);

        if (debug)
            Debug.Log("ESOCIAL: ReportScore: " + score);
    }

    static void SocialProcessScore(bool result)
    {
        if (debug)
            Debug.Log("ESOCIAL: Process result: " + result);
    }
    #endregion
    #region ACHIEVEMENTS

    public static void ReportProgress(string achievementID, float value)
    {
        if (debug)
            Debug.Log("ESOCIAL: Save Achievement " + achievementID + "=" + value);

        // Results go through SocialProcessScore, the same handler used for score reports.
        Social.ReportProgress(achievementID, value, SocialProcessScore);
    }
#endregion
}
