namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// This interface contains information needed for client to be able to upgrade.
    /// </summary>
    public interface IUpgradeInfo
    {
        /// <summary>
        /// Management Server hostname
        /// </summary>
        string Hostname { get; set; }
        /// <summary>
        /// Management Server port
        /// </summary>
        int Port { get; set; }
        /// <summary>
        /// Url path to software update
        /// </summary>
        string Path { get; set; }
        /// <summary>
        /// Message from server if client must upgrade 
        /// </summary>
        string Message { get; set; }
    }
}
