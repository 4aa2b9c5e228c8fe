/// <summary>
/// Holds sixteen compile-time string constants, grouped by name prefix: ten achievements, one
/// leaderboard, four events and one quest. Because they are const, each value is copied into every
/// call site at build time, so changing one means rebuilding the code that uses it. The order of
/// declaration carries no meaning.
/// </summary>
public static class GPGSIds
{
    public const string achievement_gamer = "YOUR_ACHIEVEMENT_GAMER_ID";
    public const string achievement_nice_score = "YOUR_ACHIEVEMENT_NICE_SCORE_ID";
    public const string achievement_star_struck = "YOUR_ACHIEVEMENT_STAR_STRUCK_ID";
    public const string leaderboard_top_scores = "YOUR_LEADERBOARD_TOP_SCORES_ID";
    public const string achievement_what_a_star = "YOUR_ACHIEVEMENT_WHAT_A_STAR_ID";
    public const string event_seconds_played = "YOUR_EVENT_SECONDS_PLAYED_ID";
    public const string event_stars_earned = "YOUR_EVENT_STARS_EARNED_ID";
    public const string achievement_big_gamer = "YOUR_ACHIEVEMENT_BIG_GAMER_ID";
    public const string achievement_mega_gamer = "YOUR_ACHIEVEMENT_MEGA_GAMER_ID";
    public const string achievement_awesome_score = "YOUR_ACHIEVEMENT_AWESOME_SCORE_ID";
    public const string event_joined_dots = "YOUR_EVENT_JOINED_DOTS_ID";
    public const string event_games_played = "YOUR_EVENT_GAMES_PLAYED_ID";
    public const string achievement_really_dotty = "YOUR_ACHIEVEMENT_REALLY_DOTTY_ID";
    public const string quest_its_donut_week = "YOUR_QUEST_ITS_DONUT_WEEK_ID";
    public const string achievement_great_score = "YOUR_ACHIEVEMENT_GREAT_SCORE_ID";
    public const string achievement_seeing_dots = "YOUR_ACHIEVEMENT_SEEING_DOTS_ID";
}
