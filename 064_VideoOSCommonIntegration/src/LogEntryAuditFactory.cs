namespace VideoOS.Common.Integration
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Various utility functions for <see cref="LogEntryAudit"/>.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("VmsLogUtil", "1.0.0.0")]
    public static partial class LogEntryAuditFactory
    {

        /// <summary>
        /// Hardware password read
        /// </summary>
        public static LogEntryAudit AuditHardwarePasswordRead(
            Guid hardwareId,
            String hardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwarePasswordRead,
                                           locationIPAddress,
                                           SourceType.Server,
                                           hardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           hardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Hardware password read for '{0}'", hardwareName),
                Arguments = new[] { hardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// Cannot read hardware password 
        /// </summary>
        public static LogEntryAudit AuditHardwarePasswordReadFailedInsufficientRights(
            Guid hardwareId,
            String hardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwarePasswordReadFailedInsufficientRights,
                                           locationIPAddress,
                                           SourceType.Server,
                                           hardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           hardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Cannot read hardware password for '{0}'. Insufficient user permissions", hardwareName),
                Arguments = new[] { hardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// User not allowed logging on from 
        /// </summary>
        public static LogEntryAudit AuditLoginCallingApplictionUnknown(
            String applicationName,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginCallingApplictionUnknown,
                                           locationIPAddress,
                                           SourceType.Server,
                                           applicationName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           applicationName,
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"User not allowed logging on from '{0}'. Access denied.", applicationName),
                Arguments = new[] { applicationName }
            };
            return logMessage;
        }

        /// <summary>
        /// User not registered on the system 
        /// </summary>
        public static LogEntryAudit AuditLoginUserNotRegisteredOnTheSystem(
            String applicationName,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginUserNotRegisteredOnTheSystem,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           applicationName,
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "User not allowed logging in to this system. Access denied.",
            };
            return logMessage;
        }

        /// <summary>
        /// Login failed for user. 
        /// </summary>
        public static LogEntryAudit AuditLoginUserNotAdminPriviligesOnTheSystem(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginUserNotAdminPriviligesOnTheSystem,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Login failed for user. Insufficient user permissions",
            };
            return logMessage;
        }

        /// <summary>
        /// Login failed because the users profile is set to 'not allowed'
        /// </summary>
        public static LogEntryAudit AuditLoginUserNotAllowed(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginUserNotAllowed,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Login failed for user. Insufficient user permissions",
            };
            return logMessage;
        }

        /// <summary>
        /// Login failed because the client attempts to log on via insecure Command API access (http)
        /// </summary>
        public static LogEntryAudit AuditLoginUserNotAllowedCommandApiAccess(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginUserNotAllowedCommandApiAccess,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Login failed for user. Insufficient user permissions",
            };
            return logMessage;
        }

        /// <summary>
        /// Login failed because the client attempts to log on via insecure HTTP request
        /// </summary>
        public static LogEntryAudit AuditLoginUserNotAllowedHttpRequestAccess(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginUserNotAllowedHttpRequestAccess,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Login failed for user. Insufficient user permissions",
            };
            return logMessage;
        }

        /// <summary>
        /// Login failed because the client attempts to log on via insecure external
        /// </summary>
        public static LogEntryAudit AuditLoginUserNotAllowedExternalAccess(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginUserNotAllowedExternalAccess,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Login failed for user. Insufficient user permissions",
            };
            return logMessage;
        }

        /// <summary>
        /// User successfully logged in
        /// </summary>
        public static LogEntryAudit AuditLoginSuccess(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginSuccess,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = "User successfully logged in",
            };
            return logMessage;
        }

        /// <summary>
        /// User successfully logged in to the system
        /// </summary>
        public static LogEntryAudit AuditLoginSuccessFromAdministration(
            Guid resourceId,
            String managementServerName,
            String oemManagementClientName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginSuccessFromAdministration,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"User successfully logged in to the system from the {0}.", oemManagementClientName),
                Arguments = new[] { oemManagementClientName }
            };
            return logMessage;
        }

        /// <summary>
        /// User successfully logged in to the system from the Command API
        /// </summary>
        public static LogEntryAudit AuditLoginSuccessFromCommandApi(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginSuccessFromCommandApi,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = "User successfully logged in",
            };
            return logMessage;
        }

        /// <summary>
        /// User successfully logged in to the system from an external source
        /// </summary>
        public static LogEntryAudit AuditLoginSuccessFromExternalSource(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginSuccessFromExternalSource,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = "User successfully logged in to the system from an external source.",
            };
            return logMessage;
        }

        /// <summary>
        /// User successfully logged in to the system from the HTTP Request
        /// </summary>
        public static LogEntryAudit AuditLoginSuccessFromHttpRequest(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginSuccessFromHttpRequest,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = "User successfully logged in to the system from HTTP request.",
            };
            return logMessage;
        }

        /// <summary>
        /// Unsuccessful login - Unknown user 
        /// </summary>
        public static LogEntryAudit AuditLoginUnSuccessfulUnknownUser(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginUnSuccessfulUnknownUser,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Unsuccessful login - Unknown user",
            };
            return logMessage;
        }

        /// <summary>
        /// Unsuccessful login - Incorrect password
        /// </summary>
        public static LogEntryAudit AuditLoginUnSuccessfulIncorrectPassword(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginUnSuccessfulIncorrectPassword,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Unsuccessful login - Incorrect password",
            };
            return logMessage;
        }

        /// <summary>
        /// Logout 
        /// </summary>
        public static LogEntryAudit AuditLogout(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLogout,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = "Logout",
            };
            return logMessage;
        }

        /// <summary>
        /// User connection timed out 
        /// </summary>
        public static LogEntryAudit AuditLoginLogoutTimeout(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginLogoutTimeout,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = "User connection timed out",
            };
            return logMessage;
        }

        /// <summary>
        /// Client access denied due to time based security restrictions 
        /// </summary>
        public static LogEntryAudit AuditLoginTimeBased(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLoginTimeBased,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Client access denied due to time based security restrictions",
            };
            return logMessage;
        }

        /// <summary>
        /// Client logged out due to time based security restrictions 
        /// </summary>
        public static LogEntryAudit AuditLogoutTimeBased(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditLogoutTimeBased,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = "Client logged out due to time based security restrictions",
            };
            return logMessage;
        }

        /// <summary>
        /// Preset activation denied due to time based security restrictions 
        /// </summary>
        public static LogEntryAudit AuditVideoWallPresetActivateTimeBased(
            Guid videoWallPresetId,
            String videoWallPresetName,
            String videoWallName,
            String oemSmartWallName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditVideoWallPresetActivateTimeBased,
                                           locationIPAddress,
                                           SourceType.Server,
                                           videoWallPresetName,
                                           userCredentials,
                                           ResourceType.SmartWallPreset,
                                           videoWallPresetName,
                                           videoWallName,
                                           videoWallPresetId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"{0} preset activation denied due to time based security restrictions", oemSmartWallName),
                Arguments = new[] { oemSmartWallName }
            };
            return logMessage;
        }

        /// <summary>
        /// Layout denied due to time based security restrictions 
        /// </summary>
        public static LogEntryAudit AuditVideoWallMonitorLayoutMonitorAppliedTimeBased(
            Guid videoWallMonitorId,
            String videoWallMonitorName,
            String videoWallName,
            String oemSmartWallName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditVideoWallMonitorLayoutMonitorAppliedTimeBased,
                                           locationIPAddress,
                                           SourceType.Server,
                                           videoWallMonitorName,
                                           userCredentials,
                                           ResourceType.SmartWallMonitor,
                                           videoWallMonitorName,
                                           videoWallName,
                                           videoWallMonitorId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Apply {0} layout denied due to time based security restrictions", oemSmartWallName),
                Arguments = new[] { oemSmartWallName }
            };
            return logMessage;
        }

        /// <summary>
        /// User authorized 
        /// </summary>
        public static LogEntryAudit AuditAuthorizationSucessful(
            Guid resourceId,
            String managementServerName,
            String authorizedUser,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditAuthorizationSucessful,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"User authorized '{0}'", authorizedUser),
                Arguments = new[] { authorizedUser }
            };
            return logMessage;
        }

        /// <summary>
        /// Authorization failed 
        /// </summary>
        public static LogEntryAudit AuditAuthorizationFailedSelfAuthorization(
            Guid resourceId,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditAuthorizationFailedSelfAuthorization,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = "Authorization failed: User can not authorize himself.",
            };
            return logMessage;
        }

        /// <summary>
        /// User failed to authorize 
        /// </summary>
        public static LogEntryAudit AuditAuthorizationFailedInsufficientRights(
            Guid resourceId,
            String managementServerName,
            String authorizedUser,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditAuthorizationFailedInsufficientRights,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.ManagementServer,
                                           managementServerName,
                                           managementServerName,
                                           resourceId.ToString(),
                                           AuditType.Security,
                                           AccessGranted.Denied,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"User failed to authorize {0}: Insufficient user permissions.", authorizedUser),
                Arguments = new[] { authorizedUser }
            };
            return logMessage;
        }

        /// <summary>
        /// Device added 
        /// </summary>
        public static LogEntryAudit AuditDeviceAdded(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceAdded,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Device '{0}' added", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Device removed 
        /// </summary>
        public static LogEntryAudit AuditDeviceRemoved(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceRemoved,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Device '{0}' removed", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Device enabled 
        /// </summary>
        public static LogEntryAudit AuditDeviceEnabled(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceEnabled,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Device '{0}' enabled", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Device disabled 
        /// </summary>
        public static LogEntryAudit AuditDeviceDisabled(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceDisabled,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Device '{0}' disabled", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Device renamed 
        /// </summary>
        public static LogEntryAudit AuditDeviceRenamed(
            Guid deviceId,
            String deviceName,
            String newDeviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceRenamed,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Device '{0}' renamed to '{1}'", deviceName, newDeviceName),
                Arguments = new[] { deviceName, newDeviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Recording settings changed 
        /// </summary>
        public static LogEntryAudit AuditDeviceRecordSettingsChanged(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceRecordSettingsChanged,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Recording settings changed on '{0}'", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Stream settings changed 
        /// </summary>
        public static LogEntryAudit AuditDeviceStreamSettingsChanged(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceStreamSettingsChanged,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Stream settings changed on '{0}'", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Motion detection settings changed 
        /// </summary>
        public static LogEntryAudit AuditDeviceMotionDetectionSettingsChanged(
            Guid deviceId,
            String deviceName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceMotionDetectionSettingsChanged,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           ResourceType.Camera,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Motion detection settings changed on '{0}'", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Database delete requested 
        /// </summary>
        public static LogEntryAudit AuditDeviceDatabaseDelete(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceDatabaseDelete,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Emptying storage for '{0}' requested on the recording server '{1}'.", deviceName, recordingServerName),
                Arguments = new[] { deviceName, recordingServerName }
            };
            return logMessage;
        }

        /// <summary>
        /// Database moved to use another storage configuration 
        /// </summary>
        public static LogEntryAudit AuditDeviceDatabaseMove(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String databaseBankName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceDatabaseMove,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Database for '{0}' moved to use '{1}'", deviceName, databaseBankName),
                Arguments = new[] { deviceName, databaseBankName }
            };
            return logMessage;
        }

        /// <summary>
        /// Settings changed 
        /// </summary>
        public static LogEntryAudit AuditDeviceSettingsChanged(
            Guid deviceId,
            String deviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceSettingsChanged,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Settings changed on '{0}'", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Device replaced 
        /// </summary>
        public static LogEntryAudit AuditDeviceReplaced(
            Guid deviceId,
            String deviceName,
            String newDeviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceReplaced,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"The device '{0}' was replaced with '{1}'. It inherits the database.", deviceName, newDeviceName),
                Arguments = new[] { deviceName, newDeviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Device replaced with no database 
        /// </summary>
        public static LogEntryAudit AuditDeviceReplacedNoDatabase(
            Guid deviceId,
            String deviceName,
            String newDeviceName,
            ResourceType deviceType,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDeviceReplacedNoDatabase,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           deviceType,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"The device '{0}' was replaced with '{1}'.", deviceName, newDeviceName),
                Arguments = new[] { deviceName, newDeviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Hardware added 
        /// </summary>
        public static LogEntryAudit AuditHardwareAdded(
            Guid hardwareId,
            String hardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwareAdded,
                                           locationIPAddress,
                                           SourceType.Server,
                                           hardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           hardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Hardware '{0}' added", hardwareName),
                Arguments = new[] { hardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// Hardware removed 
        /// </summary>
        public static LogEntryAudit AuditHardwareRemoved(
            Guid hardwareId,
            String hardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwareRemoved,
                                           locationIPAddress,
                                           SourceType.Server,
                                           hardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           hardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Hardware '{0}' removed", hardwareName),
                Arguments = new[] { hardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// Hardware enabled 
        /// </summary>
        public static LogEntryAudit AuditHardwareEnabled(
            Guid hardwareId,
            String hardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwareEnabled,
                                           locationIPAddress,
                                           SourceType.Server,
                                           hardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           hardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Hardware '{0}' enabled", hardwareName),
                Arguments = new[] { hardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// Hardware disabled 
        /// </summary>
        public static LogEntryAudit AuditHardwareDisabled(
            Guid hardwareId,
            String hardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwareDisabled,
                                           locationIPAddress,
                                           SourceType.Server,
                                           hardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           hardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Hardware '{0}' disabled", hardwareName),
                Arguments = new[] { hardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// Hardware renamed 
        /// </summary>
        public static LogEntryAudit AuditHardwareRenamed(
            Guid hardwareId,
            String hardwareName,
            String newHardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwareRenamed,
                                           locationIPAddress,
                                           SourceType.Server,
                                           newHardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           newHardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Hardware '{0}' renamed to '{1}'", hardwareName, newHardwareName),
                Arguments = new[] { hardwareName, newHardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// Hardware's settings changed 
        /// </summary>
        public static LogEntryAudit AuditHardwareSettingsChanged(
            Guid hardwareId,
            String hardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwareSettingsChanged,
                                           locationIPAddress,
                                           SourceType.Server,
                                           hardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           hardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Settings changed on '{0}'", hardwareName),
                Arguments = new[] { hardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// Hardware has been replaced 
        /// </summary>
        public static LogEntryAudit AuditHardwareReplaced(
            Guid hardwareId,
            String hardwareName,
            String newHardwareName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditHardwareReplaced,
                                           locationIPAddress,
                                           SourceType.Server,
                                           newHardwareName,
                                           userCredentials,
                                           ResourceType.Hardware,
                                           newHardwareName,
                                           recordingServerName,
                                           hardwareId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Hardware '{0}' replaced by '{1}'", hardwareName, newHardwareName),
                Arguments = new[] { hardwareName, newHardwareName }
            };
            return logMessage;
        }

        /// <summary>
        /// Privacy mask settings changed 
        /// </summary>
        public static LogEntryAudit AuditDevicePrivacyMaskSettingsChanged(
            Guid deviceId,
            String deviceName,
            String recordingServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditDevicePrivacyMaskSettingsChanged,
                                           locationIPAddress,
                                           SourceType.Server,
                                           deviceName,
                                           userCredentials,
                                           ResourceType.Camera,
                                           deviceName,
                                           recordingServerName,
                                           deviceId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Privacy mask settings changed on '{0}'", deviceName),
                Arguments = new[] { deviceName }
            };
            return logMessage;
        }

        /// <summary>
        /// Rule created 
        /// </summary>
        public static LogEntryAudit AuditRuleCreated(
            Guid ruleId,
            String ruleName,
            String managementServerName,
            String userCredentials,
            String locationIPAddress)
        {
            var logMessage = new LogEntryAudit(LogEntryId.AuditRuleCreated,
                                           locationIPAddress,
                                           SourceType.Server,
                                           managementServerName,
                                           userCredentials,
                                           ResourceType.Rules,
                                           ruleName,
                                           managementServerName,
                                           ruleId.ToString(),
                                           AuditType.Management,
                                           AccessGranted.Granted,
                                           new string[] { })
            {
                Description = string.Format(System.Globalization.CultureInfo.CurrentCulture,"Rule '{0}' created", ruleName),
                Arguments = new[] { ruleName }
            };
            return logMessage;
        }
    }
}
