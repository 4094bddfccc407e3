using VideoOS.IM.Common.GlobalDefinitions.Configuration;

namespace VideoOS.IM.Common.Service.Common
{
    /// <summary>
    /// The incident manager's options of the whole site, kept as one global settings item (JSON) on the server.
    /// </summary>
    public class ManagerOptions
    {
        /// <summary>
        /// The configuration of the incidents' extended properties, logo text and retention.
        /// </summary>
        public IncidentProperties IncidentExtendedPropsConfig { get; set; }
    }
}
