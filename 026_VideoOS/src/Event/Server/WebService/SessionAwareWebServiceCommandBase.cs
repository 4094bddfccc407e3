using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using VideoOS.Event.Server.Session;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.Event.Server.WebService
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// A version of <see cref="WebServiceCommandBase"/> that allows the command class to create audit logs that are session-aware.
    /// </summary>
    public abstract class SessionAwareWebServiceCommandBase : WebServiceCommandBase
    {
        private const string ClientSessionIdHeaderName = "client-session-id";
        private const string ClientSessionIdHeaderNamespace = "csid";

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionAwareWebServiceCommandBase"/> class.
        /// </summary>
        /// <param name="sessionCacheManager">The session cache manager.</param>
        protected SessionAwareWebServiceCommandBase(ISessionCacheManager sessionCacheManager)
        {
            SessionCacheManager = sessionCacheManager;
        }

        /// <summary>
        /// Gets the session cache manager.
        /// </summary>
        protected ISessionCacheManager SessionCacheManager { get; private set; }

        /// <summary>
        /// Gets the list of users related to the current session and the given VMS user ID, for use in audit logs.
        /// </summary>
        /// <param name="vmsUserId">The VMS user ID.</param>
        /// <returns>The VMS user ID followed by the user IDs cached for the current session.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "vms")]
        protected UserId[] GetResultingUserIds(UserId vmsUserId)
        {
            // The VMS user always comes first. When there is no session header, Guid.Empty is what
            // gets passed to the session cache.
            List<UserId> users = new List<UserId>();

            users.Add(vmsUserId);
            Guid sessionId = ExtractSessionId();
            IEnumerable<UserId> cachedUserIds = SessionCacheManager.GetTransformedUserIds(sessionId).Select(ToUserId);
            users.AddRange(cachedUserIds);

            return users.ToArray();
        }

        /// <summary>
        /// The session cache holds the users as IUser (a transformer may put in an access control system's
        /// user); the commands here take them as UserId, whose types have the same values.
        /// </summary>
        protected static UserId ToUserId(VideoOS.Common.UserAuthentication.IUser user)
        {
            return user as UserId ?? new UserId(user.Name, user.Sid, user.Location, user.Deleted, user.Description, user.DisplayName,
                user.DistinguishedName, user.MemberOf, user.Members, (UserIdType)user.Type, user.Guid)
            {
                LocalSid = user.LocalSid,
                UserName = user.Username,
                Password = user.Password,
                SystemId = user.SystemId
            };
        }

        /// <summary>
        /// Extracts the session ID out of SOAP messages sent by the CA client.
        /// It is expected that the CA client sends its current session ID as a custom SOAP header
        /// with the name "client-session-id" and namespace "csid".
        /// Expected format of the SOAP header value is that of a 128 bit Guid.
        /// </summary>
        /// <returns>
        /// The session ID associated with the current operation context. 
        /// If for any reason the session ID could not be determined an empty Guid is returned instead.
        /// </returns>
        protected Guid ExtractSessionId()
        {
            Guid sessionId = Guid.Empty;
            // A missing header is not logged and gives Guid.Empty. FindHeader returns -1 when the
            // header is absent.
            if (OperationContext.Current != null && OperationContext.Current.IncomingMessageHeaders != null && OperationContext.Current.IncomingMessageHeaders.FindHeader(ClientSessionIdHeaderName, ClientSessionIdHeaderNamespace) > -1)
            {
                string sessionIdHeader = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(ClientSessionIdHeaderName, ClientSessionIdHeaderNamespace);
                if (!string.IsNullOrEmpty(sessionIdHeader))
                {
                    try
                    {
                        // A malformed value is logged and gives Guid.Empty, and the exception is
                        // not rethrown.
                        sessionId = new Guid(sessionIdHeader);
                    }
                    catch (FormatException)
                    {
                        Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Session ID header string was not in correct Guid format: {0}", sessionIdHeader));
                    }
                    catch (OverflowException)
                    {
                        Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Session ID header string caused overflow when parsed as Guid: {0}", sessionIdHeader));
                    }
                }
                else
                {
                    Log.Error(this, "Session ID header string was null or empty");
                }
            }

            return sessionId;
        }
    }
}
