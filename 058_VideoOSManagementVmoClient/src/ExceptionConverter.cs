/*
 * Translates exceptions from calls to the management server into the client's own exception types.
 * GetConnectionConvertedException tests the incoming exception against a fixed sequence of
 * transport, security and fault types and returns the first match. SOAP faults go to
 * ConvertException, which routes by the fault code name. For faults that carry a
 * VMOExceptionDetail, GetLocalMessage first builds a localized message from the error id and its
 * parameters. ConvertFromErrorId then gets the first chance to pick a type before the name-based
 * switch in ConvertFromServerSideExceptionType. The class is static and keeps no state, so calls
 * may happen in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Globalization;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Management.VmoClient;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Contains methods for converting exceptions on the server to exceptions on the client.
    /// </summary>
    static class ExceptionConverter
    {
        /// <summary>
        /// Defaults legacy to false. A MessageSecurityException then becomes a credentials
        /// exception only when its inner exception is an UnauthorizedException; otherwise it falls
        /// through to the generic communication branch below.
        /// </summary>
        internal static Exception GetConnectionConvertedException(Exception ex, string serverName, int serverPort)
        {
            return GetConnectionConvertedException(ex, serverName, serverPort, false);
        }

        /// <summary>
        /// Returns the first match in a chain of type tests, so the order matters. FaultException,
        /// EndpointNotFoundException, ServerTooBusyException, MessageSecurityException and
        /// SecurityNegotiationException all derive from CommunicationException and must be tested
        /// before the CommunicationException catch-all. If that test moved up, every one of them
        /// would become a plain VmoException.
        /// </summary>
        internal static Exception GetConnectionConvertedException(Exception ex, string serverName, int serverPort, bool legacy)
        {
            // TimeoutException is not a CommunicationException, so it is checked on its own. The
            // message is replaced by a client resource string, and the original is kept as the
            // inner exception for diagnostics.
            System.TimeoutException timeoutException = ex as System.TimeoutException;
            if (timeoutException != null)
                return new VmoTimeoutException(Resources.OperationTimeout, timeoutException);

            // All three fault branches call the same one-argument ConvertException. That method
            // finds the VMOExceptionDetail payload itself by a type test, so these separate checks
            // select no different behaviour.
            FaultException<VMOExceptionDetail> faulty = ex as FaultException<VMOExceptionDetail>;
            if (faulty != null)
                return ConvertException(faulty);

            FaultException<ExceptionDetail> fault = ex as FaultException<ExceptionDetail>;
            if (fault != null)
                return ConvertException(fault);

            FaultException faultException = ex as FaultException; // should come after the other faults since it's a superclass
            if (faultException != null)
                return ConvertException(faultException);

            // An unreachable endpoint and a busy server both become ConnectionFailureException.
            // Both carry the same "server:port" text as the message, so the caller can see which
            // address failed.
            EndpointNotFoundException endpointNotFoundException = ex as EndpointNotFoundException;
            if (endpointNotFoundException != null)
                return new ConnectionFailureException(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", serverName, serverPort), endpointNotFoundException);

            ServerTooBusyException serverTooBusyException = ex as ServerTooBusyException;
            if (serverTooBusyException != null)
                return new ConnectionFailureException(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", serverName, serverPort), serverTooBusyException);

            // A MessageSecurityException that matches neither condition below is not returned
            // here. It reaches the CommunicationException branch and ends up as a VmoException, or
            // as one of the more specific types chosen by its inner exception.
            System.ServiceModel.Security.MessageSecurityException mse = ex as System.ServiceModel.Security.MessageSecurityException;
            if (mse != null)
            {
                // When legacy is true, every message security failure is treated as bad
                // credentials. When it is false, only an inner UnauthorizedException counts.
                if (legacy || mse.InnerException is UnauthorizedException)
                {
                    return new UserNamePasswordException(mse);
                }
            }

            // A SecurityNegotiationException is always reported as a user name or password
            // problem, whatever its inner exception is.
            System.ServiceModel.Security.SecurityNegotiationException sne = ex as System.ServiceModel.Security.SecurityNegotiationException;
            if (sne != null)
                return new UserNamePasswordException(sne);

            // Reached only after every more specific subclass above has been ruled out. Each test
            // inside looks at the inner exception, because the outer communication exception says
            // nothing useful about the cause.
            System.ServiceModel.CommunicationException ce = ex as System.ServiceModel.CommunicationException;
            //Unknown Communication Exception has no relationship with the actual exception  until we unwrap it.
            if (ce != null)
            {
                // Lockout and forced password change arrive as inner exceptions. The inner
                // exception, not the wrapper, is passed on, so callers see the original cause.
                if (ce.InnerException is LockedOutException)
                {
                    return new UserLockoutException(ce.InnerException);
                }
                if (ce.InnerException is ChangePasswordException)
                {
                    return new UserChangePasswordException(ce.InnerException);
                }
                else if (ce.InnerException is System.Net.WebException && ce.InnerException.InnerException is System.Security.Authentication.AuthenticationException)
                {
                    // Uses the AuthenticationException's message and instance directly and drops
                    // both wrappers, so the user sees the authentication failure text rather than
                    // a generic web error.
                    return new VmoException(ce.InnerException.InnerException.Message, ce.InnerException.InnerException);
                }

                // Any other communication exception keeps its own message and becomes the inner
                // exception of a plain VmoException.
                return new VmoException(ce.Message, ce);

            }
            // Anything that is neither a timeout nor a communication exception yields null.
            // Callers must check for null rather than throw the result.
            return null;
        }

        /// <summary>
        /// Requires ex to be non-null, since ex.Code is read without a check. A fault without a
        /// code name skips the name switch and the detail handling entirely. Even a
        /// FaultException&lt;VMOExceptionDetail&gt; then keeps the raw server message, because
        /// GetLocalMessage is never reached.
        /// </summary>
        internal static VmoException ConvertException(this FaultException ex)
        {
            // Both conditions are needed: Code may be null, and an empty name would match no case
            // anyway.
            if (ex.Code != null && !String.IsNullOrEmpty(ex.Code.Name))
                return ConvertException(ex.Code.Name, ex.Message, ex);

            return new VmoException(ex.Message, ex);
        }

        /// <summary>
        /// Builds the text shown to the user from the error id and parameters the server sent. For
        /// example, a template "{0} not found in {1}" with a non-localizable parameter Value "Cam1"
        /// and a localizable parameter whose resource resolves to "Site A" gives "Cam1 not found in
        /// Site A". Without an id or a matching template, the server's own message is returned.
        /// </summary>
        private static string GetLocalMessage(FaultException<VideoOS.Management.Common.VMOExceptionDetail> faultEx)
        {
            // Detail is dereferenced without a null check, so this assumes every fault of this
            // generic type carries a detail object.
            string errorId = faultEx.Detail.VMOErrorId; // get the errorId from the exception as sent from the server
            if (!string.IsNullOrEmpty(errorId))
            {
                // try to look up the resource corresponding to the errorId
                string localErrorString = null;
                // The template and the localizable parameters are both looked up in the UI culture
                // resolved here. The same culture is reused for every parameter, so the message
                // stays in one language.
                CultureInfo culture = VmoClient.Environment.ResolveUICulture();
                localErrorString = VmoResourcesLookup.GetErrorMessage(errorId, culture);
                if (!string.IsNullOrEmpty(localErrorString))
                {
                    // Parameters are collected in server order. The list index becomes the
                    // placeholder number, so the first parameter fills {0}, the second fills {1},
                    // and so on.
                    List<string> parameterList = new List<string>();
                    for (int i = 0; i < faultEx.Detail.MsgParams.Count; i++)
                    {
                        MessageParameter msgParam = faultEx.Detail.MsgParams[i];
                        // Non-localizable parameters are passed as raw values, such as names or
                        // numbers the server already rendered.
                        if (!msgParam.Localizable)
                        {
                            parameterList.Add(msgParam.Value);
                        }
                        else
                        {
                            // A localizable parameter is resolved by its resource name. If no
                            // resource is found, the lookup returns null and the raw Value is used
                            // instead.
                            string parameterResourceString = VmoResourcesLookup.GetMessageParameterString(msgParam.ResourceName, culture);
                            // Only null triggers the fallback, so an empty resource string is
                            // inserted as an empty parameter rather than replaced by Value.
                            if (parameterResourceString != null)
                                parameterList.Add(parameterResourceString);
                            else
                                parameterList.Add(msgParam.Value);
                        }
                    }
                    // A template whose placeholders don't fit the parameter list makes
                    // string.Format throw FormatException. For example, a template with {2} but
                    // only two parameters.
                    try
                    {
                        // Formatting of the inserted values uses CurrentCulture, while the text
                        // was chosen with the resolved UI culture.
                        return string.Format(CultureInfo.CurrentCulture, localErrorString, parameterList.ToArray());
                    }
                    catch (FormatException)
                    {
                        // On a mismatch, the unformatted template is returned with its
                        // placeholders still visible, instead of failing the whole conversion.
                        return localErrorString;
                    }
                }
            }
            // Reached when the error id is missing or empty, or when no template exists for it in
            // the resolved culture.
            return faultEx.Message;
        }

        //Going through server side exception type name to convert to VmoException
        private static VmoException ConvertException(string serverSideEexceptionType, string message, FaultException faultEx)
        {
            // Only faults with a VMOExceptionDetail get the localized message. This replaces the
            // message argument, so the name-based switch below also receives the localized text. A
            // match on the error id takes precedence over the code name.
            FaultException<VideoOS.Management.Common.VMOExceptionDetail> faulty = faultEx as FaultException<VideoOS.Management.Common.VMOExceptionDetail>;
            if (faulty != null)
            {
                message = GetLocalMessage(faulty);
                VmoException vmoException = ConvertFromErrorId(message, faulty);
                if (vmoException != null)
                    return vmoException;
            }

            return ConvertFromServerSideExceptionType(serverSideEexceptionType, message, faultEx);
        }

        /// <summary>
        /// Returns null when there is no error id or the id is not listed. The caller treats null
        /// as "no decision" and falls back to the code-name switch.
        /// </summary>
        private static VmoException ConvertFromErrorId(string message, FaultException<VideoOS.Management.Common.VMOExceptionDetail> faultEx)
        {
            // The same error id was already used by GetLocalMessage to pick the message passed in
            // here. Both lookups depend on the server filling VMOErrorId.
            string errorId = faultEx.Detail.VMOErrorId; // get the errorId from the exception as sent from the server
            if (String.IsNullOrEmpty(errorId))
                return null; // somebody threw a non-translatable server-side exception

            // we always translate specific exceptions the same way, using vmo error id (since that is the only trustworthy way)
            switch (errorId)
            {
                case "VMO60311": // used to be hidden as NotSupportedException, so do the same
                    return new NotSupportedVmoException(message, faultEx);
            }
            return null;
        }

        /// <summary>
        /// Matches the fault code name exactly and case-sensitively against a fixed list. Each
        /// match builds the mapped client type with the given message and the fault as inner
        /// exception. A name with different casing or an extra namespace falls through to the
        /// generic VmoException at the end.
        /// </summary>
        private static VmoException ConvertFromServerSideExceptionType(string serverSideEexceptionType, string message, FaultException faultEx)
        {
            // Several client types are named differently from the server code name. The case
            // label, not the class name, decides which incoming name matches.
            switch (serverSideEexceptionType)
            {
                // Server group failures start here; they map to group-specific client types.
                case "ServerGroupCreationException":
                    return new GroupCreationException(message, faultEx);
                case "ServerGroupNoGroupException":
                    return new ServerGroupNoGroupException(message, faultEx);
                case "ServerGroupMaxDepthExceeded":
                    return new ServerGroupMaxDepthExceededException(message, faultEx);
                case "ServerGroupUpdateException":
                    return new ServerGroupUpdateException(message, faultEx);
                case "ServerGroupRenameException":
                    return new GroupRenameException(message, faultEx);
                case "ServerGroupDeleteException":
                    return new RemoveNonExistingGroupException(message, faultEx);
                case "ServerGroupRemovePrivateException":
                    return new ServerGroupRemovePrivateException(message, faultEx);
                case "ServerGroupDeleteHasMembersException":
                    return new ServerGroupDeleteHasMembersException(message, faultEx);
                case "ServerGroupDeletePrimaryException":
                    return new ServerGroupDeletePrimaryException(message, faultEx);
                case "ServerGroupNotFoundException":
                    return new ServerGroupNotFoundException(message, faultEx);
                case "AddMemberIdentityMissingException":
                    return new AddMemberIdentityMissingException(message, faultEx);
                case "AddMemberIdentityAlreadyMemberException":
                    // The server name "AddMemberIdentityAlreadyMemberException" is matched, but
                    // the client type built omits "Identity".
                    return new AddMemberAlreadyMemberException(message, faultEx);
                case "InvalidSidException":
                    return new InvalidSidException(message, faultEx);

                // Role, user-defined event and plugin event failures follow, one client type per
                // server name.
                case "RoleCreationException":
                    return new RoleCreationException(message, faultEx);
                case "RoleUpdateException":
                    return new RoleUpdateException(message, faultEx);
                case "RoleRenameException":
                    return new RoleRenameException(message, faultEx);
                case "RemoveNonExistingRoleException":
                    return new RemoveNonExistingRoleException(message, faultEx);
                case "RemoveBuiltinRoleException":
                    return new RemoveBuiltinRoleException(message, faultEx);
                case "RemoveRoleMemberNotMemberException":
                    return new RemoveRoleMemberNotMemberException(message, faultEx);
                case "UserDefinedEventCreationException":
                    return new UserDefinedEventCreationException(message, faultEx);
                case "UserDefinedEventRenameException":
                    return new UserDefinedEventRenameException(message, faultEx);
                case "UserDefinedEventUpdateException":
                    return new UserDefinedEventUpdateException(message, faultEx);
                case "UserDefinedEventNotFoundException":
                    return new UserDefinedEventNotFoundException(message, faultEx);
                case "RemoveNonExistingUserDefinedEventException":
                    return new RemoveNonExistingUserDefinedEventException(message, faultEx);

				case "PluginEventCreationException":
					return new PluginEventCreationException(message, faultEx);
				case "PluginEventRenameException":
					return new PluginEventRenameException(message, faultEx);
				case "PluginEventUpdateException":
					return new PluginEventUpdateException(message, faultEx);
				case "PluginEventNotFoundException":
					return new PluginEventNotFoundException(message, faultEx);
				case "RemoveNonExistingPluginEventException":
					return new RemoveNonExistingPluginEventException(message, faultEx);

				case "TimeProfileCreationException":
                    return new TimeProfileCreationException(message, faultEx);
                case "TimeProfileRenameException":
                    return new TimeProfileRenameException(message, faultEx);
                case "TimeProfileUpdateException":
                    return new TimeProfileUpdateException(message, faultEx);
                case "RemoveNonExistingTimeProfileException":
                    return new RemoveNonExistingTimeProfileException(message, faultEx);
                case "ReportCreationException":
                    return new ReportCreationException(message, faultEx);
                case "ReportRenameException":
                    return new ReportRenameException(message, faultEx);
                case "ReportUpdateException":
                    return new ReportUpdateException(message, faultEx);
                case "RemoveNonExistingReportException":
                    return new RemoveNonExistingReportException(message, faultEx);
                case "VideoWallCreationException":
                    return new VideoWallCreationException(message, faultEx);
                case "VideoWallRenameException":
                    return new VideoWallRenameException(message, faultEx);
                case "VideoWallUpdateException":
                    return new VideoWallUpdateException(message, faultEx);
                case "RemoveNonExistingVideoWallException":
                    return new RemoveNonExistingVideoWallException(message, faultEx);
                case "VideoWallNotFoundException":
                    return new VideoWallNotFoundException(message, faultEx);
                case "VideoWallPresetCreationException":
                    return new VideoWallPresetCreationException(message, faultEx);
                case "VideoWallPresetRenameException":
                    return new VideoWallPresetRenameException(message, faultEx);
                case "VideoWallPresetUpdateException":
                    return new VideoWallPresetUpdateException(message, faultEx);
                case "VideoWallPresetNotFoundException":
                    return new VideoWallPresetNotFoundException(message, faultEx);
                case "RemoveNonExistingVideoWallPresetException":
                    return new RemoveNonExistingVideoWallPresetException(message, faultEx);
                case "VideoWallPresetNoVideoWallException":
                    return new VideoWallPresetNoVideoWallException(message, faultEx);
                case "MonitorPresetUpdateException":
                    return new MonitorPresetUpdateException(message, faultEx);
                case "MonitorCreationException":
                    return new MonitorCreationException(message, faultEx);
                case "MonitorRenameException":
                    return new MonitorRenameException(message, faultEx);
                case "MonitorUpdateException":
                    return new MonitorUpdateException(message, faultEx);
                case "RemoveNonExistingMonitorException":
                    return new RemoveNonExistingMonitorException(message, faultEx);
                case "MonitorNotFoundException":
                    return new MonitorNotFoundException(message, faultEx);
                case "ViewCreationException":
                    return new ViewCreationException(message, faultEx);
                case "ViewUpdateException":
                    return new ViewUpdateException(message, faultEx);
                case "ViewRenameException":
                    return new ViewRenameException(message, faultEx);
                case "RemoveNonExistingViewException":
                    return new RemoveNonExistingViewException(message, faultEx);
                case "ViewNotFoundException":
                    return new ViewNotFoundException(message, faultEx);
                case "ViewItemCreationException":
                    return new ViewItemCreationException(message, faultEx);
                case "ViewItemUpdateException":
                    return new ViewItemUpdateException(message, faultEx);
                case "FeatureNotInstalledException":
                    return new FeatureNotInstalledException(message, faultEx);
                case "SiteRemoteSiteHasMasterException":
                    return new SiteRemoteSiteHasMasterException(message, faultEx);
                case "SiteRemoteSiteHasSiteAsChildException":
                    return new SiteRemoteSiteHasSiteAsChildException(message, faultEx);
                case "SiteAlreadyAttachedException":
                    return new SiteAlreadyAttachedException(message, faultEx);
                case "SiteToSiteConnectionFailureException":
                    return new SiteToSiteConnectionFailureException(message, faultEx);
                case "SiteToSiteUnauthorizedAccessException":
                    return new SiteToSiteUnauthorizedAccessException(message, faultEx);
                case "SiteMasterSiteDoesNotHaveHomeSiteAsSlave":
                    // This code name has no "Exception" suffix and must be matched exactly as
                    // written. The client type built has a different name.
                    return new SiteMasterSiteDoesNotHaveHomeSiteAsChildException(message, faultEx);
                case "SiteNotFoundException":
                    return new SiteNotFoundException(message, faultEx);
                case "SiteMasterAlreadyAttachedException":
                    return new SiteMasterAlreadyAttachedException(message, faultEx);

                // Two different server names map to the same client type, so callers catching
                // VmoUnauthorizedAccessException see both.
                case "UnauthorizedAccessException":
                    return new VmoUnauthorizedAccessException(message, faultEx);
                // A purely numeric code name is compared as text like every other case. It
                // produces an insufficient-permissions exception rather than an
                // unauthorized-access one.
                case "51000":
                    return new VmoInsufficientPermissionsException(message, faultEx);

                case "VmoUnauthorizedAccessException":
                    return new VmoUnauthorizedAccessException(message, faultEx);
                case "InvalidServerAddressException":
                    return new InvalidServerAddressException(message, faultEx);

                case "ManagementServerServiceUnavailableException":
                    return new ManagementServerServiceUnavailableException(message,faultEx);

                // Recording server, storage and custom property failures follow.
                case "RecordingServerInformationException":
                    return new RecordingServerInformationException(message, faultEx);
                case "RecordingServerNotFoundException":
                    return new RecordingServerNotFoundException(message, faultEx);
                case "RecordingServerUpdateException":
                    return new RecordingServerNotFoundException(message, faultEx);
                case "RecordingServerCreateException":
                    return new RecordingServerCreateException(message, faultEx);
                case "UnlicensedRecordersException":
                    // The server name "UnlicensedRecordersException" maps to
                    // RecordingServerUnlicensedException.
                    return new RecordingServerUnlicensedException(message, faultEx);
                case "RecordingServerCommunicationException":
                    return new RecordingServerCommunicationException(message, faultEx);

                case "RecordingStorageInformationException":
                    return new RecordingStorageInformationException(message, faultEx);
                case "ArchiveStorageInformationException":
                    return new ArchiveStorageInformationException(message, faultEx);
                case "ArchiveStorageLimitException":
                    return new ArchiveStorageLimitException(message, faultEx);

                case "CustomPropertyNotFoundException":
                    return new CustomPropertyNotFoundException(message, faultEx);

                // The message passed in is ignored here. The exception always carries a fixed
                // client resource message, so server database details do not reach the user.
                case "DatabaseException":
                    return new ConnectionException(VmoResources.VMO60000, faultEx);
                case "InvalidServerIdException":
                    return new InvalidServerIdException(message, faultEx);
                case "InvalidServerVersionException":
                    return new InvalidServerVersionException(message, faultEx);
                case "ConnectionFailureException":
                    return new ConnectionFailureException(message, faultEx);

                case "HostingServerCreationException":
                    return new HostingServerCreationException(message, faultEx);
                case "HostingServerUpdateException":
                    return new HostingServerUpdateException(message, faultEx);
                case "HostingServerUpdateNotExistException":
                    return new HostingServerUpdateNotExistException(message, faultEx);
                case "HostingServerDeleteNotExistException":
                    return new HostingServerDeleteNotExistException(message, faultEx);
                case "HostingServerDeleteNotEmptyException":
                    return new HostingServerDeleteNotEmptyException(message, faultEx);

                case "HostedHardwareCreationException":
                    return new HostedHardwareCreationException(message, faultEx);
                case "HostedHardwareUpdateException":
                    return new HostedHardwareUpdateException(message, faultEx);
                case "HostedHardwareUpdateNotExistException":
                    return new HostedHardwareUpdateNotExistException(message, faultEx);
                case "HostedHardwareDeleteNotExistException":
                    return new HostedHardwareDeleteNotExistException(message, faultEx);

                // Each unlicensed-feature code name maps to its own client type, so callers can
                // tell which feature lacks a licence.
                case "UnlicensedArchiveReducedFramerateFeatureException":
                    return new UnlicensedArchiveReducedFramerateFeatureException(message, faultEx);
                case "UnlicensedTimeControlledAccessRightsFeatureException":
                    return new UnlicensedTimeControlledAccessRightsFeatureException(message, faultEx);
                case "UnlicensedAxisOneClickFeatureException":
                    return new UnlicensedAxisOneClickFeatureException(message, faultEx);
                case "UnlicensedFederatedSitesFeatureException":
                    return new UnlicensedFederatedSitesFeatureException(message, faultEx);
                case "UnlicensedInterconnectedProductsFeatureException":
                    return new UnlicensedInterconnectedProductsFeatureException(message, faultEx);
                case "UnlicensedLiveMultistreamingFeatureException":
                    return new UnlicensedLiveMultistreamingFeatureException(message, faultEx);
                case "UnlicensedMulticastFeatureException":
                    return new UnlicensedMulticastFeatureException(message, faultEx);
                case "UnlicensedMultistageVideoStorageFeatureException":
                    return new UnlicensedMultistageVideoStorageFeatureException(message, faultEx);
                case "UnlicensedRecordingServerFailoverFeatureException":
                    return new UnlicensedRecordingServerFailoverFeatureException(message, faultEx);
                case "UnlicensedRecordingStorageEncryptionFeatureException":
                    return new UnlicensedRecordingStorageEncryptionFeatureException(message, faultEx);
                case "UnlicensedRecordingStorageSigningFeatureException":
                    return new UnlicensedRecordingStorageSigningFeatureException(message, faultEx);
                case "UnlicensedRemoteConnectedServicesFeatureException":
                    return new UnlicensedRemoteConnectedServicesFeatureException(message, faultEx);
                case "UnlicensedRuleBasedBookmarkingFeatureException":
                    return new UnlicensedRuleBasedBookmarkingFeatureException(message, faultEx);
                case "UnlicensedBookmarkingFeatureException":
                    return new UnlicensedBookmarkingFeatureException(message, faultEx);
                case "UnlicensedSmartClientProfilesFeatureException":
                    return new UnlicensedSmartClientProfilesFeatureException(message, faultEx);
                case "UnlicensedSmartWallFeatureException":
                    return new UnlicensedSmartWallFeatureException(message, faultEx);
                case "UnlicensedSnmpFeatureException":
                    return new UnlicensedSnmpFeatureException(message, faultEx);
                case "UnlicensedMarkedDataFeatureException":
                    return new UnlicensedMarkedDataFeatureException(message, faultEx);
                case "UnlicensedEvidenceLockFeatureException":
                    return new UnlicensedEvidenceLockFeatureException(message, faultEx);
                case "UnlicensedExtendedPtzAnonymousPtzFeatureException":
                    return new UnlicensedExtendedPtzAnonymousPtzFeatureException(message, faultEx);
                case "UnlicensedExtendedPtzLockedPresetFeatureException":
                    return new UnlicensedExtendedPtzLockedPresetFeatureException(message, faultEx);

                // General licence errors that do not name a feature follow.
                case "FeatureNotLicensedException":
                    return new FeatureNotLicensedException(message, faultEx);
                case "LicenseExpiredException":
                    return new LicenseExpiredException(message, faultEx);
                case "LicenseFileInvalidException":
                    return new LicenseFileInvalidException(message, faultEx);

                case "BasicUserSecureConnectionException":
                    return new BasicUserSecureConnectionException(message, faultEx);
                case "BasicUserCreationException":
                    return new BasicUserCreationException(message, faultEx);
                case "BasicUserUpdateException":
                    return new BasicUserUpdateException(message, faultEx);
                case "BasicUserRenameException":
                    return new BasicUserRenameException(message, faultEx);
                case "BasicUserDeleteException":
                    return new BasicUserDeleteException(message, faultEx);
                case "BasicUserNotExistException":
                    return new BasicUserNotExistException(message, faultEx);
                case "TaskCleanupNotAllowedException":
                    return new TaskCleanupNotAllowedException(message, faultEx);
                case "BasicUserPasswordException":
                    return new BasicUserPasswordException(message, faultEx);
                case "BasicUserPasswordSameAsOldException":
                    // A new password equal to the old one arrives under this name and is raised as
                    // BasicUserOldPasswordException.
                    return new BasicUserOldPasswordException(message, faultEx);

                case "BasicOwnerInfoCreationException":
                    return new BasicOwnerInfoCreationException(message, faultEx);
                case "BasicOwnerInfoUpdateException":
                    return new BasicOwnerInfoUpdateException(message, faultEx);
                case "BasicOwnerInfoDeleteException":
                    return new BasicOwnerInfoDeleteException(message, faultEx);
                case "BasicOwnerInfoNotExistException":
                    return new BasicOwnerInfoNotExistException(message, faultEx);

                case "RetentionOptionRoleRelationCreationException":
                    return new RetentionOptionRoleRelationCreationException(message, faultEx);
                case "RetentionOptionRoleRelationDeleteException":
                    return new RetentionOptionRoleRelationDeleteException(message, faultEx);
                case "RetentionOptionRoleRelationNotExistException":
                    return new RetentionOptionRoleRelationNotExistException(message, faultEx);

                // Device, DRARIVEL, client profile and patrolling profile failures follow.
                case "DeviceNotFoundException":
                    return new DeviceNotFoundException(message, faultEx);
                case "DevicePtzPresetNotFoundException":
                    return new DevicePtzPresetNotFoundException(message, faultEx);

                case "DRARIVELObjectNotFoundException":
                    return new DRARIVELObjectNotFoundException(message, faultEx);
                case "DRARIVELActionNotFoundException":
                    return new DRARIVELActionNotFoundException(message, faultEx);
                case "DRARIVELActionDescriptionTextNotValidException":
                    return new DRARIVELActionDescriptionTextNotValidException(message, faultEx);

                case "ClientProfileCreationException":
                    return new ClientProfileCreationException(message, faultEx);
                case "ClientProfileUpdateException":
                    return new ClientProfileUpdateException(message, faultEx);
                case "ClientProfileRenameException":
                    return new ClientProfileRenameException(message, faultEx);
                case "ClientProfileDeleteException":
                    return new ClientProfileDeleteException(message, faultEx);
                case "ClientProfileNotExistException":
                    return new ClientProfileNotExistException(message, faultEx);

                case "PatrollingProfileCreationException":
                    return new PatrollingProfileCreationException(message, faultEx);
                case "PatrollingProfileUpdateException":
                    return new PatrollingProfileUpdateException(message, faultEx);
                case "PatrollingProfileRenameException":
                    return new PatrollingProfileRenameException(message, faultEx);
                case "RemoveNonExistingPatrollingProfileException":
                    return new RemoveNonExistingPatrollingProfileException(message, faultEx);
                case "PatrollingProfileNotFoundException":
                    return new PatrollingProfileNotFoundException(message, faultEx);
                case "PatrollingProfilePtzNotSupportedException":
                    return new PatrollingProfilePtzNotSupportedException(message, faultEx);
            }

            // Any unknown or future code name still yields a VmoException with the possibly
            // localized message, so a fault never converts to null.
            return new VmoException(message, faultEx);
        }
    }
}
