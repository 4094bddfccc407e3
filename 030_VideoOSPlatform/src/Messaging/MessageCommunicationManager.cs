using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// This class contains the implementation to settup a communication interface to the Recording server.
    /// </summary>
    public class MessageCommunicationManager
    {
        /// <summary>
        /// Both maps are keyed by ServerId.Id. This map also serves as the lock for Init, Start,
        /// Stop and Get, and Close takes it while choosing and closing the next key.
        /// </summary>
        private static Dictionary<Guid, MessageCommunication> _messageCommunications;
        /// <summary>
        /// Holds the number of Start calls per server. The entry is kept after its channel is
        /// closed, so a later Start goes on counting from the stored value.
        /// </summary>
        private static Dictionary<Guid, int> _startCallsByServerId;
        
        private static FQID _fqid;
        private static readonly object _fqidLock = new object();

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "The build server incorrectly gives an error")]
        public enum SecurityLevel
        {
            High = 1,
            Normal = 2,
            Low = 3,
            /// <summary>Clients may transmit command and indication messages: the name that newer callers give Low.</summary>
            AllowTransmit = Low
        }

        private static SecurityLevel _securityLevel = SecurityLevel.Normal;

        static MessageCommunicationManager()
        {
            _messageCommunications = new Dictionary<Guid, MessageCommunication>();
            _startCallsByServerId = new Dictionary<Guid, int>();
            // One random Guid serves as both the ServerId id and the object id, so every type
            // initialization gives this endpoint a distinct FQID.
            var serverId = Guid.NewGuid();
            // ServerType stays empty while EnvironmentManager is unavailable. EndPointFQID fills
            // it in on the first read after that.
            _fqid = new FQID(new ServerId(EnvironmentManager.Instance != null ?
                EnvironmentManager.Instance.EnvironmentType.ToString() : "", Environment.MachineName, 80, serverId), Guid.Empty, serverId, FolderType.No, Kind.Server);
        }
        /// <summary>
        /// Get if TraceMessageCommunication is enabled
        /// </summary>
        private static bool IsTraceEnabled
        {
            get
            {
                return EnvironmentManager.Instance != null && EnvironmentManager.Instance.TraceMessageCommunication;
            }
        }

        internal static void Init()
        {
            lock (_messageCommunications)
            {
                if (IsTraceEnabled) DrarivelTrace.MgsCom("MessageCommunicationManager", "Init");
                // Works on a copy of the keys, so entries added or removed during an Init do not
                // break the enumeration.
                var messageCommunicationKey = new Guid[_messageCommunications.Keys.Count];
                _messageCommunications.Keys.CopyTo(messageCommunicationKey, 0);
                foreach (var id in messageCommunicationKey)
                {
                    Item item = Configuration.Instance.GetItem(id, Kind.Server);
                    // A server that the configuration no longer returns keeps its channel without
                    // Init.
                    if (item != null)
                    {
                        _messageCommunications[id].Init(item.FQID.ServerId);
                    }                    
                }
            }
        }

        internal static void Close()
        {
            if (IsTraceEnabled) DrarivelTrace.MgsCom("MessageCommunicationManager", "Close");
            var ready = false;
            // Each pass holds the lock while it picks one key and closes that channel.
            // The loop ends when the map is empty.
            while (!ready)
            {
                var  id = Guid.Empty;
                lock (_messageCommunications)
                {
                    if (_messageCommunications.Count > 0)
                        id = _messageCommunications.Keys.ElementAt(0);

                    if (id != Guid.Empty)
                        CloseMessageCommunicationClient(id);
                    else
                        ready = true;
                }
            }
            // Gives the endpoint a new identity after shutdown, so a later session does not reuse
            // the previous FQID.
            var serverId = Guid.NewGuid();
            _fqid = new FQID(new ServerId(EnvironmentManager.Instance != null ?
                EnvironmentManager.Instance.EnvironmentType.ToString() : "", Environment.MachineName, 80, serverId), Guid.Empty, serverId, FolderType.No, Kind.Server);
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        private static void CloseMessageCommunicationClient(Guid id)
        {
            if (IsTraceEnabled) DrarivelTrace.MgsCom("MessageCommunicationManager", "CloseMessageCommunctionClient");
            // The indexer throws KeyNotFoundException for an absent id. Both callers pass only ids
            // that are present in the map.
            MessageCommunication messageCom = _messageCommunications[id];
            // Close runs before Dispose, and the entry is removed only after both have returned.
            messageCom.Close();
            messageCom.Dispose();
            _messageCommunications.Remove(id);
        }

        /// <summary>
        /// The type of the current endpoint. Use this when registering message receivers.
        /// </summary>
        public static VideoOS.Platform.Messaging.EndPointType EndPointType
        {
            get
            {
                // Reads EnvironmentManager.Instance without a null check, so this throws
                // NullReferenceException until that instance exists.
                return (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service) ? VideoOS.Platform.Messaging.EndPointType.Server : VideoOS.Platform.Messaging.EndPointType.Client;
            }
        }

        /// <summary>
        /// The FQID on the current endpoint. Use this to register message receivers
        /// </summary>
        public static VideoOS.Platform.FQID EndPointFQID
        {
            get
            {
                // Double-checked so that the common path, with ServerType already set, takes no
                // lock.
                if (NeedSetServerType())
                {
                    lock (_fqidLock)
                    {
                        if (NeedSetServerType())
                        {
                            _fqid.ServerId.ServerType = EnvironmentManager.Instance.EnvironmentType.ToString();
                        }
                    }
                }
                return _fqid;
            }
        }

        private static bool NeedSetServerType()
        {
            return EnvironmentManager.Instance != null
                && string.IsNullOrEmpty(_fqid.ServerId.ServerType);
        }

        /// <summary>
        /// Set the security level for the message communication. The default is normal
        /// </summary>
        public static SecurityLevel Security
        {
            get
            {
                return _securityLevel;
            }
            set
            {
                _securityLevel = value;
            }
        }

        /// <summary>
        /// Enables the MessageCommunication. Each call to this must be followed by a call to MessageCommunicationManager.Stop
        /// </summary>
        /// <param name="serverId">The RecordingServer to communication with</param>
        public static void Start(ServerId serverId)
        {
            lock (_messageCommunications)
            {

                // Creates the counter before either branch, so the increment at the end always
                // finds an entry.
                if (!_startCallsByServerId.ContainsKey(serverId.Id))
                {
                    _startCallsByServerId.Add(serverId.Id, 0);
                }

                if (IsTraceEnabled) DrarivelTrace.MgsCom("MessageCommunicationManager", "Start - " + serverId.Id);

                // Both branches add the channel even when the application is not logged on. Init()
                // initializes it later. Only the client branch runs the migration check and logs
                // the early start.
                if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
                {
                    if (!_messageCommunications.ContainsKey(serverId.Id))
                    {
                        MessageCommunication messageCom = new MessageCommunication();
                        _messageCommunications.Add(serverId.Id, messageCom);

                        if (EnvironmentManager.Instance.ApplicationLoggedOn)
                            messageCom.Init(serverId);
                    }
                }
                else
                {
                    Migration.InitCheckForMigration();

                    if (!_messageCommunications.ContainsKey(serverId.Id))
                    {
                        MessageCommunication messageCom = new MessageCommunication();
                        _messageCommunications.Add(serverId.Id, messageCom);

                        if (EnvironmentManager.Instance.ApplicationLoggedOn)
                            messageCom.Init(serverId);
                        else
                            EnvironmentManager.Instance.Log(false, "MessageCommunicationManager.Start", "Login process not completed - MessageCommunication cannot start yet.  Wait for the ApplicationLoggedOn or ConfigurationChangedIndication before using MessageCommunication");

                    }
                }
                // Counted even when the channel already existed, so each Start needs its own Stop.
                // For example, two Starts followed by one Stop leave the channel open with a count
                // of 1.
                _startCallsByServerId[serverId.Id]++;
            }
        }
        /// <summary>
        /// Disables the MessageCommunication
        /// </summary>
        /// <param name="serverId">The RecordingServer to communication with</param>
        public static void Stop(ServerId serverId)
        {
            lock (_messageCommunications)
            {

                if (IsTraceEnabled) DrarivelTrace.MgsCom("MessageCommunicationManager", "Stop - " + serverId.Id);
                if (_messageCommunications.ContainsKey(serverId.Id))
                {

                    MessageCommunication messageCom = _messageCommunications[serverId.Id];
                    // The channel is released only when it has no ServerId or user context, or when
                    // that context's InstanceGuid matches the caller's. Any other caller leaves
                    // the count unchanged.
                    if ((messageCom.ServerId == null) || (messageCom.ServerId.UserContext == null) ||
                        (serverId.UserContext != null && messageCom.ServerId.UserContext.InstanceGuid == serverId.UserContext.InstanceGuid))
                    {
                        if (_startCallsByServerId.ContainsKey(serverId.Id))
                        {
                            // Decrements before comparing. At zero or below, the channel is closed
                            // and removed, while the counter entry is kept.
                            if (--_startCallsByServerId[serverId.Id] <= 0)
                            {
                                CloseMessageCommunicationClient(serverId.Id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the MessageCommunication
        /// </summary>
        /// <param name="serverId">The RecordingServer to communication with</param>
        public static MessageCommunication Get(ServerId serverId)
        {
            lock (_messageCommunications)
            {
                // Returns null for a server that has not been started or has already been fully
                // stopped.
                if (_messageCommunications.ContainsKey(serverId.Id))
                {
                    return _messageCommunications[serverId.Id];
                }
            }
            return null;
        }

        #region Events

        /// <summary>
        /// This Event is fired when ConnectionState is changed.
        /// Other plugins that uses RecordingServers etc. should subscribe to this event to know when servere communication is started and stopped.
        /// Eg. when a recording server is connected (Idle)
        /// </summary>
        public static event ConnectionStateChangedEventHandler ConnectionStateChangedEvent;

        internal static void FireConnectionStateChanged(object sender, ServerId serverId, Uri uri)
        {
            if (IsTraceEnabled) DrarivelTrace.MgsCom("MessageCommunicationManager", "FireConnectionStateChanged - " + serverId.Id);
            // Handlers run synchronously on the calling thread.
            if (ConnectionStateChangedEvent != null)
            {
                ConnectionStateChangedEvent(sender, new ConnectionStateChangedEventArgs(serverId, uri, Configuration.MAPServiceId));
            }
        }
        #endregion
    }
}
