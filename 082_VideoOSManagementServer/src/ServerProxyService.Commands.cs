/*
 * Forwards proxy-session commands and response polling from the web service to the server service,
 * checking the caller's permissions on the way. SendCommand enters the web method and makes the
 * command accept a SendCommandSecurityVisitor, whose Visit overload for that command type throws
 * when the caller lacks the permission; only then is the command sent with retry handling.
 * GetResponses fetches first and then runs GetResponsesSecurityVisitor over every response before
 * returning the array. Each public method calls CheckConnect before its try block, so a failed
 * connect check skips both EnterWebMethod and LeaveWebMethod. The visitor reads the security
 * manager once and maps each command kind to a read or write check, either on a named object in a
 * fixed namespace or application-wide.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    internal partial class ServerProxyService
    {
        /// <summary>
        /// Sends a command to the server service for the caller's proxy session once the caller's
        /// permissions allow it; a command that cannot be checked is refused.
        /// </summary>
        public void SendCommand(Guid proxyId, CommandBase command)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("SendCommand");
                mi.AddParameter("proxyId", proxyId);
                mi.AddParameter("command", command);
                EnterWebMethod(mi);

                // Only commands that implement IVisitableCommand can be checked; any other command
                // is refused before anything is sent.
                IVisitableCommand visitableCommand = command as IVisitableCommand;
                if (visitableCommand == null)
                {
                    throw new NotSupportedException();
                }
                // Accept dispatches to the Visit overload for the command's type. A failed check
                // throws here, so the send below never runs.
                visitableCommand.Accept(new SendCommandSecurityVisitor(RequestContext));

                // Taken after the check and outside the lambda, so every retry sends the same call
                // context.
                BasicCallContextInfo callContextInfo = GetCallContextInfo();
                // Sends through the retry helper; the second delegate traces a communication
                // failure together with the proxy id.
                CallWithRetryExceptionHandling(client => client.SendCommand(proxyId, command, callContextInfo),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: SendCommand('{0}')", proxyId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The responses of the proxy session's commands, each checked by the response visitor.
        /// </summary>
        public ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetResponses");
                mi.AddParameter("proxyId", proxyId);
                mi.AddParameter("timeout", timeout);
                EnterWebMethod(mi);

                // Responses are fetched before any check runs, so the checks see exactly what the
                // server returned.
                ResponseBase[] responses = CallWithRetryExceptionHandling(client => client.GetResponses(proxyId, timeout),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetResponses('{0}')", proxyId));
                // One visitor instance serves all responses of this call.
                var visitor = new GetResponsesSecurityVisitor(RequestContext);
                // A null array from the server is walked as empty, yet that null is still what the
                // caller receives.
                foreach (ResponseBase response in responses ?? new ResponseBase[0])
                {
                    CommonResponseBase commonResponse = response as CommonResponseBase;
                    if (commonResponse == null)
                    {
                        // Responses that are not CommonResponseBase cannot accept the visitor, so
                        // they are handed to NotSupported instead.
                        visitor.NotSupported(response);
                    }
                    else
                    {
                        commonResponse.Accept(visitor);
                    }
                }
                // Reached only when no check threw, so a single refused response withholds the
                // whole array.
                return responses;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Ends response polling for the proxy session; unlike the other two calls, it runs no
        /// permission visitor.
        /// </summary>
        public void ReleaseGetResponses(Guid proxyId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("ReleaseGetResponses");
                mi.AddParameter("proxyId", proxyId);
                EnterWebMethod(mi);
                CallWithRetryExceptionHandling(client => client.ReleaseGetResponses(proxyId),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: ReleaseGetResponses('{0}')", proxyId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Checks a command that the proxy sends to the server service against the caller's
        /// permissions; a refused command throws before it is sent. Where the source names no
        /// per-command permission, a command checks GENERIC_READ when it only queries and
        /// GENERIC_WRITE when it changes something, on the object it names, else application-wide.
        /// </summary>
        internal partial class SendCommandSecurityVisitor
        {
            private readonly IGeminiRequestContext requestContext;
            private readonly ISecurityManagerService securityManager;
            private readonly DeviceTypeLookup deviceTypeLookup = DeviceTypeLookup.Instance;

            /// <summary>
            /// The security manager is taken once here and reused by every check this visitor
            /// makes.
            /// </summary>
            public SendCommandSecurityVisitor(IGeminiRequestContext requestContext)
            {
                if (requestContext == null)
                {
                    throw new ArgumentNullException("requestContext");
                }
                this.requestContext = requestContext;
                this.securityManager = requestContext.GetSecurityManagerService();
            }

            /// <summary>
            /// Raised before each changed table of a configuration or security update is checked.
            /// </summary>
            public event EventHandler<TableInfoEventArgs> ProcessingTable;

            /// <summary>
            /// Does nothing when no handler is attached.
            /// </summary>
            private void OnProcessingTable(TableInfoEventArgs e)
            {
                ProcessingTable?.Invoke(this, e);
            }

            /// <summary>
            /// Checks each changed table of a configuration update, as the security update's
            /// tables are checked.
            /// </summary>
            public void Visit(UpdateConfigurationManagerCommand command)
            {
                if (null == command)
                {
                    throw new ArgumentNullException("command");
                }

                // A null data set means no tables were sent, so the update passes with no check at
                // all.
                ConfigurationDataSet updatedConfiguration = command.ConfigurationManagerDto.DataSet;
                if (null == updatedConfiguration)
                {
                    return;
                }

                // Each table goes through its own check in this fixed order, and a throw stops the
                // remaining tables from being checked.
                Visit_UpdateConfigurationManagerCommand_RecordingStorageDevice(updatedConfiguration.RecordingStorageDevice);
                Visit_UpdateConfigurationManagerCommand_Rules(updatedConfiguration.Rules);
                Visit_UpdateConfigurationManagerCommand_TimeProfile(updatedConfiguration.TimeProfile);
                Visit_UpdateConfigurationManagerCommand_SystemSettings(updatedConfiguration.SystemSettings);
                Visit_UpdateConfigurationManagerCommand_EventTypes(updatedConfiguration.EventTypes);
                Visit_UpdateConfigurationManagerCommand_License(updatedConfiguration.License);
                Visit_UpdateConfigurationManagerCommand_Matrix(updatedConfiguration.Matrix);
                Visit_UpdateConfigurationManagerCommand_NotificationProfiles(updatedConfiguration.NotificationProfiles);
                Visit_UpdateConfigurationManagerCommand_NotificationSettings(updatedConfiguration.NotificationSettings);
            }

            // The source names no permission for the commands below. A command that names its target
            // checks GENERIC_READ on that object when it only queries and GENERIC_WRITE when it changes
            // something; a command with no target (or a device of a kind it does not give) checks the
            // application permission the same way.

            private void CheckObjectPermission(Guid securityNamespace, Guid id, bool changes)
            {
                // The object id is passed as its Guid string, and changes picks GENERIC_WRITE over
                // GENERIC_READ. For example, a camera query with changes false checks GENERIC_READ
                // on that camera's Guid in the Camera namespace.
                securityManager.CheckObjectPermission(requestContext, securityNamespace, changes ? "GENERIC_WRITE" : "GENERIC_READ", id.ToString());
            }

            private void CheckApplicationPermission(bool changes)
            {
                // Same read or write choice as above, made against the application permission with
                // no object.
                securityManager.CheckApplicationPermission(requestContext, changes ? "GENERIC_WRITE" : "GENERIC_READ");
            }

            private static T NotNull<T>(T command) where T : class
            {
                // Returns the command unchanged so a caller can read its id in the same
                // expression; the reported parameter name is always "command".
                return command ?? throw new ArgumentNullException("command");
            }

            /// <summary>
            /// Visits that check only the application permission never read the command, so they
            /// behave the same when it is null.
            /// </summary>
            public void Visit(ActivateArchivingCommand command)
            {
                CheckApplicationPermission(true);
            }

            /// <summary>
            /// A remote-site event is checked as a write on the target site in the Site namespace.
            /// </summary>
            public void Visit(ActivateUserDefinedEventOnRemoteSiteCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Site, NotNull(command).SiteId, true);
            }

            public void Visit(AddBookmarkCommand command)
            {
                CheckApplicationPermission(true);
            }

            /// <summary>
            /// Hardware user, password, firmware, move, network-settings and read-only-setting
            /// changes all check GENERIC_WRITE on that hardware in the Hardware namespace.
            /// </summary>
            public void Visit(AddHardwareUserCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, true);
            }

            /// <summary>
            /// Analyzing a security update only reads, so the application GENERIC_READ is enough.
            /// </summary>
            public void Visit(AnalyzeUpdateSecurityManagerCommand command)
            {
                CheckApplicationPermission(false);
            }

            public void Visit(AuditLogCommand command)
            {
                CheckApplicationPermission(true);
            }

            /// <summary>
            /// Discovery only reads, so it checks GENERIC_READ application-wide.
            /// </summary>
            public void Visit(AutomaticDiscoveryCommand command)
            {
                CheckApplicationPermission(false);
            }

            public void Visit(BackupConfigCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(ChangeHardwarePasswordCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, true);
            }

            public void Visit(ConfigureRulesCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(DRARIVELAction2ExecuteCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(DRARIVELActionExecuteCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(DatabaseOperationCommand command)
            {
                // The operation decides between read and write. IsQuery(VerifyPath) is true, so
                // changes is false and GENERIC_READ is checked on the recorder; any operation
                // outside IsQuery's list checks GENERIC_WRITE.
                CheckObjectPermission(SecurityNamespaceIdentifier.RecordingServer, NotNull(command).RecorderId, !IsQuery(command.DatabaseOperationType));
            }

            public void Visit(DeleteConfigurationItemCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(DeleteHardwareUserCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, true);
            }

            public void Visit(EdgeJobUpdatedCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(EventSubscriptionStateChangedCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(EvidenceLockCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(ExecuteRuleActionsCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(FirmwareUpgradeCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, true);
            }

            /// <summary>
            /// Reading the PTZ position checks GENERIC_READ on the camera; reserving, releasing and
            /// stopping a PTZ session below check GENERIC_WRITE on it.
            /// </summary>
            public void Visit(GetAbsolutePtzPositionCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Camera, NotNull(command).DeviceId, false);
            }

            /// <summary>
            /// Reading hardware network settings or hardware users needs only GENERIC_READ on that
            /// hardware.
            /// </summary>
            public void Visit(GetHardwareNetworkSettingsCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, false);
            }

            public void Visit(GetHardwareUsersCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, false);
            }

            /// <summary>
            /// Scans, setup information and pings are checked as reads on the recorder in the
            /// RecordingServer namespace.
            /// </summary>
            public void Visit(HardwareScanCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.RecordingServer, NotNull(command).RecorderId, false);
            }

            public void Visit(HardwareSetupInformationCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.RecordingServer, NotNull(command).RecorderId, false);
            }

            public void Visit(PingDeviceCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.RecordingServer, NotNull(command).RecorderId, false);
            }

            public void Visit(PrepareMoveHardwareCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, true);
            }

            public void Visit(PtzReleaseSessionCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Camera, NotNull(command).DeviceId, true);
            }

            public void Visit(PtzReserveSessionCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Camera, NotNull(command).DeviceId, true);
            }

            public void Visit(PtzStopSessionCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Camera, NotNull(command).DeviceId, true);
            }

            /// <summary>
            /// Activation changes the recorder, so it checks GENERIC_WRITE on it.
            /// </summary>
            public void Visit(RecorderActivateCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.RecordingServer, NotNull(command).RecorderId, true);
            }

            public void Visit(RecorderAttachCommand command)
            {
                CheckApplicationPermission(true);
            }

            /// <summary>
            /// The only recorder status command checked as a read; the task and status report
            /// commands below check GENERIC_WRITE application-wide.
            /// </summary>
            public void Visit(RecorderStatusCommand command)
            {
                CheckApplicationPermission(false);
            }

            public void Visit(RecorderTaskFailedCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(RecorderTaskStoppedCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(RecorderTaskSuccessCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(RemoveRecorderTaskCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(ReplaceHardwareCommand command)
            {
                // Replacement is checked against the hardware being replaced, OldHardwareID, not
                // against the new hardware.
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).OldHardwareID, true);
            }

            public void Visit(ReplaceHardwareUpdateSystemConfigurationCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(ReportManualRecordingStateCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(ReportMediaCommittedToDatabaseCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(ReportMediaStatusCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(RestoreEvidenceLockCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(SendMultiNotificationCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(SendNotificationCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(ServerFileSystemOperationCommand command)
            {
                // Only CreateDirectory counts as a change, and every other operation is checked as
                // a read; for example, any other operation on a recording server checks
                // GENERIC_READ on ServerId.
                bool changes = NotNull(command).Operation == ServerFileSystemOperation.CreateDirectory;
                // Only recording servers are checked per object; any other server type falls back
                // to the application permission with the same read or write choice.
                if (command.ServerType == ServerFileSystemServerType.RecordingServer)
                {
                    CheckObjectPermission(SecurityNamespaceIdentifier.RecordingServer, command.ServerId, changes);
                }
                else
                {
                    CheckApplicationPermission(changes);
                }
            }

            public void Visit(SetHardwareNetworkSettingsCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, true);
            }

            public void Visit(SetMatrixViewCommand command)
            {
                // Matrix views are checked on the matrix in the Matrix namespace.
                CheckObjectPermission(SecurityNamespaceIdentifier.Matrix, NotNull(command).MatrixId, true);
            }

            public void Visit(SetRecorderShutdownStateCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.RecordingServer, NotNull(command).RecorderId, true);
            }

            public void Visit(SetUserSecurityTokenCommand command)
            {
                CheckApplicationPermission(true);
            }

            /// <summary>
            /// Setting up the first hardware user is checked on the recorder named by RecorderId,
            /// not on any hardware.
            /// </summary>
            public void Visit(SetupInitialHardwareUserCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.RecordingServer, NotNull(command).RecorderId, true);
            }

            /// <summary>
            /// Preset synchronization writes to the camera, so it checks GENERIC_WRITE on DeviceId.
            /// </summary>
            public void Visit(SynchronizeDevicePresetsCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Camera, NotNull(command).DeviceId, true);
            }

            public void Visit(TriggerCustomEventBulkCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(TriggerCustomEventCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(TriggerEventAsGlobalCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(UpdateHardwareDriverCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(UpdateHardwareReadOnlySettingsCommand command)
            {
                CheckObjectPermission(SecurityNamespaceIdentifier.Hardware, NotNull(command).HardwareId, true);
            }

            public void Visit(UpdateRecorderStatusCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(UpdateRecorderTaskProgressCommand command)
            {
                CheckApplicationPermission(true);
            }

            /// <summary>
            /// Security and system configuration updates check only the application GENERIC_WRITE,
            /// without inspecting their contents.
            /// </summary>
            public void Visit(UpdateSecurityConfigurationCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(UpdateSystemConfigurationCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(UpdateUserSecurityTokensCommand command)
            {
                CheckApplicationPermission(true);
            }

            public void Visit(VideoWallCommand command)
            {
                // Video wall commands are checked on the wall in the SmartWall namespace.
                CheckObjectPermission(SecurityNamespaceIdentifier.SmartWall, NotNull(command).VideoWallId, true);
            }

            /// <summary>
            /// Lists the database operations treated as reads. Any value not listed counts as a
            /// change and so checks GENERIC_WRITE.
            /// </summary>
            private static bool IsQuery(DatabaseOperation operation)
            {
                switch (operation)
                {
                    case DatabaseOperation.VerifyPath:
                    case DatabaseOperation.VerifyNewArchivePath:
                    case DatabaseOperation.DiskUsageInformationTablesPerStorage:
                    case DatabaseOperation.FilterTrackIdsToThoseWithoutMediaOnRecorder:
                    case DatabaseOperation.VerifyStorageAndArchiveOnline:
                    case DatabaseOperation.StorageExists:
                    case DatabaseOperation.FilterDeviceIdsToThoseWithoutMediaOnRecorder:
                    case DatabaseOperation.VerifyArchiveOnline:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}
