namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Which data source to use in a loadXxx call.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Reads the cache, and will only query the network if there is no
        /// cached data.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Goes to the network first.  This is not recommended except when needed.
        /// </summary>
        ReadNetworkOnly = 1,

    }
}
