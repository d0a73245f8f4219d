namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Where to read the data from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read the player stats from cache or fetch fresh data from the server.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Reads the player stats from the server directly.
        /// </summary>
        ReadNetworkOnly = 1,
    }
}
