namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// ReadNetworkOnly skips the cache. eQuests uses it for quest fetches.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Get data from cache, network or both.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Get data from the network only.
        /// </summary>
        ReadNetworkOnly,
    }
}
