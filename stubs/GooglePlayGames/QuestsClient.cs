// Stand-in for the Play Games plugin's quests client. It keeps the quests that the host gives it,
// each a name and one milestone whose reward data is the reward's star count as text; the quest
// screen answers with the pick that the host set before it opened.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuest
    {
        string Name { get; }
    }

    public interface IQuestMilestone
    {
        byte[] CompletionRewardData { get; }
    }

    public enum QuestFetchFlags { All, Accepted }

    public enum QuestUiResult { UserCanceled, UserRequestsQuestAccepting, UserRequestsMilestoneClaiming }

    public enum QuestAcceptStatus { Success }

    public enum QuestClaimMilestoneStatus { Success, NotClaimable }

    public class QuestsClient
    {
        List<Quest> quests = new List<Quest>();
        QuestUiResult pick;
        Quest picked;

        public void Add(string name, string rewardStars) =>
            quests.Add(new Quest { Name = name, CompletionRewardData = Encoding.UTF8.GetBytes(rewardStars) });

        /// <summary>What the player picks the next time the quest screen opens.</summary>
        public void Pick(QuestUiResult result, string questName)
        {
            pick = result;
            picked = quests.FirstOrDefault(q => q.Name == questName);
        }

        public void FetchMatchingState(DataSource source, QuestFetchFlags flags, Action<ResponseStatus, List<IQuest>> callback) =>
            callback(ResponseStatus.Success, quests.Where(q => flags == QuestFetchFlags.All || q.accepted).Cast<IQuest>().ToList());

        public void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> callback)
        {
            Console.WriteLine("Quests: " + string.Join(", ", quests.Select(q => q.Name + (q.accepted ? " (accepted)" : ""))));
            Quest quest = picked;
            picked = null;
            callback(quest == null ? QuestUiResult.UserCanceled : pick, quest, quest);
        }

        public void Accept(IQuest quest, Action<QuestAcceptStatus, IQuest> callback)
        {
            ((Quest)quest).accepted = true;
            callback(QuestAcceptStatus.Success, quest);
        }

        /// <summary>Succeeds once, for an accepted quest.</summary>
        public void ClaimMilestone(IQuestMilestone milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> callback)
        {
            var quest = (Quest)milestone;
            bool claimable = quest.accepted && !quest.claimed;
            quest.claimed |= claimable;
            callback(claimable ? QuestClaimMilestoneStatus.Success : QuestClaimMilestoneStatus.NotClaimable, quest, quest);
        }

        class Quest : IQuest, IQuestMilestone
        {
            public string Name { get; set; }
            public byte[] CompletionRewardData { get; set; }
            public bool accepted, claimed;
        }
    }
}
