/*
 * Serves configuration reads by forwarding them to a recording-server web service client and
 * trimming the results to what the caller may see. Each public method checks the connection,
 * records the call through EnterWebMethod, and runs its remote work inside
 * CallWithRetryExceptionHandling. That wrapper borrows a client from ServerClientService and
 * always hands it back, while LeaveWebMethod runs in a finally block. Before each remote call, the
 * caller's application-wide read permission is checked and a BasicCallContextInfo is built from
 * the request's user SID, account name and remote address. Returned configuration tables pass
 * through a chain of per-table filters that delete rows the caller may not read and encrypt secret
 * values. A nested visitor holds the request context for per-response handling.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using VideoOS.Management.Server.EventPersistence;
using VideoOS.Management.Server.Licensing.LicenseConfigurationXsd;
using VideoOS.Server.Webservice.Shared;
using IServerWebService = VideoOS.Server.IServerWebService;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Xml;

namespace VideoOS.Management.Server
{
    internal partial class ServerProxyService : GeminiWebServiceBase, IServerProxyService
    {
        #region Implementation of IServerProxyService

        /// <summary>
        /// CheckConnect runs before the try, so a failed connection check never reaches
        /// LeaveWebMethod. Everything after EnterWebMethod is paired with LeaveWebMethod in the
        /// finally block.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(string[] tableNames)
        {
            this.CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetConfigurationDataSetTables");
                // The table names are recorded as an array parameter, so the logged call shows the
                // full requested list.
                mi.AddArrayParameter("tableNames", tableNames);
                this.EnterWebMethod(mi);

                // The permission check, the remote fetch and the filtering all run inside the
                // lambda handed to the wrapper, so each time the wrapper invokes it all three
                // repeat on a fresh result. The trace lambda is deferred, so the comma-joined name
                // list, for example "Recorders,Hardware" for two names, is built only if the
                // wrapper invokes it.
                return CallWithRetryExceptionHandling(client => GetConfigurationDataSetTables(this.RequestContext, client, tableNames),
                    () => GeminiTrace.Error(
                        TraceType.Configuration,
                        "Recording Server communication failed: GetConfigurationDataSetTables('[{0}]')",
                        string.Join(",", tableNames)));

            }
            finally
            {
                this.LeaveWebMethod();
            }
        }
        /// <summary>
        /// This is static so it can be driven with any request context and client. The result is
        /// the server's dataset after FilterTables has deleted and rewritten rows in place, so the
        /// same object comes back already trimmed.
        /// </summary>
        internal static ConfigurationManagerDataTransferObject GetConfigurationDataSetTables(IGeminiRequestContext requestContext, IServerWebService serverWebServiceClient, string[] tableNames)
        {
            // Application-wide read permission is required before anything is fetched; a failing
            // check prevents the remote call entirely.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, SecurityApplications.GENERIC_READ);

            // Carries the caller's identity and address to the recording server along with the
            // request.
            var bci = new BasicCallContextInfo(requestContext.AuthenticatedUserSid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);

            var configDto = serverWebServiceClient.GetConfigurationDataSetTables(tableNames, bci);

            // Filtering mutates configDto in place. Tables the server did not fill are empty, and
            // their filters loop zero times.
            FilterTables(requestContext, configDto);

            return configDto;
        }
        /// <summary>
        /// Runs every table filter in a fixed sequence on the same dataset. Each filter touches
        /// only its own table and ends with AcceptChanges on it. An exception in any filter, such
        /// as NotSupportedException for an unrecognised device type, aborts the whole call and
        /// returns nothing.
        /// </summary>
        private static void FilterTables(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            FilterSystemSettings(requestContext, dto);
            FilterRecorders(requestContext, dto);
            FilterHardware(requestContext, dto);
            FilterDevices(requestContext, dto);
            FilterPrivacyMask(requestContext, dto);
            FilterRecordingStorageDevice(requestContext, dto);
            FilterDeviceGroupMembers(requestContext, dto);
            FilterDevicePlugins(requestContext, dto);
            FilterPatrollingProfiles(requestContext, dto);
            FilterDeviceLinks(requestContext, dto);
            FilterUserDefinedEvents(requestContext, dto);
            FilterMatrix(requestContext, dto);
            FilterRules(requestContext, dto);
        }
        /// <summary>
        /// Keeps only the recorders the caller may read, checked row by row against the
        /// recording-server namespace with the row's recorder id.
        /// </summary>
        private static void FilterRecorders(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.RecordersRow row in dto.DataSet.Recorders)
            {
                if (!ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, SecurityApplications.GENERIC_READ, row.IDRecorder))
                {
                    // Delete on a row loaded from the server only marks it deleted, so the
                    // enumeration can continue. AcceptChanges below then physically removes the
                    // marked rows.
                    row.Delete();
                }
            }
            // After this the table holds no pending changes, so the returned dataset shows only
            // the surviving rows, each as unchanged.
            dto.DataSet.Recorders.AcceptChanges();
        }
        /// <summary>
        /// Removes hardware the caller may not read. For the remaining rows, it replaces the
        /// password column with an encrypted form unless the caller holds the
        /// view-hardware-passwords permission.
        /// </summary>
        private static void FilterHardware(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            // The password permission is evaluated once against the root path "/" rather than per
            // hardware, so one decision applies to every row.
            bool hardwarepwd = ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, SecurityApplications.VIEW_HARDWARE_PASSWORDS, "/");

            foreach (ConfigurationDataSet.HardwareRow row in dto.DataSet.Hardware)
            {
                if (!ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, SecurityApplications.GENERIC_READ, row.IDHardware))
                {
                    row.Delete();
                    // Skips the password step for a row just marked deleted, because a deleted
                    // DataRow's values can no longer be read or written.
                    continue;
                }
                if (!hardwarepwd)
                {
                    // When the caller holds the password permission, the stored value goes out
                    // unchanged.
                    row.EncryptedPassword = requestContext.GetEncryptionService().Encrypt(row.EncryptedPassword);
                }
            }
            dto.DataSet.Hardware.AcceptChanges();
        }
        /// <summary>
        /// Applies no permission check. Secret settings are encrypted for every caller, with rows
        /// matched by exact, case-sensitive name.
        /// </summary>
        private static void FilterSystemSettings(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            foreach (var row in dto.DataSet.SystemSettings)
            {
                // The SMTP password is always sent encrypted, whatever the caller's rights.
                if (row.Name == "SmtpPassword")
                {
                    row.Setting = requestContext.GetEncryptionService().Encrypt(row.Setting);
                }
                // Null or empty activation credentials are left alone, which also keeps LoadXml
                // from being called on them.
                if (row.Name == "ActivationCredentials" && !string.IsNullOrEmpty(row.Setting))
                {
                    var doc = new XmlDocument();
                    // With a null resolver, the parser will not fetch external resources that the
                    // XML refers to.
                    doc.XmlResolver = null;
                    doc.LoadXml(row.Setting);
                    // Takes the last child of the document's last node, so the stored layout
                    // matters. If that last node has no children, node is null and the next line
                    // throws.
                    var node = doc.LastChild.LastChild;
                    node.InnerText = requestContext.GetEncryptionService().Encrypt(node.InnerText);
                    // The setting is replaced with just the encrypted text of that one node.
                    row.Setting = node.InnerText;
                }
            }
            dto.DataSet.SystemSettings.AcceptChanges();
        }
        /// <summary>
        /// A privacy mask is kept only when the caller may read the owning device, always checked
        /// in the camera namespace.
        /// </summary>
        private static void FilterPrivacyMask(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.DevicePrivacyMaskRow row in dto.DataSet.DevicePrivacyMask)
            {
                if (!ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, SecurityApplications.GENERIC_READ, row.IDDevice))
                {
                    row.Delete();
                }
            }
            dto.DataSet.DevicePrivacyMask.AcceptChanges();
        }
        /// <summary>
        /// Chooses the security namespace from the row's DeviceType string. The match is exact and
        /// case-sensitive.
        /// </summary>
        private static void FilterDevices(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.DevicesRow row in dto.DataSet.Devices)
            {
                // Starts as false, so a device is dropped unless a permission check explicitly
                // grants read access.
                bool itemSecurity = false;
                switch (row.DeviceType)
                {
                    case "Camera":
                        itemSecurity = ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, SecurityApplications.GENERIC_READ, row.IDDevice);
                        break;
                    case "AudioInput":
                        itemSecurity = ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, SecurityApplications.GENERIC_READ, row.IDDevice);
                        break;
                    case "AudioOutput":
                        itemSecurity = ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, SecurityApplications.GENERIC_READ, row.IDDevice);
                        break;
                    case "Metadata":
                        itemSecurity = ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, SecurityApplications.GENERIC_READ, row.IDDevice);
                        break;
                    case "Input":
                        itemSecurity = ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Input, SecurityApplications.GENERIC_READ, row.IDDevice);
                        break;
                    case "Output":
                        itemSecurity = ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Output, SecurityApplications.GENERIC_READ, row.IDDevice);
                        break;
                    default:
                        // An unrecognised DeviceType string aborts the whole filtering pass rather
                        // than dropping one row. For example, a row whose DeviceType is "camera"
                        // in lower case throws here.
                        throw new NotSupportedException();
                }

                if (!itemSecurity)
                {
                    row.Delete();
                }
            }
            dto.DataSet.Devices.AcceptChanges();
        }
        /// <summary>
        /// Storage rows refer to devices only by id, so HasDeviceReadPermission looks up the device
        /// kind before checking permission.
        /// </summary>
        private static void FilterRecordingStorageDevice(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.RecordingStorageDeviceRow row in dto.DataSet.RecordingStorageDevice)
            {
                if (!HasDeviceReadPermission(requestContext, ssi, row.device_id))
                {
                    row.Delete();
                }
            }
            dto.DataSet.RecordingStorageDevice.AcceptChanges();
        }
        /// <summary>
        /// Group memberships follow device visibility: a member row stays only if its device is
        /// readable.
        /// </summary>
        private static void FilterDeviceGroupMembers(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.DeviceGroupMembersRow row in dto.DataSet.DeviceGroupMembers)
            {
                if (!HasDeviceReadPermission(requestContext, ssi, row.IDDevice))
                {
                    row.Delete();
                }
            }
            dto.DataSet.DeviceGroupMembers.AcceptChanges();
        }
        /// <summary>
        /// Plugin-device rows follow the same by-id device read rule.
        /// </summary>
        private static void FilterDevicePlugins(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.RecorderPluginDeviceRow row in dto.DataSet.RecorderPluginDevice)
            {
                if (!HasDeviceReadPermission(requestContext, ssi, row.IDDevice))
                {
                    row.Delete();
                }
            }
            dto.DataSet.RecorderPluginDevice.AcceptChanges();
        }
        /// <summary>
        /// Patrolling profiles follow the same by-id device read rule.
        /// </summary>
        private static void FilterPatrollingProfiles(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.PatrollingProfilesRow row in dto.DataSet.PatrollingProfiles)
            {
                if (!HasDeviceReadPermission(requestContext, ssi, row.IDDevice))
                {
                    row.Delete();
                }
            }
            dto.DataSet.PatrollingProfiles.AcceptChanges();
        }
        /// <summary>
        /// A link survives only if both ends are readable. Because &amp;&amp; short-circuits, the
        /// linked device is not looked up when the first device already fails.
        /// </summary>
        private static void FilterDeviceLinks(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.DeviceLinksRow row in dto.DataSet.DeviceLinks)
            {
                if (!(HasDeviceReadPermission(requestContext, ssi, row.IDDevice) && HasDeviceReadPermission(requestContext, ssi, row.IDDeviceLinked)))
                {
                    row.Delete();
                }
            }
            dto.DataSet.DeviceLinks.AcceptChanges();
        }
        /// <summary>
        /// Only event types whose generator type is external and whose subtype is user-defined are
        /// checked, compared case-insensitively. All other event types pass through untouched.
        /// </summary>
        private static void FilterUserDefinedEvents(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.EventTypesRow row in dto.DataSet.EventTypes)
            {
                if (string.Equals(row.GeneratorType, EventGeneratorTypeName.External, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(row.GeneratorSubType, EventGeneratorSubtypeName.UserDefined, StringComparison.OrdinalIgnoreCase))
                {
                    if (!ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.UserDefinedEvent, SecurityApplications.GENERIC_READ, row.IDEventType))
                    {
                        row.Delete();
                    }
                }
            }
            dto.DataSet.EventTypes.AcceptChanges();
        }
        /// <summary>
        /// Matrix rows are filtered by their own id in the matrix namespace.
        /// </summary>
        private static void FilterMatrix(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.MatrixRow row in dto.DataSet.Matrix)
            {
                if (!ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Matrix, SecurityApplications.GENERIC_READ, row.IDMatrix))
                {
                    row.Delete();
                }
            }
            dto.DataSet.Matrix.AcceptChanges();
        }
        /// <summary>
        /// Rules are filtered by rule id in the rule namespace.
        /// </summary>
        private static void FilterRules(IGeminiRequestContext requestContext, ConfigurationManagerDataTransferObject dto)
        {
            ISecurityManagerService ssi = requestContext.GetSecurityManagerService();
            foreach (ConfigurationDataSet.RulesRow row in dto.DataSet.Rules)
            {
                if (!ssi.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Rule, SecurityApplications.GENERIC_READ, row.IDRule))
                {
                    row.Delete();
                }
            }
            dto.DataSet.Rules.AcceptChanges();
        }
        /// <summary>
        /// Resolves a device id to its kind through DeviceTypeLookup, then asks the security
        /// manager for read permission in that kind's namespace. An id whose kind is Unknown yields
        /// false, so the callers delete rows that point at it.
        /// </summary>
        private static bool HasDeviceReadPermission(IGeminiRequestContext requestContext, ISecurityManagerService securityManager, string deviceId)
        {
            var deviceType = DeviceType.Unknown;
            try
            {
                // Database connection failures propagate to the caller and end the whole filtering
                // pass.
                deviceType = DeviceTypeLookup.Instance.QueryDeviceTypeFromDeviceId(requestContext, deviceId);
            }
            catch (DatabaseConnectionException)
            {
                throw;
            }

            bool itemSecurity = false;
            switch (deviceType)
            {
                case DeviceType.Unknown:
                    itemSecurity = false;
                    break;
                case DeviceType.Camera:
                    itemSecurity = securityManager.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, SecurityApplications.GENERIC_READ, deviceId);
                    break;
                case DeviceType.Microphone:
                    itemSecurity = securityManager.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Microphone, SecurityApplications.GENERIC_READ, deviceId);
                    break;
                case DeviceType.Input:
                    itemSecurity = securityManager.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Input, SecurityApplications.GENERIC_READ, deviceId);
                    break;
                case DeviceType.Output:
                    itemSecurity = securityManager.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Output, SecurityApplications.GENERIC_READ, deviceId);
                    break;
                case DeviceType.Speaker:
                    itemSecurity = securityManager.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Speaker, SecurityApplications.GENERIC_READ, deviceId);
                    break;
                case DeviceType.Metadata:
                    itemSecurity = securityManager.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Metadata, SecurityApplications.GENERIC_READ, deviceId);
                    break;
                case DeviceType.Event:
                case DeviceType.TriggerEvent:
                case DeviceType.ImageServer:
                default:
                    // Event, trigger-event and image-server kinds, and any kind not listed, throw
                    // NotSupportedException, which ends the request instead of hiding one row.
                    throw new NotSupportedException();
            }
            return itemSecurity;
        }

        /// <summary>
        /// Returns the role ids the recording server links to the given time profile. The
        /// permission check and identity are built inside the lambda, so each invocation rereads
        /// RequestContext and repeats the check.
        /// </summary>
        public Guid[] QueryRolesForDefaultTimeProfile(Guid timeProfileId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("QueryRolesForDefaultTimeProfile");
                mi.AddParameter("timeProfileId", timeProfileId);
                EnterWebMethod(mi);
                return CallWithRetryExceptionHandling(client =>
                    {
                        IGeminiRequestContext geminiRequestContext = this.RequestContext;
                        geminiRequestContext.GetSecurityManagerService().CheckApplicationPermission(geminiRequestContext, SecurityApplications.GENERIC_READ);
                        BasicCallContextInfo bci = new BasicCallContextInfo(geminiRequestContext.AuthenticatedUserSid, geminiRequestContext.UserDomainAccountName, geminiRequestContext.RemoteIPAddress);
                        return client.QueryRolesForDefaultTimeProfile(timeProfileId, bci);
                    },
                    () => GeminiTrace.Error(
                        TraceType.Configuration,
                        "Recording Server communication failed: QueryRolesForDefaultTimeProfile('{0}')",
                        timeProfileId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Follows the same pattern as QueryRolesForDefaultTimeProfile, but asks for roles whose
        /// permissions use the given time profile.
        /// </summary>
        public Guid[] QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("QueryRolesForPermissionsWithTimeProfile");
                mi.AddParameter("timeProfileId", timeProfileId);
                EnterWebMethod(mi);

                return CallWithRetryExceptionHandling(client =>
                    {
                        IGeminiRequestContext geminiRequestContext = this.RequestContext;
                        geminiRequestContext.GetSecurityManagerService().CheckApplicationPermission(geminiRequestContext, SecurityApplications.GENERIC_READ);
                        BasicCallContextInfo bci = new BasicCallContextInfo(geminiRequestContext.AuthenticatedUserSid, geminiRequestContext.UserDomainAccountName, geminiRequestContext.RemoteIPAddress);
                        return client.QueryRolesForPermissionsWithTimeProfile(timeProfileId, bci);
                    },
                     () => GeminiTrace.Error(
                        TraceType.Configuration,
                        "Recording Server communication failed: QueryRolesForPermissionsWithTimeProfile('{0}')",
                        timeProfileId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Forwards a ranged file read. The index and count pass through unchanged and are not
        /// validated here, so any range rules rest with the server.
        /// </summary>
        public GetFileResult ReadFile(string fileName, long index, long count)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("ReadFile");
                mi.AddParameter("fileName", fileName);
                mi.AddParameter("index", index);
                mi.AddParameter("count", count);
                EnterWebMethod(mi);
                return CallWithRetryExceptionHandling(client =>
                    {
                        IGeminiRequestContext geminiRequestContext = this.RequestContext;
                        geminiRequestContext.GetSecurityManagerService().CheckApplicationPermission(geminiRequestContext, SecurityApplications.GENERIC_READ);
                        BasicCallContextInfo bci = new BasicCallContextInfo(geminiRequestContext.AuthenticatedUserSid,
                            geminiRequestContext.UserDomainAccountName, geminiRequestContext.RemoteIPAddress);
                        return client.ReadFile(fileName, index, count, bci);
                    },
                     () => GeminiTrace.Error(
                        TraceType.Configuration,
                        "Recording Server communication failed: ReadFile('{0}', '{1}', '{2}')",
                        fileName, index, count));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Takes no arguments, so only the call name is recorded before the remote query.
        /// </summary>
        public int[] QueryHostedHardwareIdsNotAdded()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("QueryHostedHardwareIdsNotAdded");
                EnterWebMethod(mi);

                return CallWithRetryExceptionHandling(client =>
                    {
                        IGeminiRequestContext geminiRequestContext = this.RequestContext;
                        geminiRequestContext.GetSecurityManagerService().CheckApplicationPermission(geminiRequestContext, SecurityApplications.GENERIC_READ);
                        BasicCallContextInfo bci = new BasicCallContextInfo(geminiRequestContext.AuthenticatedUserSid,
                            geminiRequestContext.UserDomainAccountName, geminiRequestContext.RemoteIPAddress);
                        return client.QueryHostedHardwareIdsNotAdded(bci);
                    },
                     () => GeminiTrace.Error(
                        TraceType.Configuration,
                        "Recording Server communication failed: QueryHostedHardwareIdsNotAdded()"));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Borrows a client from ServerClientService for exactly one CallWithRetry invocation and
        /// hands it back in finally, even when the call throws. If GetClient itself throws,
        /// ReleaseClient is still called, with the variable still null.
        /// </summary>
        private TResult CallWithRetryExceptionHandling<TResult>(Func<ServerWebServiceClient, TResult> call, Action exceptionTraceCall)
        {
            ServerWebServiceManager serverWebServiceManager = null;
            try
            {
                serverWebServiceManager = this.RequestContext.GetService<ServerClientService>().GetClient();
                // The trace action is not run here; it is passed to CallWithRetry for that method
                // to invoke.
                return serverWebServiceManager.CallWithRetry(call, exceptionTraceCall);
            }
            finally
            {
                this.RequestContext.GetService<ServerClientService>().ReleaseClient(serverWebServiceManager);
            }
        }

        /// <summary>
        /// Overload for calls with no result, following the same borrow-and-release rule.
        /// </summary>
        private void CallWithRetryExceptionHandling(Action<ServerWebServiceClient> call, Action exceptionTraceCall)
        {
            ServerWebServiceManager serverWebServiceManager = null;
            try
            {
                serverWebServiceManager = this.RequestContext.GetService<ServerClientService>().GetClient();
                serverWebServiceManager.CallWithRetry(call, exceptionTraceCall);
            }
            finally
            {
                this.RequestContext.GetService<ServerClientService>().ReleaseClient(serverWebServiceManager);
            }
        }

        /// <summary>
        /// Reads a string header named AuthorizationId from the current incoming WCF message and
        /// returns an empty string when the header is absent. OperationContext.Current is set only
        /// while a service operation is executing.
        /// </summary>
        private static string GetAuthorizationIdFromHeader()
        {
            var headers = OperationContext.Current.IncomingMessageHeaders;
            int index = headers.FindHeader("AuthorizationId", "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01");
            if (index != -1)
            {
                return headers.GetHeader<string>(index);
            }
            else return string.Empty;
        }

        /// <summary>
        /// Builds call context info the same way the public methods do, except that the remote
        /// address prefers a HostAddress header in the incoming message over the request's own
        /// remote IP. A relayed message carrying that header reports the address it names.
        /// </summary>
        private BasicCallContextInfo GetCallContextInfo()
        {
            var headers = OperationContext.Current.IncomingMessageHeaders;
            string remoteIp;
            var index = headers.FindHeader("HostAddress", "http://videoos.net/2/MeltaLioCSServerCommand");
            if (index == -1)
            {
                remoteIp = RequestContext.RemoteIPAddress;
            }
            else
            {
                remoteIp = headers.GetHeader<string>(index);
            }
            return new BasicCallContextInfo(RequestContext.AuthenticatedUserSid, RequestContext.UserDomainAccountName, remoteIp);
        }

        #endregion

        internal partial class GetResponsesSecurityVisitor : ICommonResponseVisitor
        {
            /// <summary>
            /// The request context captured at construction, for use while visiting responses.
            /// </summary>
            private IGeminiRequestContext requestContext;
            public GetResponsesSecurityVisitor(IGeminiRequestContext requestContext)
            {
                // Null is rejected up front, so later visits always have a context.
                if (requestContext == null)
                {
                    throw new ArgumentNullException("requestContext");
                }
                this.requestContext = requestContext;
            }

            /// <summary>
            /// Evidence-lock size responses are routed to NotSupported instead of being left as
            /// they are.
            /// </summary>
            public void Visit(QueryDeviceEvidenceLockSizesResponse response)
            {
                NotSupported(response);
            }

            /// <summary>
            /// Exception responses are routed to NotSupported as well.
            /// </summary>
            public void Visit(ExceptionResponse response)
            {
                NotSupported(response);
            }
            /// <summary>
            /// This empty Visit and those that follow leave their response unchanged.
            /// </summary>
            public void Visit(RecorderNotFoundResponse response)
            {
            }
            public void Visit(RecorderUnavailableResponse response)
            {
            }

            public void Visit(RecorderNotSupportedResponse response)
            {
            }
            public void Visit(RecorderNotLicensedResponse response)
            {
            }
            public void Visit(SuccessResponse response)
            {
            }

            public void Visit(FailResponse response)
            {
            }

            public void Visit(BoolResponse response)
            {
            }

            public void Visit(ErrorResponse response)
            {
            }

            public void Visit(WarningResponse response)
            {
            }

            public void Visit(ExceptionResponseDataContract response)
            {
            }

            public void Visit(TimeoutResponse response)
            {
            }

            public void Visit(HeartBeatResponse response)
            {
            }

            public void Visit(ProgressResponse response)
            {
            }

            public void Visit(SynchronizeDevicePresetsResponse response)
            {
            }

            public void Visit(HardwareSetupInformationResponse response)
            {
            }
            public void Visit(HardwareAlreadyAddedResponse response)
            {
            }
            public void Visit(BackupConfigStatusResponse response)
            {
            }
            public void Visit(BackupConfigCompletedResponse response)
            {
            }
            public void Visit(BackupConfigAbortedResponse response)
            {
            }
            public void Visit(BackupConfigFailedResponse response)
            {
            }
            public void Visit(ReplaceHardwareResponse response)
            {
            }
            /// <summary>
            /// File-system query results pass on without any security trimming.
            /// </summary>
            public void Visit(ServerFileSystemResponseQueryDrives response)
            {
            }

            public void Visit(ServerFileSystemResponseQueryDirectories response)
            {
            }

            public void Visit(ServerFileSystemResponseCreateDirectory response)
            {
            }

            public void Visit(DatabaseResponseDiskUsages response)
            {
            }

            public void Visit(DatabaseResponseArchiveInformation response)
            {
            }

            public void Visit(DatabaseResponseTrackIdsWithoutMediaOnRecorder response)
            {
            }

            public void Visit(HardwareScanProgressResponse response)
            {
            }
            public void Visit(GetAbsolutePtzPositionResponse response)
            {
            }
            public void Visit(PtzReserveSessionResponse response)
            {
            }
            public void Visit(ReleasePtzSessionResponse response)
            {
            }
            public void Visit(InitializeDiscoveryComponentFailedResponse response)
            {
            }

            public void Visit(RegisterSessionFailedResponse response)
            {
            }

            public void Visit(StartSessionFailedResponse response)
            {
            }

            public void Visit(DiscoveryComponentFailedResponse response)
            {
            }

            public void Visit(DatabaseResponseDiskUsage response)
            {
            }

            public void Visit(HardwareUnsupportedResponse response)
            {
            }
            public void Visit(HardwareSetupErrorResponse response)
            {
            }
            public void Visit(EvidenceLockFailedRemoveResponse response)
            {
            }
            public void Visit(PrepareMoveHardwareResponse response)
            {
            }
            public void Visit(GetHardwareNetworkSettingsResponse response)
            {
            }

            public void Visit(GetHardwareUsersResponse response)
            {
            }

            public void Visit(DiscoveryComponentSecureScanUnsupportedResponse response)
            {
            }

            public void Visit(FileUploadResponse response)
            {
            }

            public void Visit(FirmwareUpgradeSuccessResponse response)
            {
            }

            /// <summary>
            /// Failover status responses, like the other empty visits, pass through untouched.
            /// </summary>
            public void Visit(MsFailoverStatusResponse response)
            {
            }
        }
    }
}
