namespace VideoOS.EventServer.GisMap.WebService
{
    /// <summary>
    /// The channel must be opened before commands are sent and closed afterwards.
    /// </summary>
    public interface IGisCommandBase
    {
        /// <summary>
        /// Open the WCF communications channel
        /// </summary>
        void Open();

        /// <summary>
        /// Close the WCF communications channel
        /// </summary>
        void Close();
    }
}
