/*
 * Wraps Play Games quests and events in static calls. IncrementEvent and UpdateQuests return early
 * unless eSocial.LoggedIn is true. ViewQuests opens the quest UI and routes accept or claim
 * requests to AcceptQuest and ClaimMilestone. Their callbacks update current and raise onAccepted
 * or onClaimed with the quest's first word or the decoded reward data.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;
using System.Linq;

public static class eQuests
{
    public static event QuestEventHandler onAccepted;
    public static event QuestEventHandler onClaimed;

    /// <summary>
    /// First space-separated word of the active quest's name, or empty when none is accepted. It is
    /// set from network callbacks, so it changes some time after the triggering call.
    /// </summary>
    public static string current = "";

    static bool debug;
    
    #region PUBLIC

    public static void IncrementEvent(string eventID, uint value)
    {
        if (debug)
            Debug.Log("QUEST: IncrementEvent - " + value);

        if (!eSocial.LoggedIn())
            return;

        PlayGamesPlatform.Instance.Events.IncrementEvent(eventID, value);
    }
    
    public static void UpdateQuests()
    {
        if (debug)
            Debug.Log("QUEST: Check for accepted quests");

        if (!eSocial.LoggedIn())
            return;

        FetchQuestList(QuestFetchFlags.Accepted);
    }

    /// <summary>
    /// Example: "Find Stars" gives "Find". An empty name gives an empty word, because Split on a
    /// string always returns at least one element.
    /// </summary>
    static string GetFirstWord(string sentence)
    {
        string word = "";

        string[] split = sentence.Split(' ');

        if (split.Length > 0)
            word = split[0];

        return word;
    }

    static void FetchQuestList(QuestFetchFlags flags)
    {
        PlayGamesPlatform.Instance.Quests.FetchMatchingState(DataSource.ReadNetworkOnly, flags, (status, quests) =>
        {
            string output = "Fetch Status: " + status + "\n";
            output += "Quests: [" + string.Join(",",
                quests.Select(g => { return g.Name; }).ToArray<string>()) + "]";

            // The lambda captures flags, so the branch matches what this request asked for. Only
            // the Accepted case writes current.
            if (flags == QuestFetchFlags.Accepted)
            {
                if (quests.Count > 0)
                    current = GetFirstWord(quests[0].Name);
                else
                    current = "";

                if (debug)
                    Debug.Log("QUEST ACTIVE: " + current);
            }
            else if (flags == QuestFetchFlags.All)
            {
                if (debug)
                    Debug.Log("QUEST RESET: " + current);
            }
        });
    }
    
    public static void ViewQuests()
    {
        PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI((result, quest, milestone) =>
        {
            if (result == QuestUiResult.UserRequestsQuestAccepting)
                AcceptQuest(quest);

            if (result == QuestUiResult.UserRequestsMilestoneClaiming)
                ClaimMilestone(milestone);
        });
    }
    #endregion
    
    #region PRIVATE

    static void AcceptQuest(IQuest toAccept)
    {
        PlayGamesPlatform.Instance.Quests.Accept(toAccept, (status, quest) =>
        {
            if (status == QuestAcceptStatus.Success)
            {
                if (debug)
                    Debug.Log("QUEST ACCEPTED!!");

                current = GetFirstWord(quest.Name);

                // Handlers receive the same first word just stored in current.
                if (onAccepted != null)
                    onAccepted("" + current);
            }
        });
    }

    static void ClaimMilestone(IQuestMilestone toClaim)
    {
        PlayGamesPlatform.Instance.Quests.ClaimMilestone(toClaim, (status, quest, milestone) =>
        {
            if (status == QuestClaimMilestoneStatus.Success)
            {
                // The reward bytes are decoded with the platform's default encoding, and the
                // resulting string is what onClaimed receives.
                string data = System.Text.Encoding.Default.GetString(milestone.CompletionRewardData);

                if (debug)
                    Debug.Log("QUEST MILESTONE SUCCESS: " + data);

                if (onClaimed != null)
                    onClaimed("" + data);
            }
        });
    }

    #endregion

    #region EVENT HANDLER

    public delegate void QuestEventHandler(string data);

    #endregion
}
