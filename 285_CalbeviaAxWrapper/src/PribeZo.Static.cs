/*
 * Holds the constants and lock-guarded accessors shared by the PribeZo partial class.
 * BuildCredentialCache and BuildNetworkCredential pass the two auth type strings as scheme names.
 * The properties expose the platform's global Configuration and EnvironmentManager singletons,
 * cast to their SDK types. The flags are read under the same lock that guards the login tables.
 */
using System;
using UserContext = VideoOS.Platform.UserContext;
using Configuration = VideoOS.Platform.Configuration;
using FQID = VideoOS.Platform.FQID;
using ItemHierarchy = VideoOS.Platform.ItemHierarchy;
using FolderType = VideoOS.Platform.FolderType;
using HasChildren = VideoOS.Platform.HasChildren;
using HasRelated = VideoOS.Platform.HasRelated;
using Item = VideoOS.Platform.Item;
using Kind = VideoOS.Platform.Kind;
using ServerId = VideoOS.Platform.ServerId;
using SDKEnvironmentManager = VideoOS.Platform.SDK.Platform.SDKEnvironmentManager;
using SDKConfiguration = VideoOS.Platform.SDK.Platform.SDKConfiguration;
using Message = VideoOS.Platform.Messaging.Message;
using EnvironmentManager = VideoOS.Platform.EnvironmentManager;
using EnvironmentSDK = VideoOS.Platform.SDK.Environment;
using Login = VideoOS.Platform.Login;
using LoginSettings = VideoOS.Platform.Login.LoginSettings;
using Config = VideoOS.Platform.SDK.Config;
using ServerTypes = VideoOS.Platform.SDK.Config.ServerTypes;
using ISystemInfo = VideoOS.Platform.SDK.Config.ISystemInfo;
using SystemInfo = VideoOS.Platform.SDK.Config.SystemInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SM = System.ServiceModel;
using SR = System.Runtime;
using System.Xml.Serialization;
using Calbevia.AxWrapper.Extensions;

namespace Calbevia.AxWrapper
{
    internal static partial class PribeZo
    {
        internal const String AuthType_Basic = "Basic";
        /// <summary>
        /// Negotiate is the HTTP scheme that lets Windows credentials use Kerberos or NTLM.
        /// WindowsDefault mode sends it with an empty user name and password.
        /// </summary>
        internal const String AuthType_Windows = "Negotiate";
        private const String CLASS_LOGPREFIX = "[PribeZo] ";

        /// <summary>
        /// This is the lock taken by CreateLogin, Logout, Initialize and the server login count
        /// updates, so a caller holding it blocks all of those. C# lock is reentrant, so nested use
        /// on one thread does not deadlock.
        /// </summary>
        internal static object StaticLock
        {
            get { return _staticLock; }
        }

        public static SDKConfiguration Configuration
        {
            // The explicit cast throws InvalidCastException if the global instance is not an
            // SDKConfiguration.
            get { return (SDKConfiguration)global::VideoOS.Platform.Configuration.Instance; }
        }

        public static SDKEnvironmentManager EnvironmentManager
        {
            get { return (SDKEnvironmentManager)global::VideoOS.Platform.EnvironmentManager.Instance; }
        }

        public static bool Initialized
        {
            get
            {
                // Reading under the lock means the caller sees the value Initialize wrote inside
                // that same lock.
                lock (_staticLock)
                {
                    return _initialized;
                }
            }
        }

        public static bool InitializedMultiUser
        {
            get
            {
                lock (_staticLock)
                {
                    return _initializedMultiUser;
                }
            }
        }
    }
}
