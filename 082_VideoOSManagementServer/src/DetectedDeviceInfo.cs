/*
 * Service layer for devices found by auto-detection. It validates input, enforces permissions, and
 * delegates storage to a DetectedDeviceInfoComponent that is created and disposed around each
 * call. Create, update and delete share the ADMIN_HARDWARE check, which the credential and
 * auto-detect configuration writers also call. Each write tags its database change with a new
 * session Guid that is then logged with the caller's account and address. Creation additionally
 * requires the auto-detect switch to be on.
 */
#pragma warning disable 1591

namespace VideoOS.Management.Server
{
    using System;
    using System.Net;
    using VideoOS.Management.Common;
    using VideoOS.Management.Server.Log;
    using VideoOS.Management.VmoClient;
    using VideoOS.Management.VmoClient.Properties;

    /// <summary>
    /// Plain property bag for one detected device. IpAddress and Port are kept separately here and
    /// are joined into an http address only by the generic layer.
    /// </summary>
    internal sealed class DetectedDeviceInfo
    {
        internal string Id
        {
            get;
            set;
        }
        internal string IpAddress
        {
            get;
            set;
        }
        internal int Port
        {
            get;
            set;
        }
        internal string Driver
        {
            get;
            set;
        }
        internal string UserName
        {
            get;
            set;
        }
        internal string Password
        {
            get;
            set;
        }
        internal AutomaticDiscoveryState State
        {
            get;
            set;
        }
        internal string RecordingServer
        {
            get;
            set;
        }
        internal string MacAddress
        {
            get;
            set;
        }
        internal int DriverNumber
        {
            get;
            set;
        }

        internal static DetectedDeviceInfo[] QueryDetectedDeviceInfosByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            DetectedDeviceInfo[] infos;
            using (var component = requestContext.CreateComponent<DetectedDeviceInfoComponent>())
            {
                infos = component.QueryDetectedDeviceInfoByIds(ids);
            }

            return infos;
        }

        private static void ValidateParameters(string detectedDeviceInfoId, string ipAddress, int port, string recordingServer)
        {
            Validation.CheckObjectId(detectedDeviceInfoId, "detectedDeviceInfoId");
            // Any text that IPAddress.TryParse accepts passes, IPv4 or IPv6. The parsed value is
            // discarded and the original string is the one stored.
            if (!IPAddress.TryParse(ipAddress, out IPAddress _))
            {
                throw new InvalidArgumentException(VmoResources.VMO62001);
            }

            // Port must lie in 0 to 65535. Math.Pow(2, 16) - 1 evaluates to 65535.0, so 65535
            // passes, while 65536 or -1 throws with the same resource message as a bad address.
            if (port < 0 || port > Math.Pow(2, 16) - 1)
            {
                throw new InvalidArgumentException(VmoResources.VMO62001);
            }

            VideoOS.Management.Server.Validation.CheckObjectId(recordingServer, "recordingServer");
        }

        internal static DetectedDeviceInfo CreateDetectedDeviceInfo(
            IGeminiRequestContext requestContext,string id, string ipAddress, int port, string driver, string username, string password, 
            AutomaticDiscoveryState state, string recordingServer, string macAddress, int driverNumber)
        {
            ValidateParameters(id, ipAddress, port, recordingServer);

            // The switch is read using the fixed
            // AutomaticDiscoveryDefinitions.AutoDetectConfigurationId. When it is off, creation
            // stops with VMO65021 before any permission check or database write.
            bool enabled = AutoDetectConfiguration.QueryAutoDetectConfiguration(requestContext, AutomaticDiscoveryDefinitions.AutoDetectConfigurationId).Enabled;
            if (!enabled)
            {
                throw new VmoException(VmoResources.VMO65021);
            }

            // Parameter and switch checks run before this one, so bad input or disabled detection
            // is reported even to callers that lack ADMIN_HARDWARE.
            CheckSecurityPermissionsAndThrow(requestContext);

            DetectedDeviceInfo config = new DetectedDeviceInfo() {
                Driver = driver, Id = id, IpAddress = ipAddress, Password = password, Port = port,
                RecordingServer = recordingServer, State = state, UserName = username, MacAddress = macAddress, DriverNumber = driverNumber
            }; 

            // The session Guid is passed to the component and then to LogSession, tying the stored
            // change to its audit entry. If the component throws, no session is logged.
            Guid sessionId = Guid.NewGuid();
            using (var component = requestContext.CreateComponent<DetectedDeviceInfoComponent>())
            {
                component.CreateDetectedDeviceInfo(config, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return config;
        }

        internal static DetectedDeviceInfo UpdateDetectedDeviceInfo(
            IGeminiRequestContext requestContext,
            string id,
            string ipAddress,
            int port,
            string driver,
            string username,
            string password,
            AutomaticDiscoveryState state,
            string recordingServer,
            string macAddress,
            int driverNumber)
        {
            // Update validates the same way as create but does not consult the auto-detect switch,
            // so existing records remain editable while detection is off.
            ValidateParameters(id, ipAddress, port, recordingServer);
            CheckSecurityPermissionsAndThrow(requestContext);

            DetectedDeviceInfo config = new DetectedDeviceInfo() {
                Driver = driver,
                Id = id,
                IpAddress = ipAddress,
                Password = password,
                Port = port,
                RecordingServer = recordingServer,
                State = state,
                UserName = username,
                MacAddress = macAddress,
                DriverNumber = driverNumber
            };
            Guid sessionId = Guid.NewGuid();
            using (var component = requestContext.CreateComponent<DetectedDeviceInfoComponent>())
            {
                component.UpdateDetectedDeviceInfoData(config, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return config;
        }

        internal static void DeleteDetectedDeviceInfo(IGeminiRequestContext requestContext,string infoId)
        {
            Guid id;

            // infoId must parse as a Guid; otherwise ArgumentNullException is thrown before the
            // permission check runs.
            if (!Guid.TryParse(infoId, out id))
            {
                throw new ArgumentNullException("infoId", VmoResources.VMO62003);
            }

            CheckSecurityPermissionsAndThrow(requestContext);

            Guid sessionId = Guid.NewGuid();
            using (var component = requestContext.CreateComponent<DetectedDeviceInfoComponent>())
            {
                component.DeleteDetectedDeviceInfo(infoId, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        public static void CheckSecurityPermissionsAndThrow(IGeminiRequestContext requestContext)
        {
            // Checks ADMIN_HARDWARE in the RecordingServer security namespace for the
            // single-backslash token. Credential and auto-detect configuration writes call this
            // method too, so one right governs all three.
            if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, 
                    SecurityNamespaceIdentifier.RecordingServer,
                    "ADMIN_HARDWARE", 
                    "\\"))
            {
                throw new UnauthorizedAccessException(VmoResources.VMO61008);
            }
        }

        internal static string[] QueryDetectedDeviceInfoIds(IGeminiRequestContext requestContext)
        {
            // Listing ids needs only application read permission, obtained through
            // GetService<SecurityManagerService> rather than GetSecurityManagerService as used
            // elsewhere.
            requestContext.GetService<SecurityManagerService>().CheckApplicationReadPermission(requestContext);
            string[] ids;

            using (var component = requestContext.CreateComponent<DetectedDeviceInfoComponent>())
            {
                ids = component.QueryDetectedDeviceInfoIds();
            }

            return ids;
        }
    }
}
