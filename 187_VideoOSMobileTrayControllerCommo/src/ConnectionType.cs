namespace VideoOS.Mobile.TrayController.Common
{
    /// <summary>
    /// Picks between plain and certificate-bound ports.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Plain http connection
        /// </summary>
        Http,
        /// <summary>
        /// Secured https connection
        /// </summary>
        HttpSecured
    }
}
