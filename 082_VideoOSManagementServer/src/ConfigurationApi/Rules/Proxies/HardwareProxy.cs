using VideoOS.Management.Server.BusinessObjects.Filtering;
using VideoOS.Rules.Interfaces;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Hardware
    /// </summary>
    internal class HardwareProxy : IHardwareProxy
    {
        /// <summary>
        /// Queries the hardware by id.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="hardwareId">The hardware identifier.</param>
        /// <returns>The hardware</returns>
        public Hardware QueryHardwareById(IGeminiRequestContext requestContext, string hardwareId)
        {
            // Passes the id string straight through. The business layer decides how an unknown id
            // is reported.
            return Hardware.QueryHardwareById(requestContext, hardwareId);
        }
    }
}
