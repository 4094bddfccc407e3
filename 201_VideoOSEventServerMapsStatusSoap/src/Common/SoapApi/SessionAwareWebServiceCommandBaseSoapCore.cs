using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.EventServer.Common.SoapApi
{
    /// <summary>
    /// Base class of the SOAP command classes whose audit logs and checks are session-aware: the
    /// caller's session id comes in the "client-session-id" SOAP header (namespace "csid"), and the
    /// users cached for that session follow the calling user. Under SoapCore the header is read by
    /// <see cref="SoapCore.SoapAcSessionIdHeaderInspector2"/> into the request's items; under a WCF
    /// service host it is read from the operation context.
    /// </summary>
    public abstract class SessionAwareWebServiceCommandBaseSoapCore
    {
        internal const string ClientSessionIdHeaderName = "client-session-id";
        internal const string ClientSessionIdHeaderNamespace = "csid";

        private readonly ILogger _logger;
        private readonly IHttpContextAccessor _httpContextAccessor;

        protected SessionAwareWebServiceCommandBaseSoapCore(ISessionCacheManager sessionCacheManager, ILogger logger, IHttpContextAccessor httpContextAccessor)
        {
            SessionCacheManager = sessionCacheManager;
            _logger = logger;
            _httpContextAccessor = httpContextAccessor;
        }

        /// <summary>
        /// Gets the session cache manager.
        /// </summary>
        protected ISessionCacheManager SessionCacheManager { get; private set; }

        /// <summary>
        /// The calling user followed by the users cached for the current session.
        /// </summary>
        protected IUser[] GetResultingUserIds(IUser vmsUserId)
        {
            List<IUser> users = new List<IUser> { vmsUserId };
            users.AddRange(SessionCacheManager.GetTransformedUserIds(ExtractSessionId()));
            return users.ToArray();
        }

        /// <summary>
        /// The IP address of the caller of the current SOAP call, or null when none is known.
        /// </summary>
        protected virtual string GetIPAddress()
        {
            var remoteAddress = _httpContextAccessor?.HttpContext?.Connection?.RemoteIpAddress;
            if (remoteAddress != null)
                return remoteAddress.ToString();
            MessageProperties messageProperties = OperationContext.Current?.IncomingMessageProperties;
            if (messageProperties != null && messageProperties.ContainsKey(RemoteEndpointMessageProperty.Name))
                return (messageProperties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty)?.Address;
            return null;
        }

        /// <summary>
        /// The session id that the client sent with the current call; Guid.Empty when it sent none
        /// or one that is no Guid (the latter is logged).
        /// </summary>
        protected Guid ExtractSessionId()
        {
            string sessionIdHeader = null;
            var items = _httpContextAccessor?.HttpContext?.Items;
            if (items != null && items.TryGetValue(ClientSessionIdHeaderName, out object value))
            {
                sessionIdHeader = value as string;
            }
            else if (OperationContext.Current?.IncomingMessageHeaders != null && OperationContext.Current.IncomingMessageHeaders.FindHeader(ClientSessionIdHeaderName, ClientSessionIdHeaderNamespace) > -1)
            {
                sessionIdHeader = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(ClientSessionIdHeaderName, ClientSessionIdHeaderNamespace);
            }
            else
            {
                return Guid.Empty;
            }

            if (string.IsNullOrEmpty(sessionIdHeader))
            {
                _logger?.LogError("Session ID header string was null or empty");
                return Guid.Empty;
            }
            if (!Guid.TryParse(sessionIdHeader, out Guid sessionId))
            {
                _logger?.LogError(string.Format(CultureInfo.InvariantCulture, "Session ID header string was not in correct Guid format: {0}", sessionIdHeader));
                return Guid.Empty;
            }
            return sessionId;
        }
    }
}
