using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Common.Integration
{

    /// <summary>
    /// Wrapper class for LogEntryAuditFactory.
    /// </summary>
    public class LogEntryAuditLogger : IAuditLogger
    {
        #region Variables

        /// <summary>
        /// Every public Audit method ends in a single AddAuditLogEntry call on this manager, so it
        /// receives exactly one entry per audited event.
        /// </summary>
        private ILogAuditLogger _logManager;
        /// <summary>
        /// This collector supplies the management server id and name. Most methods read them again
        /// on every call instead of caching them, so a rename of the server shows up in the next
        /// entry.
        /// </summary>
        private IInfoCollector _dataAccessor;

        #endregion Variables


        #region Enums

        /// <summary>
        /// The source a login comes from.
        /// </summary>
        public enum LoginFrom
        {
            /// <summary>
            /// The values are fixed explicitly. A caller that casts an int to LoginFrom maps to the
            /// same source as long as these numbers stay unchanged.
            /// </summary>
            Administration = 0,
            CommandApi = 1,
            ExternalSource = 2,
            HttpRequest = 3,
            /// <summary>
            /// AnySource selects the generic login entries instead of a source-specific one. It is
            /// a real source value, not a wildcard the switch checks first.
            /// </summary>
            AnySource = 4,
        }

        #endregion Enums


        #region Initializator

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Initializes a new instance of the <see cref="LogEntryAuditLogger"/> class with the specified log manager.
        /// </summary>
        /// <param name="logManager">The log manager to user to add audit log entries.</param>
        /// <param name="dataAccessor">Contains data about the VMS</param>
        public LogEntryAuditLogger(ILogAuditLogger logManager, IInfoCollector dataAccessor)
        {
            // Neither argument is checked here. A null manager or collector only shows up as a
            // NullReferenceException on the first audit call that uses it.
            _logManager = logManager;
            _dataAccessor = dataAccessor;
        }

        #endregion Initializator


        #region Methods

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Log audit messages.
        /// </summary>
        /// <param name="log">The entry to log.</param>
        public void LogEntryAuditLog(LogEntryAudit log)
        {
            // All other methods route through this one, so wrapping or filtering here affects
            // every audit entry the class produces.
            _logManager.AddAuditLogEntry(log);
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the successful login.
        /// </summary>
        /// <param name="loginFrom">Login source (e.g. Administration; HttpRequest; CommandAPI; ExternalSource).</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditLoginSuccessfully(LoginFrom loginFrom, string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();
            // The short application name is lowered with the invariant culture so the stored text
            // does not depend on the server's locale. Under a Turkish culture, for example, "I"
            // would otherwise become a dotless "ı". Only the Administration branch uses this
            // value.
            var loginApplication = OemResources.Instance.Manager.ApplicationNameShort.ToLower(CultureInfo.InvariantCulture);

            // Each source maps to its own factory method. A new LoginFrom member needs a case
            // here, or it falls through to the default and throws.
            switch (loginFrom)
            {
                case LoginFrom.Administration:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginSuccessFromAdministration(managementServerId, managementServerName, loginApplication, userCredentials, locationIPAddress));
                    break;

                case LoginFrom.CommandApi:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginSuccessFromCommandApi(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                case LoginFrom.ExternalSource:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginSuccessFromExternalSource(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                case LoginFrom.HttpRequest:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginSuccessFromHttpRequest(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                case LoginFrom.AnySource:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginSuccess(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                default:
                    // The default case is reached by an int cast to LoginFrom that is outside 0 to
                    // 4. No entry is written before the exception.
                    throw new ArgumentException("The loginFrom parameter is not set to a valid value.", "loginFrom");
            }

        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the login user not allowed.
        /// </summary>
        /// <param name="loginFrom">Login source (e.g. Administration; HttpRequest; CommandAPI; ExternalSource).</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditLoginUnsuccessfullyInsufficientRights(LoginFrom loginFrom, string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            // The same source-to-factory mapping as in AuditLoginSuccessfully, but for
            // insufficient rights. Administration maps to the entry for a user without admin
            // privileges on the system.
            switch (loginFrom)
            {
                case LoginFrom.Administration:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginUserNotAdminPriviligesOnTheSystem(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                case LoginFrom.CommandApi:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginUserNotAllowedCommandApiAccess(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                case LoginFrom.ExternalSource:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginUserNotAllowedExternalAccess(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                case LoginFrom.HttpRequest:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginUserNotAllowedHttpRequestAccess(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                case LoginFrom.AnySource:
                    LogEntryAuditLog(LogEntryAuditFactory.AuditLoginUserNotAllowed(managementServerId, managementServerName, userCredentials, locationIPAddress));
                    break;

                default:
                    // An undefined LoginFrom value throws, and nothing is logged for that failed
                    // login.
                    throw new ArgumentException("The loginFrom parameter is not set to a valid value.", "loginFrom");
            }
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the unsuccessful login with the user unregistered
        /// </summary>
        /// <summary>
        /// Audits the unsuccessful login attempt.
        /// </summary>
        /// <param name="userCredentials">User credntials.</param>
        public void AuditLoginUnSuccessfulUnknownUser(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            // This entry has no source switch, so every login path that cannot resolve the user
            // produces the same entry.
            LogEntryAuditLog(LogEntryAuditFactory.AuditLoginUnSuccessfulUnknownUser(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }



        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the unsuccessful login with incorrect password.
        /// </summary>
        /// <summary>
        /// Audits the unsuccessful login attempt.
        /// </summary>
        /// <param name="userCredentials">User credntials.</param>
        public void AuditLoginUnSuccessfulIncorrectPassword(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            // The entry is the same for every login source, because there is no LoginFrom
            // parameter.
            LogEntryAuditLog(LogEntryAuditFactory.AuditLoginUnSuccessfulIncorrectPassword(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }



        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the logout.
        /// </summary>
        /// <param name="userCredentials">User credentials.</param>
        public void AuditLogout(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            LogEntryAuditLog(LogEntryAuditFactory.AuditLogout(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the login logout token timeout.
        /// </summary>
        /// <param name="userCredentials">User credentials.</param>
        public void AuditLoginLogoutTimeout(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            // This records the end of a session by token timeout, which is a separate entry from
            // an explicit AuditLogout.
            LogEntryAuditLog(LogEntryAuditFactory.AuditLoginLogoutTimeout(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the login logout token timeout based on time deactivating login rights.
        /// </summary>
        /// <param name="userCredentials">User credentials.</param>
        public void AuditLoginTimeBased(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            // This records a login cut off because the time profile removed the login right, not
            // because the token expired.
            LogEntryAuditLog(LogEntryAuditFactory.AuditLoginTimeBased(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }
        
        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the dual authorization user authorized.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDualAuthorizationUserAuthorized(string userCredentials, string authorizedUser, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            // The factory takes the authorized user before the acting user's credentials, which is
            // the reverse of this method's parameter order. Keep them in this order when editing.
            LogEntryAuditLog(LogEntryAuditFactory.AuditAuthorizationSucessful(managementServerId, managementServerName, authorizedUser, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the dual authorization user not allowed to authorize.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDualAuthorizationUserNotAllowedToAuthorize(string userCredentials, string authorizedUser, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            // The argument order is the same as in AuditDualAuthorizationUserAuthorized:
            // authorizedUser first, then userCredentials.
            LogEntryAuditLog(LogEntryAuditFactory.AuditAuthorizationFailedInsufficientRights(managementServerId, managementServerName, authorizedUser, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the dual authorization self authorization.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDualAuthorizationSelfAuthorization(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            var managementServerName = _dataAccessor.ManagementServerName();

            // No second user name is passed, because with self-authorization the authorizer and
            // the authorized user are the same account.
            LogEntryAuditLog(LogEntryAuditFactory.AuditAuthorizationFailedSelfAuthorization(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware added.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwareAdded(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Hardware entries carry the recording server name instead of the management server id
            // and name, so _dataAccessor is not used here.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareAdded(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware removed.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwareRemoved(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareRemoved(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware enabled.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwareEnabled(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareEnabled(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware disabled.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwareDisabled(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareDisabled(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware renamed.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="newHardwareName">New name of the hardware.</param>
        /// <param name="oldHardwareName">Old name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwareRenamed(Guid hardwareId, string newHardwareName, string oldHardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The wrapper receives the new name before the old one, but the factory expects the
            // old name first. The swap here keeps the entry from showing the rename backwards.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareRenamed(hardwareId, oldHardwareName, newHardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware moved.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="fromRecordingServerName">From name of the recording server.</param>
        /// <param name="toRecordingServerName">To name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwareMoved(Guid hardwareId, string hardwareName, string fromRecordingServerName, string toRecordingServerName, string userCredentials, string locationIPAddress)
        {
            // From and to recording server names keep the same order in both signatures, so no
            // swap is needed.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareMoved(hardwareId, hardwareName, fromRecordingServerName, toRecordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware password changed.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwarePasswordChanged(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwarePasswordChanged(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware replaced.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="newHardwareName">New name of the hardware.</param>
        /// <param name="oldHardwareName">Old name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwareReplaced(Guid hardwareId, string newHardwareName, string oldHardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // As in AuditHardwareRenamed, the new and old names are swapped into the factory's
            // old-then-new order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareReplaced(hardwareId, oldHardwareName, newHardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware settings changed.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwareSettingsChanged(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareSettingsChanged(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware password accessed.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwarePasswordRead(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This records that a hardware password was read. It is a separate event from
            // AuditHardwarePasswordChanged.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwarePasswordRead(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware password access failed insufficient rights.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwarePasswordReadFailedInsufficientRights(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwarePasswordReadFailedInsufficientRights(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hardware pre configuration started.
        /// </summary>
        /// <param name="hardwareId">The hardware id.</param>
        /// <param name="hardwareName">Name of the hardware.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditHardwarePreConfigurationStarted(string hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Unlike the other hardware methods, the id arrives as a string and is passed on
            // unchanged.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwarePreConfigurationStarted(hardwareId, hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Hardware Firmware Update started
        /// </summary>
        /// <param name="hardwareId">Hardware ID</param>
        /// <param name="hardwareName">Hardware name</param>
        /// <param name="recordingServerName">Recording Server Name</param>
        /// <param name="userCredentials">User Credentials</param>
        /// <param name="locationIPAddress">Location IP Address</param>
        public void AuditHardwareFirmwareUpdateStarted(Guid hardwareId, string hardwareName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The Guid is converted with the default "D" format, for example
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301", because this factory takes a string id.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHardwareFirmwareUpdateStarted(hardwareId.ToString(), hardwareName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the file upload start.
        /// </summary>
        /// <param name="targetFileName">Name of the target file.</param>
        /// <param name="size">size.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditFileUploadStarted(string targetFileName, string size, string userCredentials, string locationIPAddress)
        {
            // The short application name is passed as it stands here, without the invariant
            // lowering used for the login entry. The size is also passed through as text, without
            // parsing.
            LogEntryAuditLog(LogEntryAuditFactory.AuditFileUploadStarted(targetFileName, size, OemResources.Instance.Manager.ApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device added.
        /// </summary>
        /// <param name="deviceID">The device ID.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceAdded(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The registered device type string is translated to a ResourceType before logging.
            // Every device method with a deviceType parameter relies on this same mapping.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceAdded(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device removed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceRemoved(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRemoved(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device enabled.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceEnabled(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceEnabled(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device disabled.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceDisabled(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceDisabled(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device renamed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="oldDeviceName">Old name of the device.</param>
        /// <param name="newDeviceName">New name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceRenamed(Guid deviceID, string oldDeviceName, string newDeviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Here the old and new names already arrive in the factory's order, so unlike the
            // hardware and site renames nothing is swapped.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRenamed(deviceID, oldDeviceName, newDeviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device GIS point changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="gisPoint">New GIS coordinate.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceGisPointChanged(Guid deviceID, string deviceName, string gisPoint, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The GIS point is logged as the caller formatted it. No parsing or validation happens
            // here.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceGisPointChanged(deviceID, deviceName, gisPoint, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device short name changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="shortName">New short name.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceShortNameChanged(Guid deviceID, string deviceName, string shortName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceShortNameChanged(deviceID, deviceName, shortName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device shortcut changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="shortName">New shortcut.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceShortcutChanged(Guid deviceID, string deviceName, string shortName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The shortcut value travels in a parameter named shortName. It is passed as the
            // factory's shortcut argument.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceShortcutChanged(deviceID, deviceName, shortName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device icon changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="icon">New icon.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceIconChanged(Guid deviceID, string deviceName, string icon, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceIconChanged(deviceID, deviceName, icon, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device coverage direction changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="coverageDirection">The coverage direction.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceCoverageDirectionChanged(Guid deviceID, string deviceName, string coverageDirection, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceCoverageDirectionChanged(deviceID, deviceName, coverageDirection, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device coverage depth changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="coverageDepth">Coverage depth.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceCoverageDepthChanged(Guid deviceID, string deviceName, string coverageDepth, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceCoverageDepthChanged(deviceID, deviceName, coverageDepth, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device coverage field of view changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="coverageFieldOfView">The coverage field of view.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceCoverageFieldOfViewChanged(Guid deviceID, string deviceName, string coverageFieldOfView, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceCoverageFieldOfViewChanged(deviceID, deviceName, coverageFieldOfView, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device replaced.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="oldDeviceName">Old name of the device.</param>
        /// <param name="newDeviceName">New name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceReplaced(Guid deviceID, string oldDeviceName, string newDeviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Recording device types get the standard replaced entry, while all other types get
            // the NoDatabase variant. The choice depends only on the type string, not on whether
            // data actually exists.
            if (Configuration.RegisteredDeviceType.IsRecordingDeviceType(deviceType))
            {
                // The device type string drives both the branch above and the ResourceType
                // mapping, so one bad value affects both.
                LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceReplaced(deviceID, oldDeviceName, newDeviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
            }
            else
            {
                LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceReplacedNoDatabase(deviceID, oldDeviceName, newDeviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
            }
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device settings changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceSettingsChanged(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device record settings changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceRecordingSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordSettingsChanged(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device record storage selected.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceRecordingStorageSelected(Guid deviceId, string deviceName, string deviceType, string storageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingStorageSelected(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), storageName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device record enabled.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceRecordingEnabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingEnabled(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device record disabled.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceRecordingDisabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingDisabled(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device record prebuffer enabled.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceRecordingPrebufferEnabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingPrebufferEnabled(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device record prebuffer disabled.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceRecordingPrebufferDisabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingPrebufferDisabled(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Logs the Device Recording Edge Storage Enabled Event
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="deviceName">Device Name</param>
        /// <param name="deviceType">Device Type</param>
        /// <param name="recordingServerName">Recording Server Name</param>
        /// <param name="userCredentials">User Credentials</param>
        public void AuditDeviceRecordingEdgeStorageEnabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingEdgeStorageEnabled(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Logs the Device Recording Edge Storage Disabled Event
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="deviceName">Device Name</param>
        /// <param name="deviceType">Device Type</param>
        /// <param name="recordingServerName">Recording Server Name</param>
        /// <param name="userCredentials">User Credentials</param>
        public void AuditDeviceRecordingEdgeStorageDisabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingEdgeStorageDisabled(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Logs the Device Recording Edge Storage Playback Enabled Event
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="deviceName">Device Name</param>
        /// <param name="deviceType">Device Type</param>
        /// <param name="recordingServerName">Recording Server Name</param>
        /// <param name="userCredentials">User Credentials</param>
        public void AuditDeviceRecordingEdgeStoragePlaybackEnabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingEdgeStoragePlaybackEnabled(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Logs the Device Recording Edge Storage Playback Disabled Event
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="deviceName">Device Name</param>
        /// <param name="deviceType">Device Type</param>
        /// <param name="recordingServerName">Recording Server Name</param>
        /// <param name="userCredentials">User Credentials</param>
        public void AuditDeviceRecordingEdgeStoragePlaybackDisabled(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRecordingEdgeStoragePlaybackDisabled(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Logs the Device Request Edge Storage Retrieval Event
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="deviceName">Device Name</param>
        /// <param name="deviceType">Device Type</param>
        /// <param name="recordingServerName">Recording Server Name</param>
        /// <param name="userCredentials">User Credentials</param>
        public void AuditDeviceRequestEdgeStorageRetrieval(Guid deviceId, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceRequestEdgeStorageRetrieval(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device stream settings changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceStreamSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceStreamSettingsChanged(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device motion detection settings changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceMotionDetectionSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The comparison is ordinal and case-sensitive, so "camera" or " Camera" is rejected.
            // The check runs before anything is logged.
            if (deviceType != "Camera")
            {
                throw new ArgumentException("The deviceType argument must be 'Camera'.", "deviceType");
            }
            // No deviceType is forwarded, because the factory entry implies a camera once the
            // check has passed.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceMotionDetectionSettingsChanged(deviceID, deviceName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device multicast enabled/disabled on a camera.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceMulticastEnabledChanged(Guid deviceID, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress, string multicastEnabled)
        {
            // The resource type is fixed to Camera, so callers pass no device type. The enabled
            // state arrives as text and is written as given.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceMulticastEnabledChanged(deviceID, deviceName, multicastEnabled, ResourceType.Camera, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the M-PTZ session timeout value on a camera.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDevicePtzManuelTimeoutChanged(Guid deviceID, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress, string timeout)
        {
            // The timeout is logged as the caller's string, with no unit conversion.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDevicePtzManuelSessionTimeoutChanged(deviceID, deviceName,  timeout, ResourceType.Camera, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the PTZ session timeout value on a camera for extended sessions.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDevicePtzExtendedManuelTimeoutChanged(Guid deviceID, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress, string timeout)
        {
            // This mirrors the manual timeout entry but uses the extended-session factory. The
            // timeout is again written verbatim.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDevicePtzExtendedManualSessionTimeoutChanged(deviceID, deviceName, timeout, ResourceType.Camera, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Reserved PTZ session timer (Timeout) changed on a camera
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDevicePtzReservedSessionTimeoutChanged(Guid deviceID, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress, string timeout)
        {
            // The reserved-session timeout is logged as text, like the other PTZ timeouts.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDevicePtzReservedSessionTimeoutChanged(deviceID, deviceName, timeout, ResourceType.Camera, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device database delete.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceDatabaseDelete(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceDatabaseDelete(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device database move.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="databaseBankName">Name of the database bank.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDeviceDatabaseMove(Guid deviceID, string deviceName, string deviceType, string databaseBankName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The factory takes the recording server name before the database bank name, which is
            // the reverse of this method's parameters.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDeviceDatabaseMove(deviceID, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), recordingServerName, databaseBankName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the enabling of 360 Lens Settings on a fisheye camera device.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDevice360LensSettingsEnabled(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The exact, case-sensitive "Camera" check is repeated in each 360 lens method. Any
            // other value throws before logging.
            if (deviceType != "Camera")
            {
                throw new ArgumentException("Wrong device type specified", "deviceType");
            }
            LogEntryAuditLog(LogEntryAuditFactory.AuditDevice360LensSettingsEnabled(deviceID, deviceName, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the changing of 360 Lens Settings on a fisheye camera device.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDevice360LensSettingsChanged(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            if (deviceType != "Camera")
            {
                throw new ArgumentException("Wrong device type specified", "deviceType");
            }
            LogEntryAuditLog(LogEntryAuditFactory.AuditDevice360LensSettingsChanged(deviceID, deviceName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the disabling of 360 Lens Settings on a fisheye camera device.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDevice360LensSettingsDisabled(Guid deviceID, string deviceName, string deviceType, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            if (deviceType != "Camera")
            {
                throw new ArgumentException("Wrong device type specified", "deviceType");
            }
            LogEntryAuditLog(LogEntryAuditFactory.AuditDevice360LensSettingsDisabled(deviceID, deviceName, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the device privacy mask settings changed.
        /// </summary>
        /// <param name="deviceID">The device id.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDevicePrivacyMaskSettingsChanged(Guid deviceID, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // This method takes no device type and applies no camera check, unlike the 360 lens
            // methods.
            LogEntryAuditLog(LogEntryAuditFactory.AuditDevicePrivacyMaskSettingsChanged(deviceID, deviceName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the rule created.
        /// </summary>
        /// <param name="ruleID">The rule id.</param>
        /// <param name="ruleName">Name of the rule.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRuleCreated(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // Rule entries are tied to the management server name, which is read fresh for each
            // call.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRuleCreated(ruleID, ruleName, managementServerName, userCredentials, locationIPAddress));
        }



        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the rule deleted.
        /// </summary>
        /// <param name="ruleID">The rule id.</param>
        /// <param name="ruleName">Name of the rule.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRuleDelete(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRuleDeleted(ruleID, ruleName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the rule enabled.
        /// </summary>
        /// <param name="ruleID">The rule id.</param>
        /// <param name="ruleName">Name of the rule.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRuleEnabled(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRuleEnabled(ruleID, ruleName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the rule disabled.
        /// </summary>
        /// <param name="ruleID">The rule id.</param>
        /// <param name="ruleName">Name of the rule.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRuleDisabled(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRuleDisabled(ruleID, ruleName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the rule renamed.
        /// </summary>
        /// <param name="oldruleName">Old name of the rule.</param>
        /// <param name="newruleName">New name of the rule.</param>
        /// <param name="ruleID">The rule id.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRuleRenamed(string oldruleName, string newruleName, Guid ruleID, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The rule id moves from third position in this signature to first in the factory
            // call, and the old and new names keep their order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRuleRenamed(ruleID, oldruleName, newruleName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the rule edited.
        /// </summary>
        /// <param name="ruleID">The rule id.</param>
        /// <param name="ruleName">Name of the rule.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRuleEdited(Guid ruleID, string ruleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRuleEdited(ruleID, ruleName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the time profile created.
        /// </summary>
        /// <param name="timeProfileID">The TimeProfile id.</param>
        /// <param name="timeProfileName">Name of the TimeProfile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditTimeProfileCreated(Guid timeProfileID, string timeProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditTimeProfileCreated(timeProfileID, timeProfileName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Time Profile Edited
        /// </summary>
        /// <summary>
        /// Audits the Time Profile Edited
        /// </summary>
        /// <param name="timeProfileID">The TimeProfile id.</param>
        /// <param name="timeProfileName">Name of the TimeProfile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditTimeProfileEdited(Guid timeProfileID, string timeProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditTimeProfileEdited(timeProfileID, timeProfileName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the time profile deleted.
        /// </summary>
        /// <param name="timeProfileID">The time profile id.</param>
        /// <param name="timeProfileName">Name of the time profile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditTimeProfileDelete(Guid timeProfileID, string timeProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditTimeProfileDeleted(timeProfileID, timeProfileName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the time profile renamed.
        /// </summary>
        /// <param name="oldtimeProfileName">Old name of the time profile.</param>
        /// <param name="newtimeProfileName">New name of the time profile.</param>
        /// <param name="timeProfileID">The TimeProfile id.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditTimeProfileRenamed(string oldtimeProfileName, string newtimeProfileName, Guid timeProfileID, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The id is moved to the front, and the old name stays before the new one.
            LogEntryAuditLog(LogEntryAuditFactory.AuditTimeProfileRenamed(timeProfileID, oldtimeProfileName, newtimeProfileName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the IDP Created
        /// </summary>
        /// <param name="loginProviderId">IdP ID</param>
        /// <param name="loginProviderName">IdP Name</param>
        /// <param name="userCredentials">User credentials</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditLoginProviderCreated(Guid loginProviderId, string loginProviderName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditLoginProviderCreated(loginProviderId, loginProviderName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the IDP Updated
        /// </summary>
        /// <param name="loginProviderId">IdP ID</param>
        /// <param name="loginProviderName">IdP Name</param>
        /// <param name="userCredentials">User credentials</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditLoginProviderUpdated(Guid loginProviderId, string loginProviderName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditLoginProviderUpdated(loginProviderId, loginProviderName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the IDP Deleted
        /// </summary>
        /// <param name="loginProviderId">IdP ID</param>
        /// <param name="loginProviderName">IdP Name</param>
        /// <param name="userCredentials">User credentials</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditLoginProviderDeleted(Guid loginProviderId, string loginProviderName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditLoginProviderDeleted(loginProviderId, loginProviderName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Claim Created
        /// </summary>
        /// <param name="claimId">Claim ID</param>
        /// <param name="claimName">Claim Name</param>
        /// <param name="userCredentials">User credentials</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditClaimCreated(int claimId, string claimName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // Claim ids are ints, unlike the Guid ids used for most other objects.
            LogEntryAuditLog(LogEntryAuditFactory.AuditClaimCreated(claimId, claimName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Claim Updateds
        /// </summary>
        /// <param name="claimId">Claim ID</param>
        /// <param name="claimName">Claim Name</param>
        /// <param name="userCredentials">User credentials</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditClaimUpdated(int claimId, string claimName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditClaimUpdated(claimId, claimName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Claim Deleted
        /// </summary>
        /// <param name="claimId">Claim ID</param>
        /// <param name="claimName">Claim Name</param>
        /// <param name="userCredentials">User credentials</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditClaimDeleted(int claimId, string claimName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditClaimDeleted(claimId, claimName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the client redirect URI changed
        /// </summary>
        /// <param name="clientId">Client ID</param>
        /// <param name="uris">Client receirect URIs formatted in a comma seperated string</param>
        /// <param name="userCredentials">User credentials</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditClientRedirectUrisSet(string clientId, IEnumerable<string> uris, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The URIs are joined with ", ", so ["a", "b"] becomes "a, b" and an empty sequence
            // becomes an empty string. A null sequence makes string.Join throw an
            // ArgumentNullException, and no entry is written.
            LogEntryAuditLog(LogEntryAuditFactory.AuditClientRedirectUrisSet(clientId, string.Join(", ", uris), managementServerName, userCredentials, locationIPAddress));
        }
        
        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role created.
        /// </summary>
        /// <summary>
        /// Audits the role created.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleCreated(Guid roleID, string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleCreated(roleID, roleName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role edited.
        /// </summary>
        /// <summary>
        /// Audits the role edited.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleEdited(Guid roleID, string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleEdited(roleID, roleName, managementServerName, userCredentials, locationIPAddress));
        }
        
        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role client profile changed.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="clientName">Name of the client.</param>
        /// <param name="oldClientProfileName">Old name of the client profile.</param>
        /// <param name="newClientProfileName">New name of the client profile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleClientProfileChanged(string roleName, string clientName, string oldClientProfileName, string newClientProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The factory takes the management server name first and the role name after the
            // profile names, which differs from this method's order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleClientProfileChanged(managementServerName, clientName, oldClientProfileName, newClientProfileName, roleName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role default time profile changed.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="oldTimeProfileName">Old name of the time profile.</param>
        /// <param name="newTimeProfileName">New name of the time profile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleDefaultTimeProfileChanged(string roleName, string oldTimeProfileName, string newTimeProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The role name moves to after both time profile names in the factory call.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleDefaultTimeProfileChanged(managementServerName, oldTimeProfileName, newTimeProfileName, roleName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role only allow log on within time profile changed.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="oldTimeProfileName">Old name of the time profile.</param>
        /// <param name="newTimeProfileName">New name of the time profile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleOnlyAllowLogOnWithinTimeProfileChanged(string roleName, string oldTimeProfileName, string newTimeProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleOnlyAllowLoginWithinTimeProfileChanged(managementServerName, oldTimeProfileName, newTimeProfileName, roleName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role client log on granted.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="clientName">Name of the client.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleClientLogOnGranted(string roleName, string clientName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The client name comes before the role name in the factory call.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleClientLoginGranted(managementServerName, clientName, roleName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role client log on revoked.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="clientName">Name of the client.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleClientLogOnRevoked(string roleName, string clientName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleClientLoginRevoked(managementServerName, clientName, roleName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role anonymity during PTZ sessions granted.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleAnonymityDuringPtzSessionsGranted(string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleAnonymityDuringPtzSessionsGranted(managementServerName, roleName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role anonymity during PTZ sessions revoked.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleAnonymityDuringPtzSessionsRevoked(string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleAnonymityDuringPtzSessionsRevoked(managementServerName, roleName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the log on authorization required granted for role.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRoleLogOnAuthorizationRequiredGranted(string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleLoginAuthorizationRequiredGranted(managementServerName, roleName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the log on authorization required revoked for role.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleLogOnAuthorizationRequiredRevoked(string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleLoginAuthorizationRequiredRevoked(managementServerName, roleName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role overall security changed.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="accessRight">The access right.</param>
        /// <param name="securityGroup">The security group.</param>
        /// <param name="accessRightStatus">The access right status.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleOverallSecurityChanged(Guid roleID, string roleName, string accessRight, string securityGroup, string accessRightStatus, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // accessRightStatus is passed as text and logged unchanged.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleOverallSecurityChanged(roleID, roleName, managementServerName, accessRight, securityGroup, accessRightStatus, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role deleted.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRoleDelete(Guid roleID, string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleDeleted(roleID, roleName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role renamed.
        /// </summary>
        /// <param name="oldroleName">Old name of the role.</param>
        /// <param name="newroleName">New name of the role.</param>
        /// <param name="roleID">The role id.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRoleRenamed(string oldroleName, string newroleName, Guid roleID, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The role id leads the factory call, and old and new names keep their order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleRenamed(roleID, oldroleName, newroleName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role user added.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleUserAdded(string userName, Guid roleID, string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The user name moves after the role id and name in the factory call.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleUserAdded(roleID, roleName, userName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role user removed.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleUserRemoved(string userName, Guid roleID, string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleUserRemoved(roleID, roleName, userName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role group added.
        /// </summary>
        /// <param name="userGroupName">Name of the user group.</param>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleGroupAdded(string userGroupName, Guid roleID, string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleGroupAdded(roleID, roleName, userGroupName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role group removed.
        /// </summary>
        /// <param name="userGroupName">Name of the user group.</param>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleGroupRemoved(string userGroupName, Guid roleID, string roleName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleGroupRemoved(roleID, roleName, userGroupName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits when a claim is added to a role.
        /// </summary>
        public void AuditRoleClaimAdded(Guid roleId, string roleName, string claimProvider, string claimName, string claimValue, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The claim provider, name and value are logged together as one triple identifying the
            // claim on the role.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleClaimAdded(roleId, roleName, claimProvider, claimName, claimValue, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits when a claim is removed from a role.
        /// </summary>
        public void AuditRoleClaimRemoved(Guid roleId, string roleName, string claimProvider, string claimName, string claimValue, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleClaimRemoved(roleId, roleName, claimProvider, claimName, claimValue, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role overall security granted.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleOverallSecurityGranted(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The factory takes the action name before the namespace name, which is the reverse of
            // this method's parameters. All overall and object security methods below share that
            // swap.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleOverallSecurityGranted(roleID, roleName, managementServerName, actionName, namespaceName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role overall security revoked.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleOverallSecurityRevoked(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleOverallSecurityRevoked(roleID, roleName, managementServerName, actionName, namespaceName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role overall security denied.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleOverallSecurityDenied(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleOverallSecurityDenied(roleID, roleName, managementServerName, actionName, namespaceName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role overall security revoked denied.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleOverallSecurityRevokedDenied(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleOverallSecurityRevokedDenied(roleID, roleName, managementServerName, actionName, namespaceName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security granted.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleObjectSecurityGranted(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string objectName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // objectName follows the action and namespace names in the factory call.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityGranted(roleID, roleName, managementServerName, actionName, namespaceName, objectName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security revoked.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleObjectSecurityRevoked(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string objectName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRevoked(roleID, roleName, managementServerName, actionName, namespaceName, objectName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security restricted changed restriction days to days.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="existingRestrictionDays">The existing restriction days.</param>
        /// <param name="newRestrictionDays">The new restriction days.</param>
        public void AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, int existingRestrictionDays, int newRestrictionDays)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The day counts are ints logged as given, with no range check. A change from 7 to 30
            // days is logged as exactly those two numbers.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToDays(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, existingRestrictionDays, newRestrictionDays, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security restricted changed restriction days to minutes.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="existingRestrictionDays">The existing restriction days.</param>
        /// <param name="newRestrictionMinutes">The new restriction minutes.</param>
        public void AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, int existingRestrictionDays, int newRestrictionMinutes)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The old value is in days and the new one in minutes, and no conversion is made. A
            // change from 2 days to 90 minutes is logged as 2 and 90.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToMinutes(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, existingRestrictionDays, newRestrictionMinutes, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security restricted changed restriction minutes to days.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="existingRestrictionMinutes">The existing restriction minutes.</param>
        /// <param name="newRestrictionDays">The new restriction days.</param>
        public void AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, int existingRestrictionMinutes, int newRestrictionDays)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The existing value is in minutes and the new value in days, logged as given.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToDays(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, existingRestrictionMinutes, newRestrictionDays, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security restricted changed restriction minutes to minutes.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="existingRestrictionMinutes">The existing restriction minutes.</param>
        /// <param name="newRestrictionMinutes">The new restriction minutes.</param>
        public void AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, int existingRestrictionMinutes, int newRestrictionMinutes)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToMinutes(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, existingRestrictionMinutes, newRestrictionMinutes, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security restricted changed restriction days to no restriction.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="existingRestrictionDays">The existing restriction days.</param>
        public void AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, int existingRestrictionDays)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // Only the previous day count is logged, since "no restriction" carries no value.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionDaysToNoRestriction(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, existingRestrictionDays, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security restricted changed restriction minutes to no restriction.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="existingRestrictionMinutes">The existing restriction minutes.</param>
        public void AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, int existingRestrictionMinutes)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, existingRestrictionMinutes, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security restricted changed no restriction to days.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="newRestrictionDays">The new restriction days.</param>
        public void AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, int newRestrictionDays)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // Only the new day count is logged, because the previous state had no value.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, newRestrictionDays, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security restricted changed no restriction to minutes.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="newRestrictionMinutes">The new restriction minutes.</param>
        public void AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, int newRestrictionMinutes)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, newRestrictionMinutes, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security priority granted.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleObjectSecurityPriorityGranted(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, string defaultPriority)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityGranted(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, defaultPriority, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security priority revoked.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleObjectSecurityPriorityRevoked(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, string defaultPriority)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityRevoked(roleID, roleName, managementServerName, actionName, namespaceName, deviceName, defaultPriority, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security priority changed.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditRoleObjectSecurityPriorityChanged(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string deviceName, string existingPriority, string newPriority)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The factory places existingPriority and newPriority before deviceName, unlike this
            // method's signature.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityPriorityChanged(roleID, roleName, managementServerName, actionName, namespaceName, existingPriority, newPriority, deviceName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security time profile to profile change.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="namespaceName">Name of the namespace.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="existingTimeProfileName">Name of the existing time profile.</param>
        /// <param name="newTimeProfileName">New name of the time profile.</param>
        public void AuditRoleObjectSecurityTimeProfileToProfileChange(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string objectName, string existingTimeProfileName, string newTimeProfileName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The four time-profile change methods differ only in whether each side is a regular
            // or a system profile. Pick the method that matches both sides.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityTimeProfileToProfileChange(roleID, roleName, managementServerName, actionName, namespaceName, objectName, existingTimeProfileName, newTimeProfileName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security time profile to system profile change.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="namespaceName">Name of the namespace.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="existingTimeProfileName">Name of the existing time profile.</param>
        /// <param name="newSystemTimeProfileName">New name of the system time profile.</param>
        public void AuditRoleObjectSecurityTimeProfileToSystemProfileChange(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string objectName, string existingTimeProfileName, string newSystemTimeProfileName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityTimeProfileToSystemProfileChange(roleID, roleName, managementServerName, actionName, namespaceName, objectName, existingTimeProfileName, newSystemTimeProfileName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security system time profile to profile change.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="namespaceName">Name of the namespace.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="existingSystemTimeProfileName">Name of the existing system time profile.</param>
        /// <param name="newTimeProfileName">New name of the time profile.</param>
        public void AuditRoleObjectSecuritySystemTimeProfileToProfileChange(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string objectName, string existingSystemTimeProfileName, string newTimeProfileName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecuritySystemTimeProfileToProfileChange(roleID, roleName, managementServerName, actionName, namespaceName, objectName, existingSystemTimeProfileName, newTimeProfileName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security system time profile to system profile change.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="namespaceName">Name of the namespace.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="objectName">Name of the object.</param>
        /// <param name="existingSystemTimeProfileName">Name of the existing system time profile.</param>
        /// <param name="newSystemTimeProfileName">New name of the system time profile.</param>
        public void AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string actionName, string objectName, string existingSystemTimeProfileName, string newSystemTimeProfileName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange(roleID, roleName, managementServerName, actionName, namespaceName, objectName, existingSystemTimeProfileName, newSystemTimeProfileName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role overall security change access denied.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="namespaceName">Name of the namespace.</param>
        public void AuditRoleOverallSecurityChangeAccessDenied(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // No action name is passed, because the entry records that the security change as a
            // whole was denied for the namespace.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleOverallSecurityChangeAccessDenied(roleID, roleName, managementServerName, namespaceName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the role object security change access denied.
        /// </summary>
        /// <param name="roleID">The role id.</param>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        /// <param name="namespaceName">Name of the namespace.</param>
        /// <param name="objectName">Name of the object.</param>
        public void AuditRoleObjectSecurityChangeAccessDenied(Guid roleID, string roleName, string userCredentials, string locationIPAddress, string namespaceName, string objectName)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRoleObjectSecurityChangeAccessDenied(roleID, roleName, managementServerName, namespaceName, objectName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the recorder server created.
        /// </summary>
        /// <param name="recorderID">The recorder id.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRecordingServerCreate(Guid recorderID, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // "Create" here maps to the factory's AuditCreateRecordingServer. Authorization is
            // logged as a separate entry.
            LogEntryAuditLog(LogEntryAuditFactory.AuditCreateRecordingServer(recorderID, recordingServerName, managementServerName, userCredentials, locationIPAddress));
        }



        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the recorder server authorized.
        /// </summary>
        /// <param name="recorderID">The recorder id.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRecordingServerAuthorize(Guid recorderID, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditAuthorizeRecorder(recorderID, recordingServerName, managementServerName, userCredentials, locationIPAddress));
        }



        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the recorder server deleted.
        /// </summary>
        /// <param name="recorderID">The recorder id.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRecordingServerRemove(Guid recorderID, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecorderRemoved(recorderID, recordingServerName, managementServerName, userCredentials, locationIPAddress));
        }



        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the recorder server renamed.
        /// </summary>
        /// <param name="oldRecordingServerName">Old name of the recording server.</param>
        /// <param name="newRecordingServerName">New name of the recording server.</param>
        /// <param name="recorderID">The recorder id.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRecordingServerRename(string oldRecordingServerName, string newRecordingServerName, Guid recorderID, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The recorder id moves to the front, and old and new names keep their order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecorderRenamed(recorderID, oldRecordingServerName, newRecordingServerName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the storage created.
        /// </summary>
        /// <param name="storageId">The storage id.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditStorageCreated(Guid storageId, string storageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // Storage entries use the recording server name instead of the management server.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecordingStorageCreated(storageId, storageName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the storage deleted.
        /// </summary>
        /// <param name="storageId">The storage id.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditStorageDeleted(Guid storageId, string storageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecordingStorageDeleted(storageId, storageName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the storage edited.
        /// </summary>
        /// <param name="storageId">The storage id.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditStorageEdited(Guid storageId, string storageName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecordingStorageEdited(storageId, storageName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the storage moved.
        /// </summary>
        /// <param name="storageId">The storage id.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="oldPath">The old path.</param>
        /// <param name="newPath">The new path.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditStorageMoved(Guid storageId, string storageName, string oldPath, string newPath, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecordingStorageMoved(storageId, storageName, oldPath, newPath, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the storage archive created.
        /// </summary>
        /// <param name="storageId">The storage id.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="archiveName">Name of the archive.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditStorageArchiveCreated(Guid storageId, string storageName, string archiveName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The factory takes the archive name before the storage name, which is the reverse of
            // this method's order. The same applies to the other archive methods.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecordingStorageAddArchive(storageId, archiveName, storageName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the storage archive deleted.
        /// </summary>
        /// <param name="storageId">The storage id.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="archiveName">Name of the archive.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditStorageArchiveDeleted(Guid storageId, string storageName, string archiveName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecordingStorageDeleteArchive(storageId, archiveName, storageName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the storage archive edited.
        /// </summary>
        /// <param name="storageId">The storage id.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="archiveName">Name of the archive.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditStorageArchiveEdited(Guid storageId, string storageName, string archiveName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecordingStorageEditArchive(storageId, archiveName, storageName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the storage archive moved.
        /// </summary>
        /// <param name="storageId">The storage id.</param>
        /// <param name="storageName">Name of the storage.</param>
        /// <param name="archiveName">Name of the archive.</param>
        /// <param name="oldPath">The old path.</param>
        /// <param name="newPath">The new path.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditStorageArchiveMoved(Guid storageId, string storageName, string archiveName, string oldPath, string newPath, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The archive name goes before the storage name, and the old path stays before the new
            // one.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRecordingStorageArchiveMoved(storageId, archiveName, storageName, oldPath, newPath, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall created.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditVideoWallCreated(Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The video wall application's short name is logged unlowered, unlike the login
            // entry's application name.
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallCreated(videoWallId, videoWallName, managementServerName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall deleted.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditVideoWallDeleted(Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallDeleted(videoWallId, videoWallName, managementServerName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall renamed.
        /// </summary>
        /// <param name="newVideoWallName">New name of the video wall.</param>
        /// <param name="oldVideoWallName">Old name of the video wall.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditVideoWallRenamed(string newVideoWallName, string oldVideoWallName, Guid videoWallId, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            // The wrapper takes the new name first, and here it is swapped into the factory's
            // old-then-new order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallRenamed(videoWallId, oldVideoWallName, newVideoWallName, managementServerName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall edited.
        /// </summary>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditVideoWallEdited(Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallEdited(videoWallId, videoWallName, managementServerName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall preset added.
        /// </summary>
        /// <param name="videoWallPresetId">The video wall preset id.</param>
        /// <param name="videoWallPresetName">Name of the video wall preset.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallPresetAdded(Guid videoWallPresetId, string videoWallPresetName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            // The wall id is accepted but only the wall name reaches the entry, and no management
            // server name is added.
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallPresetAdded(videoWallPresetId, videoWallPresetName, videoWallName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall preset deleted.
        /// </summary>
        /// <param name="videoWallPresetId">The video wall preset id.</param>
        /// <param name="videoWallPresetName">Name of the video wall preset.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallPresetDeleted(Guid videoWallPresetId, string videoWallPresetName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallPresetDeleted(videoWallPresetId, videoWallPresetName, videoWallName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall preset renamed.
        /// </summary>
        /// <param name="videoWallPresetId">The video wall preset id.</param>
        /// <param name="oldVideoWallPresetName">Old name of the video wall preset.</param>
        /// <param name="newVideoWallPresetName">New name of the video wall preset.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallPresetRenamed(Guid videoWallPresetId, string oldVideoWallPresetName, string newVideoWallPresetName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallPresetRenamed(videoWallPresetId, oldVideoWallPresetName, newVideoWallPresetName, videoWallName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor preset edited.
        /// </summary>
        /// <param name="videoWallPresetId">The video wall preset id.</param>
        /// <param name="videoWallPresetName">Name of the video wall preset.</param>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorPresetEdited(Guid videoWallPresetId, string videoWallPresetName, Guid videoWallMonitorId, string videoWallMonitorName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            // The preset is recorded against a monitor name, not a wall name.
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorPresetEdited(videoWallPresetId, videoWallPresetName, videoWallMonitorName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall preset activated.
        /// </summary>
        /// <param name="videoWallPresetId">The video wall preset id.</param>
        /// <param name="videoWallPresetName">Name of the video wall preset.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallPresetActivated(Guid videoWallPresetId, string videoWallPresetName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallPresetActivate(videoWallPresetId, videoWallPresetName, videoWallName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor added.
        /// </summary>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorAdded(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {

            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorAdded(videoWallMonitorId, videoWallMonitorName, videoWallName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor deleted.
        /// </summary>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorDeleted(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorDeleted(videoWallMonitorId, videoWallMonitorName, videoWallName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor edited.
        /// </summary>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorEdited(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorEdited(videoWallMonitorId, videoWallMonitorName, videoWallName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor renamed.
        /// </summary>
        /// <param name="newVideoWallMonitorName">New name of the video wall monitor.</param>
        /// <param name="oldVideoWallMonitorName">Old name of the video wall monitor.</param>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorRenamed(string newVideoWallMonitorName, string oldVideoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            // The new and old monitor names are swapped into old-then-new order for the factory.
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorRenamed(videoWallMonitorId, oldVideoWallMonitorName, newVideoWallMonitorName, videoWallName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor layout changed.
        /// </summary>
        /// <param name="layoutName">Name of the layout.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorLayoutChanged(string layoutName, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            // Layout entries carry neither the management server name nor the application name.
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorLayoutChanged(videoWallMonitorId, videoWallMonitorName, layoutName, videoWallName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor layout camera placed.
        /// </summary>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="position">The position.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorLayoutCameraPlaced(string cameraName, string position, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            // The factory reached from "placed" is the LayoutCameraChanged one, and the position
            // is logged as text.
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorLayoutCameraChanged(videoWallMonitorId, videoWallMonitorName, videoWallName, cameraName, position, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor layout position cleared.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorLayoutPositionCleared(string position, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorLayoutPositionCleared(videoWallMonitorId, videoWallMonitorName, videoWallName, position, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor layout cleared.
        /// </summary>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorLayoutCleared(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorLayoutCleared(videoWallMonitorId, videoWallMonitorName, videoWallName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor layout preset selected.
        /// </summary>
        /// <param name="presetName">Name of the preset.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorLayoutPresetSelected(string presetName, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            var videoWallApplicationNameShort = OemResources.Instance.VideoWall.ApplicationNameShort;
            // A selected preset is recorded through the factory's "activated" entry.
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorLayoutPresetActivated(videoWallMonitorId, videoWallMonitorName, videoWallName, presetName, videoWallApplicationNameShort, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor layout monitor applied.
        /// </summary>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="sourceVideoWallMonitorName">Name of the source video wall monitor.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorLayoutMonitorApplied(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string sourceVideoWallMonitorName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorLayoutMonitorApplied(videoWallMonitorId, videoWallMonitorName, videoWallName, sourceVideoWallMonitorName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor layout view applied.
        /// </summary>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallId">The video wall id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="sourceVideoWallViewName">Name of the source view.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditVideoWallMonitorLayoutViewApplied(Guid videoWallMonitorId, string videoWallMonitorName, Guid videoWallId, string videoWallName, string sourceVideoWallViewName, string userCredentials, string locationIPAddress)
        {
            // The source view name is passed into the same factory as
            // AuditVideoWallMonitorLayoutMonitorApplied, in the source-name position.
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorLayoutMonitorApplied(videoWallMonitorId, videoWallMonitorName, videoWallName, sourceVideoWallViewName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the video wall monitor camera removed.
        /// </summary>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="position">The position.</param>
        /// <param name="videoWallMonitorName">Name of the video wall monitor.</param>
        /// <param name="videoWallMonitorId">The video wall monitor id.</param>
        /// <param name="videoWallName">Name of the video wall.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditVideoWallMonitorCameraRemoved(string cameraName, string position, string videoWallMonitorName, Guid videoWallMonitorId, string videoWallName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditVideoWallMonitorCameraRemoved(videoWallMonitorId, videoWallMonitorName, videoWallName, cameraName, position, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the ptz patrolling profile created.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="patrollingProfileName">Name of the patrolling profile.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditPtzPatrollingProfileCreated(Guid deviceId, string cameraName, string patrollingProfileName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // PTZ profile and preset entries identify the camera by id and name and tie it to the
            // recording server.
            LogEntryAuditLog(LogEntryAuditFactory.AuditPtzPatrollingProfileCreated(deviceId, cameraName, patrollingProfileName, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the ptz patrolling profile deleted.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="patrollingProfileName">Name of the patrolling profile.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditPtzPatrollingProfileDeleted(Guid deviceId, string cameraName, string patrollingProfileName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditPtzPatrollingProfileDeleted(deviceId, cameraName, patrollingProfileName, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the ptz patrolling profile changed.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="patrollingProfileName">Name of the patrolling profile.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditPtzPatrollingProfileChanged(Guid deviceId, string cameraName, string patrollingProfileName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditPtzPatrollingProfileChanged(deviceId, cameraName, patrollingProfileName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the ptz preset created.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="presetName">Name of the preset.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditPtzPresetCreated(Guid deviceId, string cameraName, string presetName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditPtzPresetCreated(deviceId, cameraName, presetName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the ptz preset changed.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="presetName">Name of the preset.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditPtzPresetChanged(Guid deviceId, string cameraName, string presetName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditPtzPresetChanged(deviceId, cameraName, presetName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the ptz preset deleted.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="cameraName">Name of the camera.</param>
        /// <param name="presetName">Name of the preset.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditPtzPresetDeleted(Guid deviceId, string cameraName, string presetName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditPtzPresetDeleted(deviceId, cameraName, presetName, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the user defined event activated.
        /// </summary>
        /// <param name="eventId">The event id.</param>
        /// <param name="userDefinedEventName">Name of the user defined event.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditUserDefinedEventActivated(Guid eventId, string userDefinedEventName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditUserDefinedEventActivated(eventId, userDefinedEventName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the bookmark created.
        /// </summary>
        /// <param name="refId">The ref id.</param>
        /// <param name="headline">The headline.</param>
        /// <param name="beginTime">The begin time.</param>
        /// <param name="triggerTime">The trigger time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBookmarkCreated(string refId, string headline, DateTime beginTime, DateTime triggerTime, DateTime endTime, Guid deviceId, string deviceType, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // The begin, trigger and end times are passed on as DateTime values without
            // conversion, so their Kind is kept as the caller set it.
            LogEntryAuditLog(LogEntryAuditFactory.AuditBookmarkCreated(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), refId, headline, beginTime, triggerTime, endTime, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the bookmark edited.
        /// </summary>
        /// <param name="refId">The ref id.</param>
        /// <param name="headline">The headline.</param>
        /// <param name="beginTime">The begin time.</param>
        /// <param name="triggerTime">The trigger time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBookmarkEdited(string refId, string headline, DateTime beginTime, DateTime triggerTime, DateTime endTime, Guid deviceId, string deviceType, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditBookmarkEdited(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), refId, headline, beginTime, triggerTime, endTime, recordingServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the bookmark deleted.
        /// </summary>
        /// <param name="refId">The ref id.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBookmarkDeleted(string refId, Guid deviceId, string deviceType, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditBookmarkDeleted(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), refId, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the bookmark viewed.
        /// </summary>
        /// <param name="refIds">The ref ids.</param>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="recordingServerName">Name of the recording server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBookmarkViewed(string refIds, Guid deviceId, string deviceType, string deviceName, string recordingServerName, string userCredentials, string locationIPAddress)
        {
            // refIds is a single string that can carry several reference ids as the caller
            // formatted them.
            LogEntryAuditLog(LogEntryAuditFactory.AuditBookmarkViewed(deviceId, deviceName, LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType), refIds, recordingServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the client profile created.
        /// </summary>
        /// <summary>
        /// Audits the client profile created.
        /// </summary>
        /// <param name="clientProfileId">The client profile id.</param>
        /// <param name="clientProfileName">Name of the client profile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditClientProfileCreated(Guid clientProfileId, string clientProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            var client = OemResources.Instance.SmartClient.ClientName;
            // The client name comes from the smart client's resources, not from the caller, and it
            // precedes the profile name.
            LogEntryAuditLog(LogEntryAuditFactory.AuditClientProfileCreated(clientProfileId, client, clientProfileName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the client profile edited.
        /// </summary>
        /// <summary>
        /// Audits the client profile edited.
        /// </summary>
        /// <param name="clientProfileId">The client profile id.</param>
        /// <param name="clientProfileName">Name of the client profile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditClientProfileEdited(Guid clientProfileId, string clientProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            var client = OemResources.Instance.SmartClient.ClientName;
            LogEntryAuditLog(LogEntryAuditFactory.AuditClientProfileEdited(clientProfileId, client, clientProfileName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the client profile deleted.
        /// </summary>
        /// <param name="clientProfileId">The client profile id.</param>
        /// <param name="clientProfileName">Name of the client profile.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditClientProfileDelete(Guid clientProfileId, string clientProfileName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            var client = OemResources.Instance.SmartClient.ClientName;
            LogEntryAuditLog(LogEntryAuditFactory.AuditClientProfileDeleted(clientProfileId, client, clientProfileName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the client profile renamed.
        /// </summary>
        /// <param name="oldClientProfileName">Old name of the client profile.</param>
        /// <param name="newClientProfileName">New name of the client profile.</param>
        /// <param name="clientProfileId">The client profile id.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditClientProfileRenamed(string oldClientProfileName, string newClientProfileName, Guid clientProfileId, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            var client = OemResources.Instance.SmartClient.ClientName;
            // The old and new profile names already arrive in the factory's order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditClientProfileRenamed(clientProfileId, client, oldClientProfileName, newClientProfileName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the sites slave site created.
        /// </summary>
        /// <summary>
        /// Audits the sites slave site created.
        /// </summary>
        /// <param name="slaveSiteId">The slave site id.</param>
        /// <param name="slaveSiteName">Name of the slave site.</param>
        /// <param name="slaveSiteAddress">The slave site address.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditSitesSlaveSiteCreated(Guid slaveSiteId, string slaveSiteName, string slaveSiteAddress, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The slave site address is logged as given.
            LogEntryAuditLog(LogEntryAuditFactory.AuditSiteSlaveCreated(slaveSiteId, slaveSiteName, slaveSiteAddress, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the sites slave site deleted.
        /// </summary>
        /// <param name="slaveSiteId">The slave site id.</param>
        /// <param name="slaveSiteName">Name of the slave site.</param>
        /// <param name="slaveSiteAddress">The slave site address.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditSitesSlaveSiteDeleted(Guid slaveSiteId, string slaveSiteName, string slaveSiteAddress, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditSiteSlaveDeleted(slaveSiteId, slaveSiteName, slaveSiteAddress, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the sites master site deleted.
        /// </summary>
        /// <param name="masterSiteId">The master site id.</param>
        /// <param name="masterSiteName">Name of the master site.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditSitesMasterSiteDeleted(Guid masterSiteId, string masterSiteName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditSiteMasterDeleted(masterSiteId, masterSiteName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the sites master site authorized.
        /// </summary>
        /// <param name="masterSiteId">The master site id.</param>
        /// <param name="masterSiteName">Name of the master site.</param>
        /// <param name="masterSiteAddress">The master site address.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditSitesMasterSiteAuthorized(Guid masterSiteId, string masterSiteName, string masterSiteAddress, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The master site address is not forwarded to the entry.
            LogEntryAuditLog(LogEntryAuditFactory.AuditSiteMasterAuthorized(masterSiteId, masterSiteName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the sites master site authorize denied.
        /// </summary>
        /// <param name="masterSiteId">The master site id.</param>
        /// <param name="masterSiteName">Name of the master site.</param>
        /// <param name="masterSiteAddress">The master site address.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditSitesMasterSiteAuthorizeDenied(Guid masterSiteId, string masterSiteName, string masterSiteAddress, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditSiteMasterAuthorizedDenied(masterSiteId, masterSiteName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the sites renamed.
        /// </summary>
        /// <param name="siteId">The site id.</param>
        /// <param name="newSiteName">New name of the site.</param>
        /// <param name="oldSiteName">Old name of the site.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditSitesRenamed(Guid siteId, string newSiteName, string oldSiteName, string userCredentials, string locationIPAddress)
        {
            // The site rename entry swaps the new and old names into old-then-new order, and it
            // carries no management server name.
            LogEntryAuditLog(LogEntryAuditFactory.AuditSiteRenamed(siteId, oldSiteName, newSiteName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the configuration exported.
        /// </summary>
        /// <param name="locationIPAddress">Location IP address.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditConfigurationExported(string locationIPAddress, string userCredentials)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The IP address comes first in this method's signature but last in the factory call,
            // so positional callers must follow this method's order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditConfigurationExported(managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the configuration restored.
        /// </summary>
        /// <param name="locationIPAddress">Location IP address.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditConfigurationRestored(string locationIPAddress, string userCredentials)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditConfigurationRestored(managementServerName, userCredentials, locationIPAddress));
        }
        
        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hosting server added.
        /// </summary>
        /// <param name="hostingServerId">The hosting server id.</param>
        /// <param name="hostingServerName">Name of the hosting server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditHostingServerAdded(int hostingServerId, string hostingServerName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // Hosting server ids are ints.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHostingServerAdded(hostingServerId, hostingServerName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hosting server modified.
        /// </summary>
        /// <param name="hostingServerId">The hosting server id.</param>
        /// <param name="hostingServerName">Name of the hosting server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditHostingServerModified(int hostingServerId, string hostingServerName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditHostingServerModified(hostingServerId, hostingServerName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hosting server renamed.
        /// </summary>
        /// <param name="hostingServerId">The hosting server id.</param>
        /// <param name="newHostingServerName">New name of the hosting server.</param>
        /// <param name="oldHostingServerName">Old name of the hosting server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditHostingServerRenamed(int hostingServerId, string newHostingServerName, string oldHostingServerName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The new and old hosting server names are swapped into the factory's old-then-new
            // order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHostingServerRenamed(hostingServerId, oldHostingServerName, newHostingServerName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hosting server deleted.
        /// </summary>
        /// <param name="hostingServerId">The hosting server id.</param>
        /// <param name="hostingServerName">Name of the hosting server.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditHostingServerDeleted(int hostingServerId, string hostingServerName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditHostingServerDeleted(hostingServerId, hostingServerName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hosted hardware added.
        /// </summary>
        /// <param name="hostedHardwareId">The hosted hardware id.</param>
        /// <param name="hostedHardwareName">Name of the hosted hardware.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditHostedHardwareAdded(int hostedHardwareId, string hostedHardwareName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditHostedHardwareAdded(hostedHardwareId, hostedHardwareName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hosted hardware modified.
        /// </summary>
        /// <param name="hostedHardwareId">The hosted hardware id.</param>
        /// <param name="hostedHardwareName">Name of the hosted hardware.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditHostedHardwareModified(int hostedHardwareId, string hostedHardwareName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditHostedHardwareModified(hostedHardwareId, hostedHardwareName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hosted hardware renamed.
        /// </summary>
        /// <param name="hostedHardwareId">The hosted hardware id.</param>
        /// <param name="newHostedHardwareName">New name of the hosted hardware.</param>
        /// <param name="oldHostedHardwareName">Old name of the hosted hardware.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditHostedHardwareRenamed(int hostedHardwareId, string newHostedHardwareName, string oldHostedHardwareName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The new and old hosted hardware names are swapped into old-then-new order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditHostedHardwareRenamed(hostedHardwareId, oldHostedHardwareName, newHostedHardwareName, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the hosted hardware deleted.
        /// </summary>
        /// <param name="hostedHardwareId">The hosted hardware id.</param>
        /// <param name="hostedHardwareName">Name of the hosted hardware.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditHostedHardwareDeleted(int hostedHardwareId, string hostedHardwareName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditHostedHardwareDeleted(hostedHardwareId, hostedHardwareName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic owner info created.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="details">The details.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditBasicOwnerInfoCreated(string id, string name, string details, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // Basic owner info is logged through the factory's BasicInfo entries, and the details
            // text is logged as given.
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicInfoCreated(id, name, details, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic owner info edited.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="details">The details.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBasicOwnerInfoEdited(string id, string name, string details, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicInfoEdited(id, name, details, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic owner info delete.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBasicOwnerInfoDelete(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicInfoDeleted(id, name, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the marked data created.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditMarkedDataCreated(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditMarkedDataCreated(id, name, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the marked data updated.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditMarkedDataUpdated(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditMarkedDataUpdate(id, name, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the marked data delete.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditMarkedDataDelete(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditMarkedDataDeleted(id, name, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the media restriction created event.
        /// </summary>
        /// <param name="id">The media restriction id.</param>
        /// <param name="name">The media restriction name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address.</param>
        public void AuditMediaRestrictionCreated(Guid id, string name, string userCredentials, string locationIPAddress)
        {
            // The management server name is read while the argument list is evaluated, left to
            // right, so it is fetched before the entry is built.
            LogEntryAuditLog(LogEntryAuditFactory.AuditMediaRestrictionCreated(
                id,
                name,
                _dataAccessor.ManagementServerName(),
                userCredentials,
                locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the media restriction updated event.
        /// </summary>
        /// <param name="id">The media restriction id.</param>
        /// <param name="name">The media restriction name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address.</param>
        public void AuditMediaRestrictionUpdated(Guid id, string name, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditMediaRestrictionUpdated(
                id,
                name,
                _dataAccessor.ManagementServerName(),
                userCredentials,
                locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the media restriction deleted event.
        /// </summary>
        /// <param name="id">The media restriction id.</param>
        /// <param name="name">The media restriction name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address.</param>
        public void AuditMediaRestrictionDeleted(Guid id, string name, string userCredentials, string locationIPAddress)
        {

            LogEntryAuditLog(LogEntryAuditFactory.AuditMediaRestrictionDeleted(
                id,
                name,
                _dataAccessor.ManagementServerName(),
                userCredentials,
                locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Media Restriction Enters Live Mode event.
        /// </summary>
        /// <param name="deviceId">The associated Device's id.</param>
        /// <param name="deviceName">The associated Device's name.</param>
        /// <param name="deviceType">The associated Device's type.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address.</param>
        public void AuditMediaRestrictionLiveModeEntered(Guid deviceId, string deviceName, string deviceType, string userCredentials, string locationIPAddress)
        {
            // The device type is mapped as in the other device methods, then the management server
            // name is read inline.
            LogEntryAuditLog(LogEntryAuditFactory.AuditMediaRestrictionLiveModeEntered(
                deviceId,
                deviceName,
                LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType),
                _dataAccessor.ManagementServerName(),
                userCredentials,
                locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Media Restriction Exited Live mode.
        /// </summary>
        /// <param name="deviceId">The associated Device's id.</param>
        /// <param name="deviceName">The associated Device's name.</param>
        /// <param name="deviceType">The associated Device's type.</param>
        /// <param name="header">Header.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address.</param>
        public void AuditMediaRestrictionLiveModeExited(Guid deviceId, string deviceName, string deviceType, string header, string userCredentials, string locationIPAddress)
        {
            // The header is logged as given between the resource type and the server name.
            LogEntryAuditLog(LogEntryAuditFactory.AuditMediaRestrictionLiveModeExited(
                deviceId,
                deviceName,
                LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType),
                header,
                _dataAccessor.ManagementServerName(),
                userCredentials,
                locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Media Restriction Live Parameters are Updated
        /// </summary>
        /// <param name="deviceId">The associated Device's id.</param>
        /// <param name="deviceName">The associated Device's name.</param>
        /// <param name="deviceType">The associated Device's type.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address.</param>
        public void AuditMediaRestrictionLiveUpdated(Guid deviceId, string deviceName, string deviceType, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditMediaRestrictionLiveUpdated(
                deviceId,
                deviceName,
                LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType),
                _dataAccessor.ManagementServerName(),
                userCredentials,
                locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Media Restriction Live Parameters are Deleted
        /// </summary>
        /// <param name="deviceId">The associated Device's id.</param>
        /// <param name="deviceName">The associated Device's name.</param>
        /// <param name="deviceType">The associated Device's type.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address.</param>
        public void AuditMediaRestrictionLiveDeleted(Guid deviceId, string deviceName, string deviceType, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditMediaRestrictionLiveDeleted(
                deviceId,
                deviceName,
                LogManagerBase.RegisteredDeviceTypeToResourceType(deviceType),
                _dataAccessor.ManagementServerName(),
                userCredentials,
                locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the performance state rule created event.
        /// </summary>
        /// <param name="id">The rule id.</param>
        /// <param name="name">The rule name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditPerformanceStateRuleCreated(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // Performance state rules are logged through the PerfCount factory entries.
            LogEntryAuditLog(LogEntryAuditFactory.AuditPerfCountStateRuleCreated(id, name, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the performance state rule updated.
        /// </summary>
        /// <param name="id">The rule id.</param>
        /// <param name="name">The rule name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditPerformanceStateRuleUpdated(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditPerfCountStateRuleUpdated(id, name, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the performance state rule delete.
        /// </summary>
        /// <param name="id">The rule id.</param>
        /// <param name="name">The rule name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditPerformanceStateRuleDelete(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditPerfCountStateRuleDeleted(id, name, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the dashboard tile created.
        /// </summary>
        /// <param name="id">The tile id.</param>
        /// <param name="name">The tile name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditDashboardTileCreated(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // Dashboard tiles are logged as system dashboard configuration entries.
            LogEntryAuditLog(LogEntryAuditFactory.AuditSystemDashboardConfigurationCreated(id, name, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the dashboard tile updated.
        /// </summary>
        /// <param name="id">The tile id.</param>
        /// <param name="name">The tile name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditDashboardTileUpdated(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditSystemDashboardConfigurationUpdated(id, name, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the dashboard tile delete.
        /// </summary>
        /// <param name="id">The tile id.</param>
        /// <param name="name">The tile name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditDashboardTileDelete(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditSystemDashboardConfigurationDeleted(id, name, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic user created.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditBasicUserCreated(string sid, string userName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicUserCreated(sid, userName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic user edited.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="userCredentials">The user credentials.</param>
        /// <param name="locationIPAddress">Client IP address</param>
        public void AuditBasicUserEdited(string sid, string userName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicUserEdited(sid, userName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic user delete.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBasicUserDelete(string sid, string userName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicUserDeleted(sid, userName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic user renamed.
        /// </summary>
        /// <param name="oldUserName">Old name of the user.</param>
        /// <param name="newUserName">New name of the user.</param>
        /// <param name="sid">The sid.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBasicUserRenamed(string oldUserName, string newUserName, string sid, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The sid moves to the front, and old and new names keep their order.
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicUserRenamed(sid, oldUserName, newUserName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic user password changed.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBasicUserPasswordChanged(string sid, string userName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicUserPasswordChanged(sid, userName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic user force password change.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBasicUserForcePasswordChange(string sid, string userName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicUserForcePasswordChange(sid, userName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the (Basic) User account locked out.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBasicUserLockedOut(string sid, string userName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The lockout is attributed to the userCredentials passed in, which may be the system
            // context rather than an operator.
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicUserLockedOut(sid, userName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the basic user enabled.
        /// </summary>
        /// <param name="sid">The sid.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditBasicUserEnabled(string sid, string userName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditBasicUserEnabled(sid, userName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the retention option role relation updated.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="retentionName">Name of the retention.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditRetentionOptionRoleRelationUpdated(string roleName, string retentionName, string userCredentials, string remoteIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The client address parameter is named remoteIPAddress here but fills the same slot
            // as locationIPAddress elsewhere.
            LogEntryAuditLog(LogEntryAuditFactory.AuditRetentionOptionRoleRelationUpdated(roleName, retentionName, managementServerName, userCredentials, remoteIPAddress));
        }
        
        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the automatic credentials changed.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditAutomaticActivationCredentialsChanged(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            string managementServerName = _dataAccessor.ManagementServerName();
            // Activation entries carry both the management server id and its name, like the login
            // entries.
            LogEntryAuditLog(LogEntryAuditFactory.AuditAutomaticactivationCredentialsChanged(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the automatic enabled.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditAutomaticActivationEnabled(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            string managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditAutomaticactivationEnabled(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the automatic disabled.
        /// </summary>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditAutomaticActivationDisabled(string userCredentials, string locationIPAddress)
        {
            Guid managementServerId = _dataAccessor.ManagementServerId();
            string managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditAutomaticactivationDisabled(managementServerId, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the audio messaging created.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditAudioMessageCreated(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditAudioMessageCreated(id, name, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the audio message content changed.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditAudioMessageContentChanged(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditAudioMessageContentChanged(id, name, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the audio message deleted.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditAudioMessageDeleted(string id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditAudioMessageDeleted(id, name, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the search created.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditSearchCreated(Guid id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditSearchCreated(id, name, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the search edited.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditSearchEdited(Guid id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditSearchEdited(id, name, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the search deleted.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditSearchDeleted(Guid id, string name, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            LogEntryAuditLog(LogEntryAuditFactory.AuditSearchDeleted(id, name, managementServerName, userCredentials, locationIPAddress));
        }


        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the search renamed.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        /// <param name="oldName">Old name of the search option.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditSearchRenamed(Guid id, string name, string oldName, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();
            // The current name is passed before the old name, matching this signature. Unlike the
            // other rename methods, nothing is swapped here.
            LogEntryAuditLog(LogEntryAuditFactory.AuditSearchRenamed(id, name, oldName, managementServerName, userCredentials, locationIPAddress));
        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Metadata Search Category Visibility Changed.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <param name="categoryName">The category name.</param>
        /// <param name="updatedVisibility">True if the Category visibility is being enabled, false otherwise.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditMetadataSearchCategoryVisibilityChanged(string categoryId, string categoryName, bool updatedVisibility, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();

            // A single bool selects between two distinct entries: true logs an enabled entry and
            // false a disabled one.
            if (updatedVisibility)
            {
                LogEntryAuditLog(LogEntryAuditFactory.AuditMetadataSearchCategoryIsEnabled(categoryId, categoryName, managementServerName, userCredentials, locationIPAddress));
            }
            else
            {
                LogEntryAuditLog(LogEntryAuditFactory.AuditMetadataSearchCategoryIsDisabled(categoryId, categoryName, managementServerName, userCredentials, locationIPAddress));
            }

        }

        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the Metadata Search Filter Visibility Changed.
        /// </summary>
        /// <param name="filterId">The filter id.</param>
        /// <param name="filterName">The filter name.</param>
        /// <param name="updatedVisibility">True if the filter visibility is being enabled, false otherwise.</param>
        /// <param name="userCredentials">The user credentials.</param>
        public void AuditMetadataSearchFilterVisibilityChanged(string filterId, string filterName, bool updatedVisibility, string userCredentials, string locationIPAddress)
        {
            var managementServerName = _dataAccessor.ManagementServerName();

            // true logs the filter-enabled entry and false the filter-disabled one.
            if (updatedVisibility)
            {
                LogEntryAuditLog(LogEntryAuditFactory.AuditMetadataSearchFilterIsEnabled(filterId, filterName, managementServerName, userCredentials, locationIPAddress));
            }
            else
            {
                LogEntryAuditLog(LogEntryAuditFactory.AuditMetadataSearchFilterIsDisabled(filterId, filterName, managementServerName, userCredentials, locationIPAddress));
            }

        }
        //*****************************************************************************
        //*****************************************************************************
        /// <summary>
        /// Audits the file Transfer To Recorder part of the master/slave scenario
        /// </summary>
        /// <param name="fileId">the file Id</param>
        /// <param name="recorderName">the recorder Name the file gets transfered to</param>
        /// <param name="userCredentials">the user credential</param>
        public void AuditFileUploadToRecorder(string fileId, string recorderName, string userCredentials, string locationIPAddress)
        {
            // This entry has no management server name. The file id and the target recorder name
            // are logged as given.
            LogEntryAuditLog(LogEntryAuditFactory.AuditFileTransferToRecorderStarted(fileId, recorderName, userCredentials, locationIPAddress));
        }

        /// <summary>
        /// Trusted issuer was created.
        /// </summary>
        public void AuditTrustedIssuerCreated(int id, string name, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditManagementObject(LogEntryId.AuditTrustedIssuerCreated, id.ToString(), name, "Trusted issuer '{0}' was created.", _dataAccessor.ManagementServerName(), userCredentials, locationIPAddress));
        }

        /// <summary>
        /// Trusted issuer was updated.
        /// </summary>
        public void AuditTrustedIssuerUpdated(int id, string name, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditManagementObject(LogEntryId.AuditTrustedIssuerUpdated, id.ToString(), name, "Trusted issuer '{0}' was updated.", _dataAccessor.ManagementServerName(), userCredentials, locationIPAddress));
        }

        /// <summary>
        /// Trusted issuer was deleted.
        /// </summary>
        public void AuditTrustedIssuerDeleted(int id, string name, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditManagementObject(LogEntryId.AuditTrustedIssuerDeleted, id.ToString(), name, "Trusted issuer '{0}' was deleted.", _dataAccessor.ManagementServerName(), userCredentials, locationIPAddress));
        }

        /// <summary>
        /// Matrix was created.
        /// </summary>
        public void AuditMatrixCreated(string id, string name, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditManagementObject(LogEntryId.AuditMatrixCreated, id, name, "Matrix '{0}' was created.", _dataAccessor.ManagementServerName(), userCredentials, locationIPAddress));
        }

        /// <summary>
        /// Matrix was updated.
        /// </summary>
        public void AuditMatrixUpdated(string id, string name, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditManagementObject(LogEntryId.AuditMatrixUpdated, id, name, "Matrix '{0}' was updated.", _dataAccessor.ManagementServerName(), userCredentials, locationIPAddress));
        }

        /// <summary>
        /// Matrix was deleted.
        /// </summary>
        public void AuditMatrixDelete(string id, string name, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditManagementObject(LogEntryId.AuditMatrixDeleted, id, name, "Matrix '{0}' was deleted.", _dataAccessor.ManagementServerName(), userCredentials, locationIPAddress));
        }

        /// <summary>
        /// Audits a directory created on a recording server.
        /// </summary>
        public void AuditDirectoryCreatedOnRecorder(Guid recorderId, string recorderName, string directory, string userCredentials, string locationIPAddress)
        {
            LogEntryAuditLog(LogEntryAuditFactory.AuditDirectoryCreatedOnRecorder(recorderId, recorderName, directory, userCredentials, locationIPAddress));
        }
        #endregion Methods
    }
}
