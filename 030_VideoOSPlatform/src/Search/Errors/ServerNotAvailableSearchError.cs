namespace VideoOS.Platform.Search.Errors
{
    /// <summary>
    /// A server that a search needs could not be reached.
    /// </summary>
    public class ServerNotAvailableSearchError : SearchError
    {
        /// <summary>
        /// Gets the name of the server that could not be reached.
        /// </summary>
        public string ServerName { get; private set; }

        public ServerNotAvailableSearchError(string serverName)
        {
            ServerName = serverName;
        }
    }
}
