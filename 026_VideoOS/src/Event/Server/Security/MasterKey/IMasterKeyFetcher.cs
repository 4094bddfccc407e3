namespace VideoOS.Event.Server.Security.MasterKey
{
    /// <summary>
    /// Master key fetcher
    /// </summary>
    public interface IMasterKeyFetcher
    {
        /// <summary>
        /// Start the fetcher
        /// </summary>
        void Start();

        /// <summary>
        /// Close the fetcher
        /// </summary>
        void Close();
    }
}
