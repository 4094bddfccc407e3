/*
 * Each call opens a web-method scope with EnterWebMethod inside a try and closes it with
 * LeaveWebMethod in the finally; most call CheckConnect first, outside the try. Dual authorization
 * steps run only when FeatureCacheManager reports the DualAuthorization feature licensed for the
 * request context, and the authorization id then comes from the request header through
 * GetAuthorizationIdFromHeader. Login and Authorize pass any exception to
 * WcfWebServiceManagerExceptionHandler before rethrowing it. The caller's address from
 * GetCallContextInfo feeds both the login and the NAT check for recorder information.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.Server.GetConfiguration;
using VideoOS.Utilities.Network;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The proxy's session and client calls, as the server command service has them: login (with dual
    /// authorization where licensed), logout, authorization, the server's version, the caller's host
    /// address, configuration changes, a recorder's information and plug-in integrations.
    /// </summary>
    internal partial class ServerProxyService
    {
        public SecurityToken Login(string currentToken)
        {
            try
            {
                MethodInformation mi = new MethodInformation("Login");
                mi.AddParameter("currentToken", currentToken);
                EnterWebMethod(mi);

                // extendTime stays false unless the dual-authorization check returns true, so
                // without the license the cookie time is never extended.
                bool extendTime = false;
                IDualAuthorizationHandling dualAuthorityHandler = new DualAuthorizationHandling();
                var authorizationId = string.Empty;
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(RequestContext, "DualAuthorization"))
                {
                    // The authorization id is read only when the feature is licensed and is kept
                    // for ExtendCookieTime after login; otherwise it stays empty and is not used.
                    authorizationId = GetAuthorizationIdFromHeader();
                    extendTime = dualAuthorityHandler.CheckDualAuthorization(RequestContext, authorizationId, AuthorizationActionType.LogOn);
                }

                var isReauthenticate = false;
                // isReauthenticate is true only when a non-empty currentToken validates as
                // TokenStatus.Ok; a null, empty or failing token passes false. The using block
                // disposes the validator before the login starts.
                if (!string.IsNullOrEmpty(currentToken))
                {
                    using (var tokenValidator = new TokenValidator(RequestContext))
                    {
                        isReauthenticate = tokenValidator.CheckToken(currentToken) == TokenStatus.Ok;
                    }
                }

                // The login receives the caller's address from the call context together with the
                // reauthentication flag.
                SecurityToken securityToken = ServerSecurityToken.Login(RequestContext, GetCallContextInfo().LocationIPAddress, isReauthenticate);
                if (extendTime)
                {
                    // The dual-authorization cookie gets the new token's Expires as its time, e.g.
                    // a token expiring in 60 minutes gives the cookie that same expiry; this step
                    // runs only after Login has returned a token.
                    dualAuthorityHandler.ExtendCookieTime(RequestContext, authorizationId, securityToken.Expires);
                }
                return securityToken;
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                // throw; rethrows the original exception with its stack trace after the handler
                // has seen it, so the caller still gets the failure.
                throw;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public void Logout(string currentToken)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("Logout");
                mi.AddParameter("currentToken", currentToken);
                EnterWebMethod(mi);

                // Without the DualAuthorization license, Logout only opens and closes the
                // web-method scope; with it, the LogOn cookie for the header's authorization id is
                // deleted.
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(RequestContext, "DualAuthorization"))
                {
                    IDualAuthorizationHandling dualAuthorityHandler = new DualAuthorizationHandling();
                    dualAuthorityHandler.DeleteCookie(RequestContext, GetAuthorizationIdFromHeader(), AuthorizationActionType.LogOn);
                }
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public string Authorize(string userDomainName, AuthorizationActionType type)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("Authorize");
                mi.AddParameter("userDomainName", userDomainName);
                mi.AddParameter("type", type);
                EnterWebMethod(mi);

                // Unlicensed callers get an empty string rather than an error; for licensed ones,
                // userDomainName is resolved to a SID first, and both the SID and the name go to
                // the handler.
                if (GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(RequestContext, "DualAuthorization"))
                {
                    var sid = IdentityAccessor.GetSidFromAccountName(RequestContext, userDomainName);
                    return new DualAuthorizationHandling().Authorize(RequestContext, sid, userDomainName, type);
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                new WcfWebServiceManagerExceptionHandler().HandleException(e, null);
                throw;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public string GetServerVersion()
        {
            try
            {
                EnterWebMethod(new MethodInformation("GetServerVersion"));
                // The version is read from the executing assembly, the one that holds this class,
                // not from anything the caller sends.
                return VideoOS.Common.Integration.ServerAPI.ServerVersion.GetServerVersion(System.Reflection.Assembly.GetExecutingAssembly());
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The caller's address: the host address that the client sends in its header, else the
        /// address that the request comes from.
        /// </summary>
        public string GetUserHostAddress()
        {
            CheckConnect();
            try
            {
                EnterWebMethod(new MethodInformation("GetUserHostAddress"));
                return GetCallContextInfo().LocationIPAddress;
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public Change[] QueryChanges(DateTime changesFrom)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("QueryChanges");
                mi.AddParameter("changesFrom", changesFrom);
                EnterWebMethod(mi);
                // Returns the configuration changes since changesFrom as
                // ClientConfigurationProvider reports them, with no filtering here.
                return ClientConfigurationProvider.QueryChanges(RequestContext, changesFrom);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        /// <summary>
        /// The recorder's addresses as seen from the server address that the caller used (a request
        /// through NAT gets the public addresses).
        /// </summary>
        public RecorderInfo QueryRecorderInfo(Guid recorderId, string serverHostAddress)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("QueryRecorderInfo");
                mi.AddParameter("recorderId", recorderId);
                mi.AddParameter("serverHostAddress", serverHostAddress);
                EnterWebMethod(mi);
                // The IsNatRequest result, from comparing the caller's address with the server
                // address it used, is passed on as localRequest.
                var localRequest = IPHelper.IsNatRequest(GetCallContextInfo().LocationIPAddress, serverHostAddress);
                return ClientConfigurationProvider.GetRecorderInfoOnly(RequestContext, recorderId, localRequest);
            }
            finally
            {
                LeaveWebMethod();
            }
        }

        public void RegisterPluginIntegrations(string token, string instanceId, IntegrationType integrationType, PluginIntegration[] pluginIntegrations)
        {
            CheckConnect();
            try
            {
                MethodInformation mi = new MethodInformation("RegisterPluginIntegrations");
                mi.AddParameter("instanceId", instanceId);
                mi.AddParameter("integrationType", integrationType);
                mi.AddArrayParameter("pluginIntegrations", pluginIntegrations);
                EnterWebMethod(mi);
                // The registrations for the given instance and integration type are created from
                // the whole array in a single call.
                IntegrationRegistration.CreatePluginRegistrations(RequestContext, instanceId, integrationType, pluginIntegrations);
            }
            finally
            {
                LeaveWebMethod();
            }
        }
    }
}
