namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Represents a Google Play user who is currently playing the game (i.e.,
    /// "the current player"). Trivially derived from <see cref="PlayGamesUserProfile" />
    /// (provided for compatibility with Google Play Games SDK for Unity).
    /// </summary>
    public class Player : PlayGamesUserProfile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Player"/> class.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="playerId">Player identifier.</param>
        /// <param name="avatarUrl">Avatar url.</param>
        internal Player(string displayName, string playerId, string avatarUrl) :
            base(displayName, playerId, avatarUrl)
        {
        }
    }
}
