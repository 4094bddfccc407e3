using VideoOS.Common.Integration.Oem;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// OEM related resources shared for all server components
    /// </summary>
    public interface IOemResources
    {
        /// <summary>
        /// App (VideoOS.Platform)related resources (OEM)
        /// </summary>
        IAppResources App { get; }

        /// <summary>
        /// Server related resources (OEM)
        /// </summary>
        IServerResources Server { get; }

        /// <summary>
        /// Recorder related resources (OEM)
        /// </summary>
        IRecorderResources Recorder { get; }

        /// <summary>
        /// FailoverServer related resources (OEM)
        /// </summary>
        IFailoverServerResources FailoverServer { get; }

        /// <summary>
        /// Manager related resources (OEM)
        /// </summary>
        IManagerResources Manager { get; }

        /// <summary>
        /// Management failover server related resources (OEM)
        /// </summary>
        IManagementFailoverResources ManagementFailoverServer { get; }
    }
}
