namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    /// <summary>
    /// For extending the status info with unique current statistics about a device.
    /// </summary>
    /// <remarks>
    /// For extending the status info with unique current statistics about a device.
    /// </remarks>
    public class StatusDetails
    {
        // Nothing in here

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <remarks>
        /// Constructor.
        /// </remarks>
        public StatusDetails()
        {
        }
    }
}
