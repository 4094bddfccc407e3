/*
 * Small adapters that connect the event server to shared platform interfaces. They cover
 * read-permission checks on events, forwarding web-service and component log calls to the static
 * Log, expanding an alarm history record into per-field alarm updates, and blocking token
 * retrieval. They also cover user identity lookup, two-way mapping between user-type GUIDs and the
 * UserType enum, describing the current Windows process account, and opening a connected VMO
 * client against the default configured host. Each adapter either wraps an injected collaborator
 * or calls static services, and none shares state with another.
 */
using VideoOS.EventServer.Common.Domain;
namespace VideoOS.EventServer.Utils
{
    /// <summary>
    /// Adapts the security PermissionManager to the shape the event status subscription API asks
    /// for.
    /// </summary>
    internal class EventPermissionManagerWrapper : VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.IEventPermissionManager
    {
        private VideoOS.Event.Server.Security.PermissionManager _permissionManager;

        public EventPermissionManagerWrapper(VideoOS.Event.Server.Security.PermissionManager permissionManager)
        {
            _permissionManager = permissionManager;
        }

        public bool IsPermitted(VideoOS.Common.UserAuthentication.IUser user, VideoOS.EventServer.Events.Domain.Entity.Event eventToCheck)
        {
            // When the event has no source, the object id falls back to the event type id and the
            // kind falls back to TriggerEvent, so the two fallbacks are always applied together.
            System.Guid objectId = eventToCheck.EventSource?.ObjectId ?? eventToCheck.EventType.Id;
            System.Guid kind = eventToCheck.EventSource?.Kind ?? VideoOS.Platform.Kind.TriggerEvent;
            // The event counts as permitted only when the read check returns the default (zero)
            // value of AuthorizationType; any other returned value denies it.
            return _permissionManager.CheckReadPermission(user, kind, objectId.ToString(), true) == default(VideoOS.EventServer.Common.Domain.AuthorizationType);
        }
    }
}

namespace VideoOS.Event.Server.WebService
{
    internal sealed class EventServerCommunicationServiceHostLog : VideoOS.ServiceHost.Common.ICommunicationServiceHostLog
    {
        public void Debug(string webservice, string format)
        {
            // The cast to object selects the Log.Debug overload that takes an origin, so the web
            // service name is logged as the origin.
            VideoOS.Event.Server.Utils.Loggers.Log.Debug((object)webservice, format);
        }

        public void Info(object eventServerService, string successMessage)
        {
            VideoOS.Event.Server.Utils.Loggers.Log.Info(eventServerService, successMessage);
        }

        public void Error(object eventServerService, string getLogErrorMessage, System.Exception error)
        {
            VideoOS.Event.Server.Utils.Loggers.Log.Error(eventServerService, getLogErrorMessage, error);
        }
    }
}

namespace VideoOS.Event.Server.WebService.Alarm
{
    static internal class AlarmHistoryExtension
    {
        /// <summary>
        /// Adds one update per populated field, each with the record's time and author, in a fixed
        /// order: Comment, StateInt, StateName, PriorityInt, PriorityName, AssignedTo, ReasonCode.
        /// A record with no populated fields yields an empty array.
        /// </summary>
        internal static VideoOS.Event.Server.WebService.Alarm.AlarmUpdate[] ToAlarmUpdates(this VideoOS.EventServer.Alarms.Domain.AlarmHistory alarmHistory)
        {
            var updates = new System.Collections.Generic.List<AlarmUpdate>();
            if (!string.IsNullOrEmpty(alarmHistory.Text))
            {
                updates.Add(new AlarmUpdate("Comment", alarmHistory.Text, alarmHistory.Time, alarmHistory.Author));
            }
            // Values below zero mean no state change. For example, State 2 with Text "ok" and
            // every other field empty or -1 gives two updates: Comment "ok" and StateInt "2".
            if (alarmHistory.State > -1)
            {
                // Invariant culture keeps the number's text the same whatever the server's
                // regional settings are.
                updates.Add(new AlarmUpdate("StateInt", alarmHistory.State.ToString(System.Globalization.CultureInfo.InvariantCulture), alarmHistory.Time, alarmHistory.Author));
            }
            if (!string.IsNullOrEmpty(alarmHistory.StateName))
            {
                updates.Add(new AlarmUpdate("StateName", alarmHistory.StateName, alarmHistory.Time, alarmHistory.Author));
            }
            // Priority follows the same convention as State, where -1 or lower means the field is
            // left out.
            if (alarmHistory.Priority > -1)
            {
                updates.Add(new AlarmUpdate("PriorityInt", alarmHistory.Priority.ToString(System.Globalization.CultureInfo.InvariantCulture), alarmHistory.Time, alarmHistory.Author));
            }
            if (!string.IsNullOrEmpty(alarmHistory.PriorityName))
            {
                updates.Add(new AlarmUpdate("PriorityName", alarmHistory.PriorityName, alarmHistory.Time, alarmHistory.Author));
            }
            if (!string.IsNullOrEmpty(alarmHistory.AssignedTo))
            {
                updates.Add(new AlarmUpdate("AssignedTo", alarmHistory.AssignedTo, alarmHistory.Time, alarmHistory.Author));
            }
            if (!string.IsNullOrEmpty(alarmHistory.ReasonCode))
            {
                updates.Add(new AlarmUpdate("ReasonCode", alarmHistory.ReasonCode, alarmHistory.Time, alarmHistory.Author));
            }
            return updates.ToArray();
        }
    }
}

namespace VideoOS.Event.Server.Utils.VmsTokenProvider
{
    static internal class VmsTokenProviderExtensions
    {
        /// <summary>
        /// Blocks the caller until the provider's initialization and token fetch finish. On any
        /// failure it logs the error and returns null, so callers must handle a null token.
        /// </summary>
        public static System.IdentityModel.Tokens.Jwt.JwtSecurityToken GetToken(this IVmsTokenProvider provider)
        {
            System.IdentityModel.Tokens.Jwt.JwtSecurityToken token = null;
            try
            {
                // The true argument asks the provider to wait for initialization. Reading .Result
                // rethrows a faulted task as an AggregateException, which the catch below also
                // handles.
                token = provider.GetTokenAsync(true).Result;
                VideoOS.Event.Server.Utils.Loggers.Log.Info("VmsTokenProviderExtensions.GetToken", "Token received successfully");
            }
            catch (System.Exception ex)
            {
                VideoOS.Event.Server.Utils.Loggers.Log.Error((object)"VmsTokenProviderExtensions.GetToken", "Exception when getting token: = " + ex.Message);
            }
            return token;
        }
    }
}

namespace VideoOS.Event.Server.Utils.Loggers
{
    /// <summary>
    /// Exposes the static Log through the ILog interface, stamping every entry with the origin
    /// object given at construction.
    /// </summary>
    internal class LoggerWrapper : VideoOS.Diagnostics.Logging.ILog
    {
        private readonly object _origin;

        /// <summary>
        /// Entries are written straight to Log, so this wrapper holds nothing to flush.
        /// </summary>
        public void Flush()
        {
        }

        public bool IsDebugEnabled
        {
            get
            {
                // Callers that check this flag skip debug output, but LogDebug itself does not
                // consult the flag and still forwards.
                return false;
            }
        }

        public bool IsInfoEnabled
        {
            get
            {
                return true;
            }
        }

        public bool IsWarningEnabled
        {
            get
            {
                return true;
            }
        }

        public bool IsErrorEnabled
        {
            get
            {
                return true;
            }
        }

        public LoggerWrapper(object origin)
        {
            _origin = origin;
        }
        public void LogDebug(string entry)
        {
            LogDebug(entry, System.Array.Empty<object>());
        }

        public void LogDebug(string entry, params object[] args)
        {
            // With no arguments the entry is passed through verbatim, so literal braces in a plain
            // message cannot make string.Format throw a FormatException.
            Log.Debug(_origin, args.Length == 0 ? entry : string.Format(entry, args));
        }

        public void LogInfo(string entry)
        {
            LogInfo(entry, System.Array.Empty<object>());
        }

        public void LogInfo(string entry, params object[] args)
        {
            Log.Info(_origin, args.Length == 0 ? entry : string.Format(entry, args));
        }

        public void LogError(string entry)
        {
            LogError(entry, System.Array.Empty<object>());
        }

        public void LogError(string entry, params object[] args)
        {
            Log.Error(_origin, args.Length == 0 ? entry : string.Format(entry, args));
        }

        public void LogWarning(string entry)
        {
            LogWarning(entry, System.Array.Empty<object>());
        }

        public void LogWarning(string entry, params object[] args)
        {
            Log.Warning(_origin, args.Length == 0 ? entry : string.Format(entry, args));
        }
    }
}

namespace VideoOS.Event.Server.UserValidation
{
    /// <summary>
    /// Resolves user names to identities through the VMO security channel of the given config host.
    /// </summary>
    internal sealed class UserIdProvider : IUserIdProvider
    {
        private readonly VideoOS.Event.Server.Security.VMOSecurityCommunication _vmoSecurityCommunication;

        public UserIdProvider(VideoOS.EventServer.Common.Domain.ConfigHost configHost)
        {
            _vmoSecurityCommunication = new VideoOS.Event.Server.Security.VMOSecurityCommunication(configHost);
        }

        public VideoOS.Common.UserAuthentication.IUser Get(string userName)
        {
            VideoOS.Common.UserAuthentication.IUser user = _vmoSecurityCommunication.ReadIdentity(userName);
            // The returned identity's Name is overwritten with the exact name that was requested.
            user.Name = userName;
            return user;
        }
    }
}

namespace VideoOS.Event.Server.UserValidation.Data
{
    static public class UserTypeConstants
    {
        public readonly static System.Guid InvalidIdentityGuid = new System.Guid("736528D6-D3EC-4E93-8BBF-E7B3F707289F");
        public readonly static System.Guid UnknownIdentityGuid = new System.Guid("994E3F49-D527-40B9-989F-FFBC9A37ED93");
        public readonly static System.Guid WindowsUserGuid = new System.Guid("A9F79659-3434-4BD3-B462-B0DDE1A3D637");
        public readonly static System.Guid WindowsGroupGuid = new System.Guid("2E651AEF-FC99-4BBC-B4C6-12230440EDAE");
        public readonly static System.Guid RoleGuid = new System.Guid("3884076C-B993-406D-B5F1-4BD795210FC3");
        public readonly static System.Guid BasicUserGuid = new System.Guid("8729B284-C3EE-40F7-B452-1AB9930867CB");
        public readonly static System.Guid AccessControlUserGuid = new System.Guid("A52FE050-00BA-4B85-9160-BCA711613E28");
        /// <summary>
        /// Returns UnknownIdentityType for UnknownIdentityGuid and for any GUID not listed here.
        /// </summary>
        public static VideoOS.Common.UserAuthentication.UserType ConvertFromConstant(System.Guid userIdType)
        {
            if (userIdType.Equals(InvalidIdentityGuid))
            {
                return VideoOS.Common.UserAuthentication.UserType.InvalidIdentity;
            }
            if (userIdType.Equals(WindowsUserGuid))
            {
                return VideoOS.Common.UserAuthentication.UserType.WindowsUser;
            }
            if (userIdType.Equals(WindowsGroupGuid))
            {
                return VideoOS.Common.UserAuthentication.UserType.WindowsGroup;
            }
            if (userIdType.Equals(RoleGuid))
            {
                return VideoOS.Common.UserAuthentication.UserType.Role;
            }
            if (userIdType.Equals(BasicUserGuid))
            {
                return VideoOS.Common.UserAuthentication.UserType.BasicUser;
            }
            if (userIdType.Equals(AccessControlUserGuid))
            {
                return VideoOS.Common.UserAuthentication.UserType.AccessControlUser;
            }
            return VideoOS.Common.UserAuthentication.UserType.UnknownIdentityType;
        }

        /// <summary>
        /// Round-trips with ConvertFromConstant for each of the six listed types. Any other enum
        /// value, including UnknownIdentityType, maps to UnknownIdentityGuid.
        /// </summary>
        public static System.Guid ConvertToConstant(VideoOS.Common.UserAuthentication.UserType userIdType)
        {
            switch (userIdType)
            {
                case VideoOS.Common.UserAuthentication.UserType.InvalidIdentity:
                    return InvalidIdentityGuid;
                case VideoOS.Common.UserAuthentication.UserType.WindowsUser:
                    return WindowsUserGuid;
                case VideoOS.Common.UserAuthentication.UserType.WindowsGroup:
                    return WindowsGroupGuid;
                case VideoOS.Common.UserAuthentication.UserType.Role:
                    return RoleGuid;
                case VideoOS.Common.UserAuthentication.UserType.BasicUser:
                    return BasicUserGuid;
                case VideoOS.Common.UserAuthentication.UserType.AccessControlUser:
                    return AccessControlUserGuid;
                default:
                    return UnknownIdentityGuid;
            }
        }
    }

    static public class WindowsUserFactory
    {
        /// <summary>
        /// Each read builds a new user from the account running the process and repeats the DNS
        /// lookup.
        /// </summary>
        public static VideoOS.Common.UserAuthentication.IUser Current
        {
            get
            {
                System.Security.Principal.WindowsIdentity identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                // Sid and LocalSid both hold the process account's SID string, and Location is the
                // host name that DNS resolves for "LocalHost".
                VideoOS.Common.UserAuthentication.IUser user = new VideoOS.Common.UserAuthentication.User
                {
                    Name = identity.Name,
                    Sid = identity.User.ToString(),
                    LocalSid = identity.User.ToString(),
                    Location = System.Net.Dns.GetHostEntry("LocalHost").HostName,
                    Type = VideoOS.Common.UserAuthentication.UserType.WindowsUser
                };
                return user;
            }
        }
    }
}

namespace VideoOS.Event.Server.Clients
{
    static internal class VmoClientFactory
    {
        public static VideoOS.Management.VmoClient.IVmoClient CreateVmoClient()
        {
            // Uses the config host registered under the default host GUID held by the
            // ServerConfigManager singleton.
            VideoOS.EventServer.Common.Domain.ConfigHost configHost = VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetConfigHost(VideoOS.Event.Server.Communication.ServerConfigManager.Instance.DefaultHostGuid);
            if (configHost == null)
            {
                // With no default host configured, no connection is attempted and the caller gets
                // a VmoException.
                throw new VideoOS.Management.VmoClient.VmoException("Unable to retrieve DefaultHostGuid");
            }
            var serverConnection = new VideoOS.Management.VmoClient.ServerConnection(configHost.Address);
            serverConnection.ServerPort = configHost.Port;
            var vmoClient = new VideoOS.Management.VmoClient.VmoClient(serverConnection);
            // The client is connected before it is returned, so a connection failure surfaces here
            // instead of at first use, and the caller owns the connected client.
            vmoClient.ServerConnection.Connect();
            return vmoClient;
        }
    }
}

namespace VideoOS.Event.Server.UserValidation
{
    /// <summary>
    /// Looks up a user identity by user name, as implemented by UserIdProvider.
    /// </summary>
    interface IUserIdProvider
    {
        VideoOS.Common.UserAuthentication.IUser Get(string userName);
    }
}

namespace VideoOS.Event.Server.Utils.VmsTokenProvider
{
    /// <summary>
    /// Supplies VMS JWT tokens. GetTokenAsync with waitForInitialization set waits for
    /// initialization before answering, and GetToken relies on this.
    /// </summary>
    public interface IVmsTokenProvider : System.IDisposable
    {
        System.Threading.Tasks.Task Start();
        System.Threading.Tasks.Task<System.IdentityModel.Tokens.Jwt.JwtSecurityToken> GetTokenAsync(bool waitForInitialization);
    }
}

namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
    /// <summary>
    /// Builds inter-communication command clients for a given server address, timeout and WCF
    /// server id.
    /// </summary>
    public interface IIntercommunicationCommandClientFactory
    {
        InterCommunicationCommandClient Create(string serverAddress, int timeout, System.Guid wcfServerId);
    }
}
