/*
 * Forwards configuration reads to a connected server client on behalf of the caller of this proxy.
 * Every public method runs the same sequence: CheckConnect, record the method name and arguments
 * in a MethodInformation, EnterWebMethod, pass the client call through
 * CallWithRetryExceptionHandling with an error-trace callback, then LeaveWebMethod in a finally
 * block. Reads that return a ConfigurationManagerDataTransferObject all go through
 * ReadFilteredConfiguration, which checks GENERIC_READ, gives the client the caller's identity and
 * filters the returned tables. Reads that return strings, codecs or bytes do their own
 * GENERIC_READ check and hand back the client's result unchanged.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.AviConfig;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The proxy's configuration reads from the server service, in the shape of
    /// GetConfigurationDataSetTables: read permission on the application, the call with the caller's
    /// context, and the rows that the caller may not see (or passwords it may not read) filtered out.
    /// The other reads need read permission, as the proxy's other reads do.
    /// </summary>
    internal partial class ServerProxyService
    {
        /// <summary>
        /// Returns the license rows for one license id. The steps below form the template that
        /// every DTO-returning read in this class repeats, with only the client call changed.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetLicenseByLicenseId(Guid licenseId)
        {
            // Runs before the try, so if it throws, the finally block is never reached and
            // LeaveWebMethod is not called for a web method that was never entered.
            CheckConnect();
            try
            {
                // The name and parameters recorded here are passed to EnterWebMethod. The name
                // string repeats the method name, so keep the two in step when renaming.
                MethodInformation mi = new MethodInformation("GetLicenseByLicenseId");
                mi.AddParameter("licenseId", licenseId);
                // Paired with LeaveWebMethod in the finally block, so the exit runs whether the
                // remote call returns or throws.
                EnterWebMethod(mi);
                // The first lambda receives a client and does the whole filtered read, and
                // ReadFilteredConfiguration supplies the call context the client method needs. The
                // second lambda only writes an error trace with the license id. Anything else that
                // happens after a failure is decided by CallWithRetryExceptionHandling.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetLicenseByLicenseId(licenseId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetLicenseByLicenseId('{0}')", licenseId));
            }
            finally
            {
                // Runs on every exit from the try, including when the permission check or the
                // remote call throws.
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Takes an array of device ids and returns their privacy mask rows through the same
        /// filtered read as the other DTO methods.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDevicePrivacyMaskByDeviceIds");
                // AddArrayParameter records the array argument, where the single-Guid methods use
                // AddParameter.
                mi.AddArrayParameter("deviceIds", deviceIds);
                EnterWebMethod(mi);
                // The trace text joins the ids with commas inside one pair of quotes, so two ids
                // appear as 'id1,id2'. The join sits in the error lambda, so it is evaluated only
                // when that lambda is invoked.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDevicePrivacyMaskByDeviceIds(deviceIds, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDevicePrivacyMaskByDeviceIds('{0}')", string.Join(",", deviceIds)));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Same sequence as GetDevicePrivacyMaskByDeviceIds, asking the client for the track rows
        /// of the given devices.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceTracksByDeviceIds(Guid[] deviceIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceTracksByDeviceIds");
                mi.AddArrayParameter("deviceIds", deviceIds);
                EnterWebMethod(mi);
                // The lambda captures the caller's deviceIds array itself, so every invocation of
                // it sends that same array instance to the client.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceTracksByDeviceIds(deviceIds, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceTracksByDeviceIds('{0}')", string.Join(",", deviceIds)));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Looks up a hardware definition by a digest string. Unlike the id-based reads, the key is
        /// passed as text.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetHardwareDefinitionByDigest(string digest)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetHardwareDefinitionByDigest");
                mi.AddParameter("digest", digest);
                EnterWebMethod(mi);
                // The digest goes to the client and into the trace text exactly as given. This
                // method does no validation of it.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetHardwareDefinitionByDigest(digest, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetHardwareDefinitionByDigest('{0}')", digest));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the hardware rows belonging to one recorder.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetHardwareByRecorderId(Guid recorderId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetHardwareByRecorderId");
                mi.AddParameter("recorderId", recorderId);
                EnterWebMethod(mi);
                // Only the client call differs from GetLicenseByLicenseId. A new DTO read added to
                // this class needs the same ReadFilteredConfiguration wrapper to get the
                // permission check and the table filtering.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetHardwareByRecorderId(recorderId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetHardwareByRecorderId('{0}')", recorderId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Single-id counterpart of GetHardwareByHardwareIds.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetHardwareByHardwareId(Guid hardwareId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetHardwareByHardwareId");
                mi.AddParameter("hardwareId", hardwareId);
                EnterWebMethod(mi);
                // The hardware id appears in the trace in the Guid's default string form, between
                // single quotes.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetHardwareByHardwareId(hardwareId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetHardwareByHardwareId('{0}')", hardwareId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Multi-id variant of GetHardwareByHardwareId. The ids travel to the client as one array
        /// in a single call.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetHardwareByHardwareIds(Guid[] hardwareIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetHardwareByHardwareIds");
                mi.AddArrayParameter("hardwareIds", hardwareIds);
                EnterWebMethod(mi);
                // With three ids the error trace reads GetHardwareByHardwareIds('a,b,c'), one
                // quoted value rather than one per id.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetHardwareByHardwareIds(hardwareIds, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetHardwareByHardwareIds('{0}')", string.Join(",", hardwareIds)));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Keyed by an int hosted hardware id instead of a Guid. AddParameter records the int as it
        /// is.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetHardwareByHostedHardwareId(int hostedHardwareId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetHardwareByHostedHardwareId");
                mi.AddParameter("hostedHardwareId", hostedHardwareId);
                EnterWebMethod(mi);
                // The int appears in the trace in decimal form, so 42 gives
                // GetHardwareByHostedHardwareId('42').
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetHardwareByHostedHardwareId(hostedHardwareId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetHardwareByHostedHardwareId('{0}')", hostedHardwareId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the hardware rows for one device group id.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetHardwareByDeviceGroupId(Guid deviceGroupId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetHardwareByDeviceGroupId");
                mi.AddParameter("deviceGroupId", deviceGroupId);
                EnterWebMethod(mi);
                // The group id is passed straight to the client. This method does not check that
                // the group exists.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetHardwareByDeviceGroupId(deviceGroupId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetHardwareByDeviceGroupId('{0}')", deviceGroupId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the devices under one hardware id. GetHardwareByHardwareId reads the hardware
        /// row itself.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDevicesByHardwareId(Guid hardwareId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDevicesByHardwareId");
                mi.AddParameter("hardwareId", hardwareId);
                EnterWebMethod(mi);
                // Same filtered read as the hardware lookups, only the client call and trace name
                // change.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDevicesByHardwareId(hardwareId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDevicesByHardwareId('{0}')", hardwareId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the devices of one recorder, subject to the same filtering as every DTO read.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDevicesByRecorderId(Guid recorderId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDevicesByRecorderId");
                mi.AddParameter("recorderId", recorderId);
                EnterWebMethod(mi);
                // The recorder id is used both in the client call and in the trace, so both refer
                // to the same value.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDevicesByRecorderId(recorderId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDevicesByRecorderId('{0}')", recorderId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Single-device read. GetDevicesByDeviceIds covers several devices in one round trip.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceByDeviceId(Guid deviceId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceByDeviceId");
                mi.AddParameter("deviceId", deviceId);
                EnterWebMethod(mi);
                // The call context built by ReadFilteredConfiguration is the last argument of
                // every client read, after the key.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceByDeviceId(deviceId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceByDeviceId('{0}')", deviceId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Batch form of GetDeviceByDeviceId, taking a Guid array.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDevicesByDeviceIds(Guid[] deviceIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDevicesByDeviceIds");
                mi.AddArrayParameter("deviceIds", deviceIds);
                EnterWebMethod(mi);
                // The ids reach the client in the order the caller gave them, and the trace lists
                // them in that same order.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDevicesByDeviceIds(deviceIds, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDevicesByDeviceIds('{0}')", string.Join(",", deviceIds)));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Reads one device group row by its id.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceGroupByDeviceGroupId(Guid deviceGroupId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceGroupByDeviceGroupId");
                mi.AddParameter("deviceGroupId", deviceGroupId);
                EnterWebMethod(mi);
                // The trace repeats the method name by hand, so a rename must change this string
                // as well.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceGroupByDeviceGroupId(deviceGroupId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceGroupByDeviceGroupId('{0}')", deviceGroupId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Passes a parent group id to the client and returns the group rows it sends back, after
        /// filtering.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceGroupsByParentDeviceGroupId");
                mi.AddParameter("parentDeviceGroupId", parentDeviceGroupId);
                EnterWebMethod(mi);
                // The key is the parent's id, not the id of the groups returned.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceGroupsByParentDeviceGroupId('{0}')", parentDeviceGroupId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the member rows of one group. GetDeviceGroupMembersByDeviceId looks the same
        /// link up from the device side.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceGroupMembersByDeviceGroupId");
                mi.AddParameter("deviceGroupId", deviceGroupId);
                EnterWebMethod(mi);
                // The deviceGroupId is the only key sent along with the call context.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceGroupMembersByDeviceGroupId(deviceGroupId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceGroupMembersByDeviceGroupId('{0}')", deviceGroupId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the group membership rows for one device id.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceGroupMembersByDeviceId(Guid deviceId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceGroupMembersByDeviceId");
                mi.AddParameter("deviceId", deviceId);
                EnterWebMethod(mi);
                // Same wrapper as the group-side lookup, with a device id as the key.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceGroupMembersByDeviceId(deviceId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceGroupMembersByDeviceId('{0}')", deviceId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Takes two keys, a recorder plugin id and a device id, recorded as two separate
        /// parameters in the order the client method receives them.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceRecorderPlugin");
                mi.AddParameter("recorderPluginID", recorderPluginID);
                mi.AddParameter("deviceId", deviceId);
                EnterWebMethod(mi);
                // The trace formats both keys as two quoted values, the plugin id first and then
                // the device id.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceRecorderPlugin(recorderPluginID, deviceId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceRecorderPlugin('{0}', '{1}')", recorderPluginID, deviceId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Combines one plugin id with many device ids, so the single Guid uses AddParameter and
        /// the array uses AddArrayParameter.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceRecorderPlugins");
                mi.AddParameter("recorderPluginID", recorderPluginID);
                mi.AddArrayParameter("deviceIds", deviceIds);
                EnterWebMethod(mi);
                // The trace shows the plugin id and then all device ids joined by commas, for
                // example 'p', 'd1,d2' for two devices.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceRecorderPlugins(recorderPluginID, deviceIds, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceRecorderPlugins('{0}', '{1}')", recorderPluginID, string.Join(",", deviceIds)));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the recorder plugin rows for one device, across plugins, with no plugin id
        /// given.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetDeviceRecorderPluginsByDeviceId(Guid deviceId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetDeviceRecorderPluginsByDeviceId");
                mi.AddParameter("deviceId", deviceId);
                EnterWebMethod(mi);
                // Unlike GetDeviceRecorderPlugin, only the device id is sent.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetDeviceRecorderPluginsByDeviceId(deviceId, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDeviceRecorderPluginsByDeviceId('{0}')", deviceId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Batch read of hosted hardware keyed by ints. The int array is recorded with
        /// AddArrayParameter, as the Guid arrays are.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetHostedHardwareByIds(int[] hostedHardwareIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetHostedHardwareByIds");
                mi.AddArrayParameter("hostedHardwareIds", hostedHardwareIds);
                EnterWebMethod(mi);
                // The trace joins the ints with commas, so ids 1, 2 and 3 give
                // GetHostedHardwareByIds('1,2,3').
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetHostedHardwareByIds(hostedHardwareIds, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetHostedHardwareByIds('{0}')", string.Join(",", hostedHardwareIds)));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Batch read of hosting servers by int ids, through the same filtered path.
        /// </summary>
        public ConfigurationManagerDataTransferObject GetHostingServersByIds(int[] hostingServerIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetHostingServersByIds");
                mi.AddArrayParameter("hostingServerIds", hostingServerIds);
                EnterWebMethod(mi);
                // The hostingServerIds array is sent as one argument in a single client call.
                return CallWithRetryExceptionHandling(client => ReadFilteredConfiguration(callContextInfo => client.GetHostingServersByIds(hostingServerIds, callContextInfo)),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetHostingServersByIds('{0}')", string.Join(",", hostingServerIds)));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns a string from the client rather than a DTO, so it does not go through
        /// ReadFilteredConfiguration or its table filtering.
        /// </summary>
        public string GetSystemInformationXml()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetSystemInformationXml");
                // The GENERIC_READ check that follows runs after EnterWebMethod and before the
                // remote call, so the client call starts only after the check returns. It runs
                // once per call, outside the retry lambda, unlike the check in
                // ReadFilteredConfiguration.
                EnterWebMethod(mi);
                ((IGeminiRequestContext)RequestContext).GetSecurityManagerService().CheckApplicationPermission(RequestContext, SecurityApplications.GENERIC_READ);
                // The client result is returned as it comes back. Nothing in this method filters
                // it by the caller's rights.
                return CallWithRetryExceptionHandling(client => client.GetSystemInformationXml(),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetSystemInformationXml()"));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Same unfiltered string read as GetSystemInformationXml, returning the client's
        /// navigation XML.
        /// </summary>
        public string GetNavigationXml()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetNavigationXml");
                EnterWebMethod(mi);
                ((IGeminiRequestContext)RequestContext).GetSecurityManagerService().CheckApplicationPermission(RequestContext, SecurityApplications.GENERIC_READ);
                // No call context is passed, so this client method receives no caller identity.
                return CallWithRetryExceptionHandling(client => client.GetNavigationXml(),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetNavigationXml()"));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Unfiltered string read of license information, guarded only by the GENERIC_READ check.
        /// </summary>
        public string GetLicenseInformation()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetLicenseInformation");
                EnterWebMethod(mi);
                ((IGeminiRequestContext)RequestContext).GetSecurityManagerService().CheckApplicationPermission(RequestContext, SecurityApplications.GENERIC_READ);
                // Like the other parameterless reads, the trace message has no arguments to
                // format.
                return CallWithRetryExceptionHandling(client => client.GetLicenseInformation(),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetLicenseInformation()"));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the installed codecs array from the client. It also stays outside the
        /// filtered-read path.
        /// </summary>
        public AviCodec64[] GetInstalledCodecs()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetInstalledCodecs");
                EnterWebMethod(mi);
                ((IGeminiRequestContext)RequestContext).GetSecurityManagerService().CheckApplicationPermission(RequestContext, SecurityApplications.GENERIC_READ);
                // The codec array from the client is returned to the caller as received.
                return CallWithRetryExceptionHandling(client => client.GetInstalledCodecs(),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetInstalledCodecs()"));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns raw bytes from the client, passed back to the caller as received.
        /// </summary>
        public byte[] GetLicenseRequestFromConfiguration()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("GetLicenseRequestFromConfiguration");
                EnterWebMethod(mi);
                ((IGeminiRequestContext)RequestContext).GetSecurityManagerService().CheckApplicationPermission(RequestContext, SecurityApplications.GENERIC_READ);
                // The only parameterless read here that returns a byte array, and the same
                // permission check and wrapper apply.
                return CallWithRetryExceptionHandling(client => client.GetLicenseRequestFromConfiguration(),
                    () => GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetLicenseRequestFromConfiguration()"));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Shared core of every DTO read. The read delegate gets a call context and makes the one
        /// client call, and the DTO it returns is then filtered. Because this runs inside the
        /// lambda given to CallWithRetryExceptionHandling, the check, the read and the filter all
        /// repeat on each invocation of that lambda.
        /// </summary>
        private ConfigurationManagerDataTransferObject ReadFilteredConfiguration(Func<BasicCallContextInfo, ConfigurationManagerDataTransferObject> read)
        {
            // RequestContext is read once into a local, so the permission check, the call context
            // and FilterTables all use the same context object.
            IGeminiRequestContext requestContext = RequestContext;
            // Comes before the read, so the client is contacted only after the check returns.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, SecurityApplications.GENERIC_READ);
            // The caller's SID, domain account name and remote IP address are copied into a
            // BasicCallContextInfo, in that constructor order, and passed to the read delegate.
            ConfigurationManagerDataTransferObject configDto = read(new BasicCallContextInfo(requestContext.AuthenticatedUserSid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress));
            // FilterTables receives the DTO itself, and the method returns that same reference, so
            // the filtering acts on the object in place. Without this line the server rows would
            // be returned unfiltered.
            FilterTables(requestContext, configDto);
            // The caller gets the same instance the delegate produced, after filtering.
            return configDto;
        }
    }
}
