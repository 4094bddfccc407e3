/*
 * Exposes a WCF command service that client applications call for version checks, login and dual
 * authorization, client configuration, view groups, custom settings, event triggers, bookmarks,
 * marked data, restricted media, client profiles and PTZ presets. Every public operation records
 * its name and arguments in a MethodInformation and brackets its work between EnterWebMethod and
 * LeaveWebMethod. Inside that bracket it hands the request context to a static handling class.
 * Local configuration reads run through CallWithExceptionHandling, which turns exceptions into
 * SOAP faults. Calls made through a ServerWebServiceClient go through
 * CallWithRetryExceptionHandling, which borrows a client from ServerClientService and hands it
 * back afterwards. Per-request input comes from RequestContext, the call context built from it,
 * and the incoming message headers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Configuration;
using System.Globalization;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using VideoOS.Common.Integration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.ServerAPI;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.ServerLog;
using VideoOS.GisMapCommunication;
using VideoOS.GisMapSharedData;
using VideoOS.LogServer.Communication;
using VideoOS.Management.HybridLogon;
using VideoOS.Management.Server.Configuration;
using VideoOS.Management.Server.ConfigurationServiceUtil;
using VideoOS.Management.Server.ExceptionExtensions;
using VideoOS.Management.Server.GetConfiguration;
using VideoOS.Management.Server.EventArchive;
using VideoOS.Management.Server.ReportDefinition;
using VideoOS.Management.Server.SendNotification;
using VideoOS.Management.Server.Util;
using VideoOS.Management.Server.Service.Announcement;
using VideoOS.Server.BackupRestore.Shared;
using VideoOS.Server.SLCrypto;
using VideoOS.Server.Webservice.Shared;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.Management.Server.IdentityProvider;
using VideoOS.Management.Server.Incident.Data;
using VideoOS.Management.Server.MDSearch;
using VideoOS.Management.Server.SLCryptoExport;
using VideoOS.Management.Server.Storage;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Network;
using VideoOS.WebService.Common.ServerCommandService.Common.IServerCommandServiceBeta;
using ClientConfigurationProvider = VideoOS.Management.Server.GetConfiguration.ClientConfigurationProvider;
using LoginInfo = VideoOS.WebService.Common.ServerCommandService.LoginInfo;
using ServerSecurityToken = VideoOS.Management.Server.ServerSecurityToken;
using ServerWebServiceClient = VideoOS.Server.Webservice.Shared.ServerWebServiceClient;
using ServerWebServiceManager = VideoOS.Server.Webservice.Shared.ServerWebServiceManager;
using GeminiApplicationCore = VideoOS.Management.Server.GeminiApplicationCore;
using TimeDuration = VideoOS.WebService.Common.ServerCommandService.TimeDuration;
using VideoOS.Management.Server.SLMigration;
using VideoOS.Management.Server.Service.Incident;
using VideoOS.Utilities;
using Change = VideoOS.WebService.Common.ServerCommandService.Change;
using GeminiHttpApplication = VideoOS.Management.Server.GeminiHttpApplication;
using VideoOS.Management.Server.Remote;
using System.Net.Http.Headers;
using VideoOS.EventServer.Alarms.RestApi.Client;

namespace VideoOS.Management.Server
{
#pragma warning disable 618 //disable warnings about 'Marked as obsoleted'
    /// <summary>
    /// With PerCall instancing a new service object serves each request, so the class keeps no
    /// fields and per-request data comes from RequestContext. ConcurrencyMode.Multiple with no
    /// synchronization context lets requests run on WCF threads in parallel. ASP.NET compatibility
    /// is required because CallWithExceptionHandling reads HttpContext.Current, which WCF fills in
    /// only in that mode.
    /// </summary>
    [ServiceBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.PerCall)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    internal class ServerCommandService : GeminiWebServiceBase, IServerCommandService
    {
        /// <summary>
        /// Each request builds a fresh instance, so the constructor does nothing beyond passing
        /// false to the base service.
        /// </summary>
        public ServerCommandService()
            : base(false)
        {
        }

        /// <summary>
        /// Returns the protocol version derived from the product version. Like GetServerVersion and
        /// Login, it skips CheckConnect, so no connection check runs before it answers.
        /// </summary>
        public int GetVersion()
        {
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);

                // When the development registry switch is on, the protocol version is computed
                // from a version one major number above the real product version.
                if (CheckDevelopmentRegistry.FakeHigherServerVersion)
                {
                    var v = new Version(BuildInfo.ProductVersion);
                    return ServerVersion.GetProtocolVersion(new Version(v.Major + 1, v.Minor, v.Build, v.Revision));
                }
                return ServerVersion.GetProtocolVersion(BuildInfo.ProductVersion);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Reads the version string from the assembly that contains this service rather than from
        /// BuildInfo. Like GetVersion, it runs without CheckConnect.
        /// </summary>
        public string GetServerVersion()
        {
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);
                return VideoOS.Common.Integration.ServerAPI.ServerVersion.GetServerVersion(System.Reflection.Assembly.GetExecutingAssembly());
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// CheckConnect is called before the try. If it throws, EnterWebMethod has not run and the
        /// finally block with LeaveWebMethod is never entered, so the pair stays balanced. Nearly
        /// every operation below uses this same ordering.
        /// </summary>
        public ProductInfo GetProductInfo()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);
                return CommandApiHandling.GetProductInfo();
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Delegates directly to CommandApiHandling. No CallWithExceptionHandling wrapper is used,
        /// so exceptions reach WCF unchanged instead of being mapped to fault codes.
        /// </summary>
        public SystemLicenseInfo GetSystemLicenseInfo()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);
                return CommandApiHandling.GetSystemLicenseInfo();
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// A new ClientVersionHandling is created per call and given the request context to work
        /// out the version information for the caller. The catch block only rethrows, so exceptions
        /// leave exactly as they would without it.
        /// </summary>
        public SmartClientVersion GetSmartClientVersion()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);
                ClientVersionHandling handling = new ClientVersionHandling();
                return handling.GetSmartClientVersion(RequestContext);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Compares the numeric server status with ServerStatus.Online cast to int; any other
        /// status value yields false.
        /// </summary>
        public bool IsOnline()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);
                return ServerInformation.GetServerStatus() == (int)ServerStatus.Online;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Traces the three version parts and lets ClientVersionHandling compare them using the
        /// request context. This method does not parse revision; it is passed on as a string.
        /// </summary>
        public SmartClientVersion CheckSmartClientVersion(int major, int minor, string revision)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("major", major);
                mi.AddParameter("minor", minor);
                mi.AddParameter("revision", revision);
                EnterWebMethod(mi);
                ClientVersionHandling handling = new ClientVersionHandling();
                return handling.CheckSmartClientVersion(RequestContext, major, minor, revision);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Issues a security token for the caller, and the order of steps matters. The dual
        /// authorization check runs first. Then an optional existing token is validated to decide
        /// whether this is a re-authentication. Then the token is issued. Only after that can the
        /// authorization cookie be extended, because the extension needs the new token's lifetime.
        /// No CheckConnect call is made.
        /// </summary>
        public LoginInfo Login(Guid instanceId, string currentToken)
        {
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("instanceId", instanceId);
                mi.AddParameter("currentToken", currentToken);
                EnterWebMethod(mi);
                // Starts as a zero TimeSpan and is overwritten with the token lifetime before it
                // is ever used.
                TimeSpan tokenTtl = new TimeSpan();
                bool extendTime = false;
                IDualAuthorizationHandling dualAuthorityHandler = new DualAuthorizationHandling();
                var authorizationId = string.Empty;
                BasicCallContextInfo info = GetCallContextInfo();

                // extended the time of the authorization cookie
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(RequestContext, "DualAuthorization"))
                {
                    // The id comes from the AuthorizationId SOAP header and is empty when that
                    // header is absent. extendTime keeps the bool CheckDualAuthorization returns,
                    // and that value later gates the cookie extension.
                    authorizationId = GetAuthorizationIdFromHeader();
                    extendTime = dualAuthorityHandler.CheckDualAuthorization(RequestContext, authorizationId,
                        AuthorizationActionType.LogOn);
                }

                var isReauthenticate = false;
                // A null or empty currentToken means a plain login. A non-empty token counts as
                // re-authentication only when the validator reports TokenStatus.Ok. Any other
                // status falls back to a normal login instead of failing the call.
                if (!string.IsNullOrEmpty(currentToken))
                {
                    // The validator is disposed as soon as the single token check is done.
                    using (var tokenValidator = new TokenValidator(RequestContext))
                    {
                        isReauthenticate = tokenValidator.CheckToken(currentToken) == TokenStatus.Ok;
                    }
                }

                // The caller's IP address from the call context is passed together with the
                // re-authentication flag.
                SecurityToken securityToken = ServerSecurityToken.Login(RequestContext, info.LocationIPAddress,
                    isReauthenticate);

                LoginInfo loginInfo = new LoginInfo
                {
                    Token = securityToken.Value,
                    RegistrationTime = securityToken.RegistrationTime,
                    TimeToLive = new TimeDuration()
                };
                // Expires is a TimeSpan counted in 100-nanosecond ticks, so dividing by 10 gives
                // microseconds. For example, a 4-hour lifetime is 144,000,000,000 ticks and
                // becomes 14,400,000,000 microseconds.
                loginInfo.TimeToLive.MicroSeconds = securityToken.Expires.Ticks / 10;
                loginInfo.TimeToLiveLimited = securityToken.ExpireTimeLimited;
                tokenTtl = securityToken.Expires;

                // The cookie is extended by the new token's lifetime only when dual authorization
                // is licensed and CheckDualAuthorization returned true.
                if (extendTime)
                {
                    dualAuthorityHandler.ExtendCookieTime(RequestContext, authorizationId, tokenTtl);
                }
                return loginInfo;
            }
            catch (Exception e)
            {
                // The exception goes to the WCF exception handler with null as the second argument
                // and is then rethrown with its original stack. LeaveWebMethod still runs in
                // finally.
                WcfWebServiceManagerExceptionHandler handler = new WcfWebServiceManagerExceptionHandler();
                handler.HandleException(e, null);
                throw;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// When dual authorization is licensed, deletes the log-on authorization cookie named by
        /// the AuthorizationId header. Without that license the method does nothing beyond the web
        /// method bookkeeping.
        /// </summary>
        public void Logout(Guid instanceId, string currentToken)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("instanceId", instanceId);
                mi.AddParameter("currentToken", currentToken);
                EnterWebMethod(mi);

                // delete authorize cookie 
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(RequestContext, "DualAuthorization"))
                {
                    var authorizationId = GetAuthorizationIdFromHeader();
                    IDualAuthorizationHandling dualAuthorityHandler = new DualAuthorizationHandling();
                    dualAuthorityHandler.DeleteCookie(RequestContext, authorizationId, AuthorizationActionType.LogOn);
                }
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the authorization id produced by DualAuthorizationHandling for the named
        /// account. When dual authorization is not licensed it returns an empty string, so callers
        /// have to treat empty as "no authorization issued".
        /// </summary>
        public string Authorize(string userDomainName, AuthorizationActionType type)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("userDomainName", userDomainName);
                mi.AddParameter("type", type);
                EnterWebMethod(mi);
                // used in dual authorization
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(RequestContext, "DualAuthorization"))
                {
                    // The account name is resolved to a SID first. The handler then receives the
                    // SID, the original name and the action type.
                    var sid = IdentityAccessor.GetSidFromAccountName(RequestContext, userDomainName);
                    IDualAuthorizationHandling handler = new DualAuthorizationHandling();
                    return handler.Authorize(RequestContext, sid, userDomainName, type);
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                // Same pattern as Login: the handler receives the exception with null context,
                // then the exception is rethrown as is.
                WcfWebServiceManagerExceptionHandler handler = new WcfWebServiceManagerExceptionHandler();
                handler.HandleException(e, null);
                throw;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// User information is fetched through the retrying server client rather than computed
        /// locally. The token is forwarded along with a call context built from the caller's SID,
        /// account name and address.
        /// </summary>
        public UserInfo GetUserInfo(string token)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                EnterWebMethod(mi);
                // The callback only writes an error trace that includes the token. It is handed to
                // the retry helper, which decides when to invoke it.
                Action exceptionTraceCall = () =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetUserInfo('{0}')", token);
                };
                return CallWithRetryExceptionHandling<UserInfo>(
                    s => s.GetUserInfo(token, GetCallContextInfo()),
                    exceptionTraceCall);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Builds the full client configuration for the caller. When dual authorization is
        /// licensed, the log-on authorization id from the header is checked before any
        /// configuration is built.
        /// </summary>
        public ConfigurationInfo GetConfiguration(string token)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                EnterWebMethod(mi);
                // used in dual authorization
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(RequestContext, "DualAuthorization"))
                {
                    IDualAuthorizationHandling dualAuthorityHandler = new DualAuthorizationHandling();
                    var authorizationId = GetAuthorizationIdFromHeader();
                    dualAuthorityHandler.CheckDualAuthorization(RequestContext, authorizationId,
                        AuthorizationActionType.LogOn);
                }
                // The work is deferred into a lambda so that the address comparison and the
                // provider call both run under CallWithExceptionHandling, and their failures
                // become SOAP faults.
                Func<ConfigurationInfo> func = () =>
                {
                    // IsNatRequest compares the caller's address from the call context with the
                    // server's local address. Its result is passed to the provider as the
                    // localRequest argument.
                    var localRequest = IPHelper.IsNatRequest(GetCallContextInfo().LocationIPAddress, RequestContext.LocalIPAddress);
                    return ClientConfigurationProvider.GetConfiguration(RequestContext, localRequest);
                };
                Action exceptionTraceCall = () =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetConfiguration('{0}')", token);
                };
                // On failure the operation-specific trace runs first, then
                // CallWithExceptionHandling maps the exception to a fault.
                return CallWithExceptionHandling<ConfigurationInfo>(func, exceptionTraceCall);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Same flow as GetConfiguration, including the dual authorization check and the NAT flag,
        /// but limited to the given recorder ids. The ids are traced as an array and passed to the
        /// provider unchanged.
        /// </summary>
        public RecorderInfo[] GetConfigurationRecorders(string token, Guid[] recorderIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddArrayParameter<Guid>("recorderIds", recorderIds);
                EnterWebMethod(mi);
                // used in dual authorization
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(RequestContext, "DualAuthorization"))
                {
                    IDualAuthorizationHandling dualAuthorityHandler = new DualAuthorizationHandling();
                    var authorizationId = GetAuthorizationIdFromHeader();
                    dualAuthorityHandler.CheckDualAuthorization(RequestContext, authorizationId,
                        AuthorizationActionType.LogOn);
                }
                Func<RecorderInfo[]> func = () =>
                {
                    var localRequest = IPHelper.IsNatRequest(GetCallContextInfo().LocationIPAddress, RequestContext.LocalIPAddress);
                    return ClientConfigurationProvider.GetConfigurationRecorders(RequestContext, recorderIds, localRequest);
                };
                Action exceptionTraceCall = () =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetConfigurationRecorders('{0}')", token);
                };
                return CallWithExceptionHandling(func, exceptionTraceCall);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Unlike the recorder query, this one runs no dual authorization check and computes no NAT
        /// flag; only the hardware ids and request context reach the provider.
        /// </summary>
        public HardwareInfo[] GetConfigurationHardware(string token, Guid[] hardwareIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddArrayParameter<Guid>("hardwareIds", hardwareIds);
                EnterWebMethod(mi);
                Func<HardwareInfo[]> func = () =>
                {
                    return ClientConfigurationProvider.GetConfigurationHardware(RequestContext, hardwareIds);
                };
                Action exceptionTraceCall = () =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetConfigurationHardware('{0}')", token);
                };
                return CallWithExceptionHandling(func, exceptionTraceCall);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the disabled devices for the request context. The token takes no part in the
        /// lookup and appears only in the failure trace.
        /// </summary>
        public DeviceDisabledInfo[] GetDevicesDisabled(string token)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                EnterWebMethod(mi);
                Func<DeviceDisabledInfo[]> func = () =>
                {
                    return ClientConfigurationProvider.GetDevicesDisabled(RequestContext);
                };
                Action exceptionTraceCall = () =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetDisabledDevices('{0}')", token);
                };
                return CallWithExceptionHandling(func, exceptionTraceCall);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns configuration changes since changesFrom. This method passes the timestamp to the
        /// provider as received, with no time zone conversion.
        /// </summary>
        public Change[] QueryChanges(string token, DateTime changesFrom)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("changesFrom", changesFrom);
                EnterWebMethod(mi);
                Func<Change[]> func = () =>
                {
                    return ClientConfigurationProvider.QueryChanges(RequestContext, changesFrom);
                };
                Action exceptionTraceCall = () =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: QueryChanges('{0}','{1}')", token, changesFrom);
                };
                return CallWithExceptionHandling(func, exceptionTraceCall);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Fetches a single recorder's information, using the same NAT flag computation as
        /// GetConfiguration, under fault mapping.
        /// </summary>
        public RecorderInfo QueryRecorderInfo(string token, Guid recorderId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("recorderId", recorderId);
                EnterWebMethod(mi);
                Func<RecorderInfo> func = () =>
                {
                    var localRequest = IPHelper.IsNatRequest(GetCallContextInfo().LocationIPAddress, RequestContext.LocalIPAddress);
                    return ClientConfigurationProvider.GetRecorderInfoOnly(RequestContext, recorderId, localRequest);
                };
                Action exceptionTraceCall = () =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: QueryRecorderInfo('{0}','{1}')", token, recorderId);
                };
                return CallWithExceptionHandling(func, exceptionTraceCall);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Takes no token. The list is requested through the retrying server client using only the
        /// caller's context info, and comes back as key/value entries.
        /// </summary>
        public DictionaryEntry[] GetVmoServicesList()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);

                Action exceptionTraceCall = () =>
                {
                    GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: GetVmoServicesList()");
                };
                return CallWithRetryExceptionHandling<DictionaryEntry[]>(
                    s => s.GetVmoServicesList(GetCallContextInfo()),
                    exceptionTraceCall);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// View groups are read directly from ServerCommandServiceViewHandling, without the fault
        /// mapping used for configuration reads.
        /// </summary>
        public ViewGroupInfo[] GetViewGroups(string token)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                EnterWebMethod(mi);
                return ServerCommandServiceViewHandling.GetViewGroups(RequestContext);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The handler's result is converted to the internal proxy form before it is returned.
        /// </summary>
        public ViewGroupInternal GetViewGroupData(string token, Guid viewGroupId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("viewGroupId", viewGroupId);
                EnterWebMethod(mi);
                return ConvertInternalProxyClasses.ConvertToViewGroupInternal(ServerCommandServiceViewHandling.GetViewGroupData(RequestContext, viewGroupId));
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The incoming data is converted from the internal proxy form before it is stored. The
        /// handler's result value is returned unchanged.
        /// </summary>
        public SetViewGroupDataResultType SetViewGroupData(string token, Guid viewGroupId, ViewGroupInternalData viewGroupInternalData)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("viewGroupId", viewGroupId);
                mi.AddParameter("viewGroupInternalData", viewGroupInternalData);
                EnterWebMethod(mi);


                var data = ConvertInternalProxyClasses.ConvertToViewGroupData(viewGroupInternalData);
                return ServerCommandServiceViewHandling.SetViewGroupData(RequestContext, viewGroupId, data);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The fallback here uses GetCustomSettingDataGlobalLegacy. GetCustomSettingDataGlobal2
        /// follows the same lookup order but falls back to GetCustomSettingDataGlobal instead.
        /// </summary>
        public CustomSettingInternal GetCustomSettingDataGlobal(string token, Guid customSettingId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("customSettingId", customSettingId);
                EnterWebMethod(mi);
                // A migrated DRARIVEL item wins. The legacy global store is consulted only when the
                // migrated lookup returns null.
                var item = DRARIVELMigrationHandling.GetDRARIVELItems(RequestContext, customSettingId);
                if (item is null)
                {
                    item = CustomSettingHandling.GetCustomSettingDataGlobalLegacy(RequestContext, customSettingId);
                }

                return item;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// User-scoped settings skip the DRARIVEL lookup entirely and read only the legacy per-user
        /// store.
        /// </summary>
        public CustomSettingInternal GetCustomSettingDataUser(string token, Guid customSettingId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("customSettingId", customSettingId);
                EnterWebMethod(mi);
                return CustomSettingHandling.GetCustomSettingDataUserLegacy(RequestContext, customSettingId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The write path mirrors the read. The DRARIVEL handler is tried first, and when it
        /// returns true its out result is returned and the legacy store is not touched.
        /// </summary>
        public SetCustomSettingResultType SetCustomSettingDataGlobal(string token, Guid customSettingId, CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("customSettingId", customSettingId);
                mi.AddParameter("customSettingInternalData", customSettingInternalData);
                mi.AddParameter("forceOverride", forceOverride);
                EnterWebMethod(mi);

                SetCustomSettingResultType result;
                // forceOverride is not passed to SetDRARIVELItems; it takes effect only when the
                // write falls through to the legacy global store.
                if (DRARIVELMigrationHandling.SetDRARIVELItems(RequestContext, customSettingId, customSettingInternalData, out result))
                {
                    return result;
                }
                else
                {
                    // Reached only when SetDRARIVELItems returned false; the out value it set is
                    // ignored on this path.
                    return CustomSettingHandling.SetCustomSettingDataGlobalLegacy(RequestContext, customSettingId,
                        customSettingInternalData, forceOverride);
                }
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Per-user writes go straight to the legacy store with forceOverride; no DRARIVEL step
        /// applies.
        /// </summary>
        public SetCustomSettingResultType SetCustomSettingDataUser(string token, Guid customSettingId, CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("customSettingId", customSettingId);
                mi.AddParameter("customSettingInternalData", customSettingInternalData);
                mi.AddParameter("forceOverride", forceOverride);
                EnterWebMethod(mi);

                return CustomSettingHandling.SetCustomSettingDataUserLegacy(RequestContext, customSettingId, customSettingInternalData, forceOverride);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Same lookup order as GetCustomSettingDataGlobal; only the fallback store differs.
        /// </summary>
        public CustomSettingInternal GetCustomSettingDataGlobal2(string token, Guid customSettingId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("customSettingId", customSettingId);
                EnterWebMethod(mi);

                // A non-null DRARIVEL item is returned as is, and null selects the current global
                // store.
                var item = DRARIVELMigrationHandling.GetDRARIVELItems(RequestContext, customSettingId);
                if (item is null)
                {
                    item = CustomSettingHandling.GetCustomSettingDataGlobal(RequestContext, customSettingId);
                }

                return item;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Reads the per-user setting from the current store, with no DRARIVEL step.
        /// </summary>
        public CustomSettingInternal GetCustomSettingDataUser2(string token, Guid customSettingId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("customSettingId", customSettingId);
                EnterWebMethod(mi);
                return CustomSettingHandling.GetCustomSettingDataUser(RequestContext, customSettingId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Same two-step write as SetCustomSettingDataGlobal, but it falls through to the current
        /// global store when the DRARIVEL handler returns false.
        /// </summary>
        public SetCustomSettingResultType SetCustomSettingDataGlobal2(string token, Guid customSettingId, CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("customSettingId", customSettingId);
                mi.AddParameter("customSettingInternalData", customSettingInternalData);
                mi.AddParameter("forceOverride", forceOverride);
                EnterWebMethod(mi);

                SetCustomSettingResultType result;
                if (DRARIVELMigrationHandling.SetDRARIVELItems(RequestContext, customSettingId, customSettingInternalData, out result))
                {
                    return result;
                }
                else
                {
                    return CustomSettingHandling.SetCustomSettingDataGlobal(RequestContext, customSettingId,
                        customSettingInternalData, forceOverride);
                }
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Writes the per-user setting to the current store, passing forceOverride through.
        /// </summary>
        public SetCustomSettingResultType SetCustomSettingDataUser2(string token, Guid customSettingId, CustomSettingInternalData customSettingInternalData, bool forceOverride)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("customSettingId", customSettingId);
                mi.AddParameter("customSettingInternalData", customSettingInternalData);
                mi.AddParameter("forceOverride", forceOverride);
                EnterWebMethod(mi);

                return CustomSettingHandling.SetCustomSettingDataUser(RequestContext, customSettingId, customSettingInternalData, forceOverride);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// A plain event trigger, forwarded as a metadata trigger with null metadata.
        /// </summary>
        public void EventTrigger(string token, Guid eventId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("eventId", eventId);
                EnterWebMethod(mi);
                // The nested call makes its own CheckConnect, EnterWebMethod and LeaveWebMethod
                // calls, so this request enters the web method bookkeeping twice, one level inside
                // the other.
                EventTriggerWithMetadata(token, eventId, null);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Triggers a user-defined event, optionally with metadata. The security check runs first
        /// under fault mapping; if it throws, the exception becomes a fault and nothing is
        /// forwarded. If it returns false, the method returns normally without forwarding. Only
        /// when it returns true is the trigger sent through the retrying server client.
        /// </summary>
        public void EventTriggerWithMetadata(string token, Guid eventId, VideoOS.WebService.Common.ServerCommandService.KeyValue[] metadata)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("eventId", eventId);
                mi.AddArrayParameter<VideoOS.WebService.Common.ServerCommandService.KeyValue>("metadata", metadata);
                EnterWebMethod(mi);
                var userDefinedEventExists = false;//always initialize!
                // Metadata is rewritten in place before the check, so the array forwarded later
                // already carries the corrected TargetDevices values.
                FixLegacyTargetDevicesError(metadata);
                // The lambda sets the captured flag. The helper's own return value is discarded,
                // and the flag is read afterwards.
                CallWithExceptionHandling(
                    () =>
                    {
                        userDefinedEventExists = CommandApiHandling.CheckSecurityEventTriggerWithMetadata(RequestContext, eventId);
                        return userDefinedEventExists;
                    },
                    () =>
                    {
                        // Metadata is rendered as comma-separated (key;value) pairs. For example,
                        // items A=1 and B=2 appear as (A;1),(B;2), and null metadata gives an
                        // empty list.
                        GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: EventTriggerWithMetadata('{0}','{1}','[{2}]')", token, eventId,
                            (metadata != null ? string.Join(",", metadata.Select(e => "(" + e.Key + ";" + e.Value + ")")) : ""));
                    });

                if (!userDefinedEventExists)
                {
                    return;
                }

                // The same token and metadata array go to the server client. GetCallContextInfo is
                // evaluated each time the lambda runs, so every attempt gets a freshly built
                // context object.
                CallWithRetryExceptionHandling(
                    s => s.EventTriggerWithMetadata(token, eventId, metadata, GetCallContextInfo()),
                    () =>
                    {
                        GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: EventTriggerWithMetadata('{0}','{1}','[{2}]')", token, eventId,
                            (metadata != null ? string.Join(",", metadata.Select(e => "(" + e.Key + ";" + e.Value + ")")) : ""));
                    });

            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Rewrites TargetDevices values in place by replacing the text devicesIds with deviceIds.
        /// KeyValue is changed through the foreach variable, which compiles only because it is a
        /// reference type, so the changes are visible in the caller's array.
        /// </summary>
        private static void FixLegacyTargetDevicesError(VideoOS.WebService.Common.ServerCommandService.KeyValue[] metadata)
        {
            // Null metadata is allowed and leaves nothing to do.
            if (metadata != null)
            {
                // Key matching is ordinal and case sensitive, so a key spelled targetDevices is
                // left alone. Every matching item is processed, not just the first.
                foreach (var metadataItem in metadata.Where(m => string.Equals(m.Key, "TargetDevices", StringComparison.Ordinal)))
                {
                    if (!string.IsNullOrWhiteSpace(metadataItem.Value))
                    {
                        // Replace changes every occurrence. A value containing devicesIds twice
                        // comes out with deviceIds twice, and values without that text stay
                        // unchanged.
                        metadataItem.Value = metadataItem.Value.Replace("devicesIds", "deviceIds");
                    }
                }
            }
        }

        public AlertOccurrence[] AlertsGetAroundWithSpan(string token, Guid[] alertIds, DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddArrayParameter<Guid>("alertIds", alertIds);
                mi.AddParameter("centerTime", centerTime);
                mi.AddParameter("maxTimeBefore", maxTimeBefore);
                mi.AddParameter("maxCountBefore", maxCountBefore);
                mi.AddParameter("maxTimeAfter", maxTimeAfter);
                mi.AddParameter("maxCountAfter", maxCountAfter);
                EnterWebMethod(mi);

                AlertOccurrence[] reply = new AlertOccurrence[0];
                return reply;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Passes the monitor and device ids to the server client's MatrixMonitorActivateCamera
        /// with retry. The token appears in the failure trace but is not sent to the client.
        /// </summary>
        public void MatrixMonitorActivateCamera(string token, Guid matrixMonitorId, Guid deviceId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("matrixMonitorId", matrixMonitorId);
                mi.AddParameter("deviceId", deviceId);
                EnterWebMethod(mi);

                CallWithRetryExceptionHandling(
                    s => s.MatrixMonitorActivateCamera(matrixMonitorId, deviceId, GetCallContextInfo()),
                    () =>
                    {
                        GeminiTrace.Error(TraceType.Configuration, "Recording Server communication failed: MatrixMonitorActivateCamera('{0}','{1}','{2}')", token, matrixMonitorId, deviceId);
                    });

            }
            finally
            {
                LeaveWebMethod();
            }
        }

        #region BookmarkHandling
        /// <summary>
        /// Asks the bookmark handler for a new reference for the device; live is passed through
        /// unchanged.
        /// </summary>
        public BookmarkReference BookmarkGetNewReference(string token, Guid deviceId, bool live)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("deviceId", deviceId);
                mi.AddParameter("live", live);
                EnterWebMethod(mi);
                return ServerCommandServiceBookmarkHandling.BookmarkGetNewReference(RequestContext, deviceId, live);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The three times and the texts go to the handler as received. This method does not check
        /// whether timeBegin, timeTrigged and timeEnd are in order.
        /// </summary>
        public Bookmark BookmarkCreate(string token, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("deviceId", deviceId);
                mi.AddParameter("timeBegin", timeBegin);
                mi.AddParameter("timeTrigged", timeTrigged);
                mi.AddParameter("timeEnd", timeEnd);
                mi.AddParameter("reference", reference);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                EnterWebMethod(mi);

                return ServerCommandServiceBookmarkHandling.BookmarkCreate(RequestContext, deviceId, timeBegin, timeTrigged, timeEnd, reference, header, description);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Updates the bookmark identified by bookmarkId with new times, reference, header and
        /// description.
        /// </summary>
        public Bookmark BookmarkUpdate(string token, Guid bookmarkId, Guid deviceId, DateTime timeBegin, DateTime timeTrigged, DateTime timeEnd, string reference, string header, string description)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("bookmarkId", bookmarkId);
                mi.AddParameter("deviceId", deviceId);
                mi.AddParameter("timeBegin", timeBegin);
                mi.AddParameter("timeTrigged", timeTrigged);
                mi.AddParameter("timeEnd", timeEnd);
                mi.AddParameter("reference", reference);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                EnterWebMethod(mi);

                return ServerCommandServiceBookmarkHandling.BookmarkUpdate(RequestContext, bookmarkId, timeBegin, timeTrigged, timeEnd, reference, header, description);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Deletes a bookmark by id. The method returns nothing, so failures show up only as
        /// exceptions.
        /// </summary>
        public void BookmarkDelete(string token, Guid bookmarkId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("bookmarkId", bookmarkId);
                EnterWebMethod(mi);

                ServerCommandServiceBookmarkHandling.BookmarkDelete(RequestContext, bookmarkId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Fetches a single bookmark by id from the bookmark handler.
        /// </summary>
        public Bookmark BookmarkGet(string token, Guid bookmarkId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("bookmarkId", bookmarkId);
                EnterWebMethod(mi);

                return ServerCommandServiceBookmarkHandling.BookmarkGet(RequestContext, bookmarkId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// A time-based bookmark search that uses the default search scope.
        /// </summary>
        public Bookmark[] BookmarkSearchTime(string token, DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("time", time);
                mi.AddParameter("timeLimit", timeLimit);
                mi.AddParameter("countLimit", countLimit);
                mi.AddArrayParameter<MediaDeviceType>("deviceTypes", deviceTypes);
                mi.AddArrayParameter<Guid>("optDeviceIds", optDeviceIds);
                mi.AddArrayParameter<string>("optUsers", optUsers);
                mi.AddParameter("optSearchStr", optSearchStr);
                EnterWebMethod(mi);

                // The four true values enable searching header, description, reference and user.
                // The two nulls leave the header and description filters unset. The final null
                // means there is no starting bookmark.
                return ServerCommandServiceBookmarkHandling.BookmarkSearch(RequestContext, time, timeLimit, countLimit,deviceTypes,optDeviceIds,optUsers,optSearchStr, true, true, true, true, null, null, null);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Same as BookmarkSearchTime, except the caller chooses which fields are searched and may
        /// supply header and description filters.
        /// </summary>
        public Bookmark[] BookmarkSearchTime2(string token, DateTime time, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("time", time);
                mi.AddParameter("timeLimit", timeLimit);
                mi.AddParameter("countLimit", countLimit);
                mi.AddArrayParameter<MediaDeviceType>("deviceTypes", deviceTypes);
                mi.AddArrayParameter<Guid>("optDeviceIds", optDeviceIds);
                mi.AddArrayParameter<string>("optUsers", optUsers);
                mi.AddParameter("optSearchStr", optSearchStr);
                mi.AddParameter("searchHeader", searchHeader);
                mi.AddParameter("searchDescription", searchDescription);
                mi.AddParameter("searchReference", searchReference);
                mi.AddParameter("searchUser", searchUser);
                mi.AddParameter("headerFilter", headerFilter);
                mi.AddParameter("descriptionFilter", descriptionFilter);
                EnterWebMethod(mi);

                return ServerCommandServiceBookmarkHandling.BookmarkSearch(RequestContext, time, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, null);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Searches relative to an existing bookmark instead of a caller-given time, using the same
        /// default scope as BookmarkSearchTime.
        /// </summary>
        public Bookmark[] BookmarkSearchFromBookmark(string token, Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("fromBookmarkId", fromBookmarkId);
                mi.AddParameter("timeLimit", timeLimit);
                mi.AddParameter("countLimit", countLimit);
                mi.AddArrayParameter<MediaDeviceType>("deviceTypes", deviceTypes);
                mi.AddArrayParameter<Guid>("optDeviceIds", optDeviceIds);
                mi.AddArrayParameter<string>("optUsers", optUsers);
                mi.AddParameter("optSearchStr", optSearchStr);
                EnterWebMethod(mi);

                // The time argument is filled with the current UTC time, and the starting bookmark
                // id is passed in string form in the last position.
                return ServerCommandServiceBookmarkHandling.BookmarkSearch(RequestContext, DateTime.UtcNow, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, true, true, true, true, null, null, fromBookmarkId.ToString());
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Bookmark-relative search with a caller-chosen scope and filters; the time argument is
        /// again the current UTC time.
        /// </summary>
        public Bookmark[] BookmarkSearchFromBookmark2(string token, Guid fromBookmarkId, TimeDuration timeLimit, int countLimit, MediaDeviceType[] deviceTypes, Guid[] optDeviceIds, string[] optUsers, string optSearchStr, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("fromBookmarkId", fromBookmarkId);
                mi.AddParameter("timeLimit", timeLimit);
                mi.AddParameter("countLimit", countLimit);
                mi.AddArrayParameter<MediaDeviceType>("deviceTypes", deviceTypes);
                mi.AddArrayParameter<Guid>("optDeviceIds", optDeviceIds);
                mi.AddArrayParameter<string>("optUsers", optUsers);
                mi.AddParameter("optSearchStr", optSearchStr);
                mi.AddParameter("searchHeader", searchHeader);
                mi.AddParameter("searchDescription", searchDescription);
                mi.AddParameter("searchReference", searchReference);
                mi.AddParameter("searchUser", searchUser);
                mi.AddParameter("headerFilter", headerFilter);
                mi.AddParameter("descriptionFilter", descriptionFilter);
                EnterWebMethod(mi);

                return ServerCommandServiceBookmarkHandling.BookmarkSearch(RequestContext, DateTime.UtcNow, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers, optSearchStr, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, fromBookmarkId.ToString());
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion

        /// <summary>
        /// Records one integration for the given instance. The integration type is fixed to
        /// ExternalIntegration, whatever the caller is.
        /// </summary>
        public void RegisterIntegration(string token, string instanceId, Guid integrationId, string integrationVersion, string integrationName, string manufacturerName)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("instanceId", instanceId);
                mi.AddParameter("integrationId", integrationId);
                mi.AddParameter("integrationVersion", integrationVersion);
                mi.AddParameter("integrationName", integrationName);
                mi.AddParameter("manufacturerName", manufacturerName);
                EnterWebMethod(mi);

                IntegrationRegistration.CreateIntegrationRegistration(RequestContext, instanceId, integrationId, IntegrationType.ExternalIntegration, integrationVersion, integrationName, manufacturerName);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Registers a whole batch of plugin integrations, under the caller-supplied type, in a
        /// single handler call.
        /// </summary>
        public void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("instanceId", instanceId);
                mi.AddParameter("integrationType", integrationType);
                mi.AddArrayParameter<PluginIntegration>("integrationType", pluginIntegrations);
                EnterWebMethod(mi);

                IntegrationRegistration.CreatePluginRegistrations(RequestContext, instanceId, integrationType, pluginIntegrations);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        #region Marked Data Handling

        public VideoOS.WebService.Common.ServerCommandService.MarkedDataReference MarkedDataGetNewReference(string token, Guid[] deviceId, bool live)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddArrayParameter<Guid>("deviceId", deviceId);
                mi.AddParameter("live", live);
                EnterWebMethod(mi);

                return new VideoOS.WebService.Common.ServerCommandService.MarkedDataReference()
                {
                    Reference = "MarkedDataRef",
                    Time = DateTime.UtcNow
                };
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Creates one marked data record covering several devices. The handler takes useRetention
        /// right after timeEnd and before the text fields, which is a different order from this
        /// method's parameters. Any change here must keep each argument in its named position.
        /// </summary>
        public MarkedDataResult MarkedDataCreate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("markedDataId", markedDataId);
                mi.AddArrayParameter<Guid>("deviceIds", deviceIds);
                mi.AddParameter("timeStart", timeStart);
                mi.AddParameter("timeTag", timeTag);
                mi.AddParameter("timeEnd", timeEnd);
                mi.AddParameter("useRetention", useRetention);
                mi.AddParameter("reference", reference);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("markedDataType", markedDataType);
                mi.AddParameter("retentionExpire", retentionExpire);
                mi.AddParameter("retentionOption", retentionOption);
                EnterWebMethod(mi);

                return ServerCommandServiceMarkedDataHandling.MarkedDataCreate(RequestContext, markedDataId, deviceIds, timeStart, timeTag,
                    timeEnd, useRetention, reference, header, description, markedDataType,
                    retentionExpire, retentionOption);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        /// <summary>
        /// Applies the same argument reordering as MarkedDataCreate and passes the result to the
        /// update handler.
        /// </summary>
        public MarkedDataResult MarkedDataUpdate(string token, Guid markedDataId, Guid[] deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("markedDataId", markedDataId);
                mi.AddArrayParameter<Guid>("deviceIds", deviceIds);
                mi.AddParameter("timeStart", timeStart);
                mi.AddParameter("timeTag", timeTag);
                mi.AddParameter("timeEnd", timeEnd);
                mi.AddParameter("useRetention", useRetention);
                mi.AddParameter("reference", reference);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("markedDataType", markedDataType);
                mi.AddParameter("retentionExpire", retentionExpire);
                mi.AddParameter("retentionOption", retentionOption);
                EnterWebMethod(mi);

                return ServerCommandServiceMarkedDataHandling.MarkedDataUpdate(RequestContext, markedDataId, deviceIds, timeStart, timeTag,
                    timeEnd, useRetention, reference, header, description, markedDataType,
                    retentionExpire, retentionOption);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Deletes each id separately and returns one result per input id, in input order.
        /// Duplicate ids are deleted twice and produce two results.
        /// </summary>
        public MarkedDataResult[] MarkedDataDelete(string token, Guid[] markedDataIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddArrayParameter<Guid>("markedDataIds", markedDataIds);
                EnterWebMethod(mi);

                var results = new List<MarkedDataResult>();

                // A null array makes the loop throw before anything is deleted. If one delete
                // throws partway through, the earlier deletions remain done and their results are
                // lost along with the exception.
                foreach (var id in markedDataIds)
                {
                    MarkedDataResult result = ServerCommandServiceMarkedDataHandling.MarkedDataDelete(RequestContext, id);
                    results.Add(result);
                }

                return results.ToArray();
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Fetches one marked data record by id.
        /// </summary>
        public VideoOS.WebService.Common.ServerCommandService.MarkedData MarkedDataGet(string token, Guid markedDataId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("markedDataId", markedDataId);
                EnterWebMethod(mi);

                return ServerCommandServiceMarkedDataHandling.MarkedDataGet(RequestContext, markedDataId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// A paged marked data search with the default text scope.
        /// </summary>
        public VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch(string token, Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddArrayParameter<Guid>("deviceIds", deviceIds);
                mi.AddParameter("searchText", searchText);
                mi.AddArrayParameter<string>("users", users);
                mi.AddParameter("createdFromTime", createdFromTime);
                mi.AddParameter("createdToTime", createdToTime);
                mi.AddParameter("markedDataFromTime", markedDataFromTime);
                mi.AddParameter("markedDataToTime", markedDataToTime);
                mi.AddParameter("tagTimeFromTime", tagTimeFromTime);
                mi.AddParameter("tagTimeToTime", tagTimeToTime);
                mi.AddParameter("retentionExpireFrom", retentionExpireFrom);
                mi.AddParameter("retentionExpireTo", retentionExpireTo);
                mi.AddParameter("pageIndex", pageIndex);
                mi.AddParameter("pageSize", pageSize);
                mi.AddParameter("sortOrder", sortOrder);
                mi.AddParameter("sortAscending", sortAscending);
                EnterWebMethod(mi);

                // The four true values search header, description, reference and user, and the two
                // nulls leave the header and description filters unset. This matches
                // MarkedDataSearch2 called with those defaults.
                return ServerCommandServiceMarkedDataHandling.MarkedDataSearch(RequestContext, deviceIds, searchText, true, true, true, true, null, null, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The full-control variant: every argument goes to the handler in the order it arrives.
        /// </summary>
        public VideoOS.WebService.Common.ServerCommandService.MarkedData[] MarkedDataSearch2(string token, Guid[] deviceIds, string searchText, bool searchHeader, bool searchDescription, bool searchReference, bool searchUser, string headerFilter, string descriptionFilter, string[] users, DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime, DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddArrayParameter<Guid>("deviceIds", deviceIds);
                mi.AddParameter("searchText", searchText);
                mi.AddParameter("searchHeader", searchHeader);
                mi.AddParameter("searchDescription", searchDescription);
                mi.AddParameter("searchReference", searchReference);
                mi.AddParameter("searchUser", searchUser);
                mi.AddParameter("headerFilter", headerFilter);
                mi.AddParameter("descriptionFilter", descriptionFilter);
                mi.AddArrayParameter<string>("users", users);
                mi.AddParameter("createdFromTime", createdFromTime);
                mi.AddParameter("createdToTime", createdToTime);
                mi.AddParameter("markedDataFromTime", markedDataFromTime);
                mi.AddParameter("markedDataToTime", markedDataToTime);
                mi.AddParameter("tagTimeFromTime", tagTimeFromTime);
                mi.AddParameter("tagTimeToTime", tagTimeToTime);
                mi.AddParameter("retentionExpireFrom", retentionExpireFrom);
                mi.AddParameter("retentionExpireTo", retentionExpireTo);
                mi.AddParameter("pageIndex", pageIndex);
                mi.AddParameter("pageSize", pageSize);
                mi.AddParameter("sortOrder", sortOrder);
                mi.AddParameter("sortAscending", sortAscending);
                EnterWebMethod(mi);

                return ServerCommandServiceMarkedDataHandling.MarkedDataSearch(RequestContext, deviceIds, searchText, searchHeader, searchDescription, searchReference, searchUser, headerFilter, descriptionFilter, users, createdFromTime, createdToTime, markedDataFromTime, markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        #endregion

        #region Restricted Media

        /// <summary>
        /// Creates a restricted media entry for the devices and time span. None of the restricted
        /// media operations take a token parameter.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaCreate(Guid id, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("id", id);
                mi.AddArrayParameter<Guid>("deviceIds", deviceIds);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("timeStart", timeStart);
                mi.AddParameter("timeEnd", timeEnd);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaCreate(RequestContext, id, deviceIds, header, description, timeStart, timeEnd);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Adds and removes devices in one update while also setting the header, description and
        /// time span of entry id.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaUpdate(Guid id, Guid[] deviceIdsToAdd, Guid[] deviceIdsToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("deviceIdsToAdd", deviceIdsToAdd);
                mi.AddParameter("deviceIdsToRemove", deviceIdsToRemove);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("timeStart", timeStart);
                mi.AddParameter("timeEnd", timeEnd);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaUpdate(RequestContext, id, deviceIdsToAdd, deviceIdsToRemove, header, description, timeStart, timeEnd);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Deletes the restricted media entry with the given id and returns the handler's result.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("restrictedMediaId", restrictedMediaId);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaDelete(RequestContext, restrictedMediaId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns every restricted media entry the handler reports for the request context.
        /// </summary>
        public VideoOS.WebService.Common.ServerCommandService.RestrictedMedia[] RestrictedMediaQueryAll()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.QueryAll(RequestContext);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Passes the devices and start time to the handler to enter live restricted mode.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] deviceIds, DateTime timeStart)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddArrayParameter<Guid>("deviceIds", deviceIds);
                mi.AddParameter("timeStart", timeStart);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaLiveModeEnter(RequestContext, deviceIds, timeStart);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Takes the same parameters as RestrictedMediaCreate and returns the same result type. The
        /// handler receives id, devices, texts and span to leave live mode.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaLiveModeExit(Guid id, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("id", id);
                mi.AddArrayParameter<Guid>("deviceIds", deviceIds);
                mi.AddParameter("header", header);
                mi.AddParameter("description", description);
                mi.AddParameter("timeStart", timeStart);
                mi.AddParameter("timeEnd", timeEnd);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaLiveModeExit(RequestContext, id, deviceIds, header, description, timeStart, timeEnd);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Passes a new start time for the devices' live restriction to the handler.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] deviceIds, DateTime timeStart)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("deviceIds", deviceIds);
                mi.AddParameter("timeStart", timeStart);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaLiveUpdate(RequestContext, deviceIds, timeStart);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Removes the live restriction for the given devices through the handler.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] deviceIds)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("deviceIds", deviceIds);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.RestrictedMediaLiveDelete(RequestContext, deviceIds);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns every live restriction the handler reports for the request context.
        /// </summary>
        public RestrictedMediaLive[] RestrictedMediaLiveQueryAll()
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                EnterWebMethod(mi);

                return ServerCommandServiceRestrictedMediaHandling.QueryAllLive(RequestContext);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        #endregion
        /// <summary>
        /// The three client profile operations map to three handler methods: this one to
        /// GetClientProfileLegacy, GetClientProfile2 to GetClientProfileLegacy20R3, and
        /// GetClientProfile3 to GetClientProfile. withSettings is passed through in each case.
        /// </summary>
        public VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile(string token, bool withSettings)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("withSettings", withSettings);
                EnterWebMethod(mi);

                return ClientProfileHandling.GetClientProfileLegacy(RequestContext, withSettings);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Uses the GetClientProfileLegacy20R3 handler.
        /// </summary>
        public VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile2(string token, bool withSettings)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("withSettings", withSettings);
                EnterWebMethod(mi);

                return ClientProfileHandling.GetClientProfileLegacy20R3(RequestContext, withSettings);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Uses the current GetClientProfile handler.
        /// </summary>
        public VideoOS.WebService.Common.ServerCommandService.ClientProfile GetClientProfile3(string token, bool withSettings)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("withSettings", withSettings);
                EnterWebMethod(mi);

                return ClientProfileHandling.GetClientProfile(RequestContext, withSettings);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #region PTZ preset handling

        /// <summary>
        /// Lists the PTZ presets of one device.
        /// </summary>
        public PresetInfo[] GetPresets(string token, Guid deviceId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("deviceId", deviceId);
                EnterWebMethod(mi);
                return PtzHandling.GetPresets(RequestContext, deviceId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Both the preset id and its device id go to the handler.
        /// </summary>
        public void DeletePreset(string token, Guid id, Guid deviceId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("id", id);
                mi.AddParameter("deviceId", deviceId);
                EnterWebMethod(mi);
                PtzHandling.DeletePresets(RequestContext, id, deviceId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Renames preset id on the device to newName as received.
        /// </summary>
        public void UpdatePresetName(string token, Guid id, Guid deviceId, string newName)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("id", id);
                mi.AddParameter("deviceId", deviceId);
                mi.AddParameter("newName", newName);
                EnterWebMethod(mi);
                PtzHandling.UpdatePresetName(RequestContext, id, deviceId, newName);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Only the two ids are passed; no position value arrives with this request.
        /// </summary>
        public void UpdatePresetPosition(string token, Guid id, Guid deviceId)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("id", id);
                mi.AddParameter("deviceId", deviceId);
                EnterWebMethod(mi);
                PtzHandling.UpdatePresetPosition(RequestContext, id, deviceId);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// Returns the id the handler assigns to the new preset.
        /// </summary>
        public Guid CreatePreset(string token, Guid deviceId, string name)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("deviceId", deviceId);
                mi.AddParameter("name", name);
                EnterWebMethod(mi);
                return PtzHandling.CreatePreset(RequestContext, deviceId, name);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// ids gives the desired order of the device's presets and is passed through as received.
        /// </summary>
        public void OrderPresets(string token, Guid deviceId, Guid[] ids)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation(MethodBase.GetCurrentMethod().Name);
                mi.AddParameter("token", token);
                mi.AddParameter("deviceId", deviceId);
                mi.AddArrayParameter<Guid>("ids", ids);
                EnterWebMethod(mi);
                PtzHandling.UpdatePresetOrder(RequestContext, deviceId, ids);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
        #endregion

        /// <summary>
        /// Runs a local call and turns any exception into a SOAP fault. UnauthorizedAccessException
        /// maps to NoUserOrAuthenticationFailed as a number. TimeBasedUnauthorizedAccessException
        /// maps to OutsideTimeProfile. Any other exception uses its full type name as the code. A
        /// FaultException is rethrown unchanged. The method is static, so it cannot reach
        /// RequestContext.
        /// </summary>
        private static TResult CallWithExceptionHandling<TResult>(Func<TResult> call, Action exceptionTraceCall)
        {
            try
            {
                return call();
            }
            catch (Exception ex)
            {
                // The optional trace callback runs before the generic exception trace, so the
                // operation-specific message comes first; null skips it.
                if (exceptionTraceCall != null)
                {
                    exceptionTraceCall();
                }
                // Every caught exception is traced and passed to the application's
                // InitiateShutdownIfNecessary, even when it is a fault that is then rethrown.
                GeminiTrace.TraceException(ex);
                ((GeminiHttpApplication)HttpContext.Current.ApplicationInstance).InitiateShutdownIfNecessary(ex);
                ExceptionDetail exceptionDetail;
                FaultCode faultCode;
                // The checks run in order, so the first matching branch decides the fault code.
                if (ex is UnauthorizedAccessException)
                {
                    exceptionDetail = new ExceptionDetail(new ServerServiceException(ex.Message, ex));
                    // The enum value is written as an invariant-culture decimal string; e.g. a
                    // value of 5 gives the fault code "5".
                    faultCode = new FaultCode(((int)GeminiApplicationError.NoUserOrAuthenticationFailed).ToString(CultureInfo.InvariantCulture));
                }
                else if (ex is FaultException)
                {
                    // An existing fault already carries its own detail and code, so it is rethrown
                    // with its original stack rather than wrapped again.
                    throw;
                }
                else if (ex is TimeBasedUnauthorizedAccessException)
                {
                    exceptionDetail = new ExceptionDetail(new ServerServiceException(ex.Message, ex));
                    faultCode = new FaultCode(((int)GeminiApplicationError.OutsideTimeProfile).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // Any other exception becomes the detail itself, and its full type name, such
                    // as System.InvalidOperationException, becomes the code.
                    exceptionDetail = new ExceptionDetail(ex);
                    faultCode = new FaultCode(ex.GetType().ToString());
                }
                // The fault reason repeats the detail's message.
                throw new FaultException<ExceptionDetail>(exceptionDetail, exceptionDetail.Message, faultCode);
            }
        }

        /// <summary>
        /// Borrows a server client from the request's ServerClientService, lets it run the call
        /// with its retry logic and trace callback, and returns the result. ReleaseClient runs in
        /// finally, so the client is handed back even when the call fails. If GetClient itself
        /// throws, mgr is still null when ReleaseClient runs.
        /// </summary>
        private TResult CallWithRetryExceptionHandling<TResult>(
            Func<ServerWebServiceClient, TResult> call,
            Action exceptionTraceCall)
        {
            ServerWebServiceManager mgr = null;
            try
            {
                // The service is looked up from the request context each time, both here and again
                // when releasing.
                mgr = RequestContext.GetService<ServerClientService>().GetClient();
                return mgr.CallWithRetry(call, exceptionTraceCall);
            }
            finally
            {
                RequestContext.GetService<ServerClientService>().ReleaseClient(mgr);
            }
        }

        /// <summary>
        /// The same borrow, call and release sequence, for calls that return nothing.
        /// </summary>
        private void CallWithRetryExceptionHandling(
            Action<ServerWebServiceClient> call,
            Action exceptionTraceCall)
        {
            ServerWebServiceManager mgr = null;
            try
            {
                mgr = RequestContext.GetService<ServerClientService>().GetClient();
                mgr.CallWithRetry(call, exceptionTraceCall);
            }
            finally
            {
                RequestContext.GetService<ServerClientService>().ReleaseClient(mgr);
            }
        }

        /// <summary>
        /// Builds a new context object on every call from the authenticated SID, the domain account
        /// name and the remote address; nothing is cached.
        /// </summary>
        private BasicCallContextInfo GetCallContextInfo()
        {
            return new BasicCallContextInfo(
                RequestContext.AuthenticatedUserSid,
                RequestContext.UserDomainAccountName,
                RequestContext.RemoteIPAddress);
        }

        /// <summary>
        /// Reads the optional AuthorizationId SOAP header of the current WCF message. It relies on
        /// OperationContext.Current, so it works only while a service operation is executing.
        /// </summary>
        private static string GetAuthorizationIdFromHeader()
        {
            var messageHeaders = OperationContext.Current.IncomingMessageHeaders;
            // The header is matched by both name and namespace, and FindHeader returns -1 when
            // nothing matches.
            var index = messageHeaders.FindHeader(
                "AuthorizationId",
                "http://videoos.example/2/MeltaLioCSServerCommand");
            // A missing header yields an empty string, which is the id the dual authorization
            // callers then pass on.
            if (index != -1)
            {
                return messageHeaders.GetHeader<string>(index);
            }

            return string.Empty;
        }
    }
#pragma warning restore 618
}
