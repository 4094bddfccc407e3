namespace VideoOS.Management.Client
{
    /// <summary>
    /// Specify what protocol will be used when connecting to a server.
    /// </summary>
    public enum NetworkProtocol
    {
        /// <summary>
        /// Http - preferred since there is less overhead.
        /// All reads are done down-stream only - if an upstream read is needed (e.g. settings), then a new connection is made with the close header
        /// </summary>
        Http,
        /// <summary>
        /// Https - not very well tested and not recommended used
        /// </summary>
        Https
    }
}
