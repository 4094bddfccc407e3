using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Services;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The sources that system monitor (performance) rules take: the service types whose servers are
    /// monitored, and the camera sets. The administration add-in maps each service type to a server
    /// tree kind, so a type added here needs its entry there.
    /// </summary>
    public static class PerformanceRuleServiceTypes
    {
        /// <summary>
        /// Each read builds a fresh array, so callers cannot change the shared list.
        /// </summary>
        public static IList<Guid> RuleServiceTypes
        {
            get
            {
                return new[]
                {
                    ServiceTypes.ServiceType_ManagementService,
                    ServiceTypes.ServiceType_RecordingService,
                    ServiceTypes.ServiceType_FailoverService,
                    ServiceTypes.ServiceType_EventServerService,
                    ServiceTypes.ServiceType_LicensePlateRecognitionService,
                    ServiceTypes.ServiceType_LogService,
                    ServiceTypes.ServiceType_MobileService,
                    ServiceTypes.ServiceType_GatewayService,
                };
            }
        }

        /// <summary>
        /// The camera set a rule takes as a whole: all cameras (the management server expands it).
        /// </summary>
        public static IList<Guid> RuleCameraTypes
        {
            get { return new[] { WellKnownDevicesGroupIds.AllCameras }; }
        }
    }
}
