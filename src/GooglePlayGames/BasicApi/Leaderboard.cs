namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Nearby;
    using GooglePlayGames.OurUtils;


    /// <summary>
    /// Describes single leaderboard.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Represents the leaderboard's top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Represents leaderboard's scores that are centered around player's score.
        /// </summary>
        PlayerCentered = 2
    }

    /// <summary>
    /// Describes leaderboard's visible time span.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Defines that leaderboard shows only results of last 24 hours.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Defines that leaderboard shows only results of last week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Defines that leaderboard shows only results of all time.
        /// </summary>
        AllTime = 3
    }

    /// <summary>
    /// Describes leaderboard's visible collection.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Defines leaderboard collection shows results for all players.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Defines leaderboard collection shows results for social results only. Currently
        /// this defaults to public.
        /// </summary>
        Social = 2,
    }
}
