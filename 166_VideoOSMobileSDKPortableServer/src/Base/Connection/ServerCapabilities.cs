/*
 * Holds the connection-level capabilities that the server reports when the connection is made,
 * plus a copy of the raw parameter dictionary. The constructor fills in defaults.
 * InitFromConnectCommand then overwrites them from the connect response, passing each property's
 * current value to CapabilitiesHelper as the fallback. InitFromAnother copies the parsed values
 * from another instance instead.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    internal class ServerCapabilities : IServerCapabilities, ICapabilities
    {
        /// <summary>
        /// Raw key/value pairs from the last connect command, refilled by InitFromConnectCommand.
        /// </summary>
        private readonly Dictionary<string, string> _capabilities = new Dictionary<string, string>();

        public ServerCapabilities()
        {
            InitDefaultValues();
        }

        private void InitDefaultValues()
        {
            ConnectionId = Guid.Empty;
            ServerId = Guid.Empty;
            // int.MaxValue seconds, 2147483647 s or about 24855 days, stands for a timeout that is
            // in effect unlimited until the server sends "Timeout".
            ConnectionTimeoutS = int.MaxValue;
            ServerPublicKey = "";
            PlainAuthentication = true;
            ProtocolVersion = "1.0.0.0";
            ChangePasswordRelativePath = string.Empty;
            // Must come after ConnectionTimeoutS, because the watchdog span is derived from it.
            WatchDogTimeout = new TimeSpan(0, 0, ConnectionTimeoutS);
            EulaAccepted = false;
            SecurityEnabled = true;
            ChapSupported = false;
            JsonCommandsSupported = false;
            CommandEncryptionSupported = false;
            ServerProductCode = "1";
        }

        public string ProtocolVersion { get; private set; }

        public TimeSpan WatchDogTimeout { get; private set; }
        public bool EulaAccepted { get; private set; }
        public string ChangePasswordRelativePath { get; private set; }
        public bool WebSocketsAvailable { get; private set; }
        public bool SecurityEnabled { get; private set; }
        public bool ChapSupported { get; private set; }
        public bool CommandEncryptionSupported { get; private set; }
        public bool JsonCommandsSupported { get; private set; }

        public Guid ServerId { get; private set; }
        public Guid OriginalServerId { get; private set; }
        public string ServerProductCode { get; private set; }
        public bool PlainAuthentication { get; private set; }
        public bool ExternalUsersSupported { get; private set; }
        public string IdpRelativePath { get; private set; }

        public int ConnectionTimeoutS { get; private set; }

        public Dictionary<string, string> Capabilities
        {
            get
            {
                // Returns a new dictionary each time, so callers can't change the internal copy by
                // editing the result.
                return new Dictionary<string, string>(_capabilities);
            }
        }

        /// <summary>
        /// This is the only capability with a public setter.
        /// </summary>
        public Guid ConnectionId { get; set; }

        public string ServerPublicKey { get; private set; }

        public void InitFromConnectCommand(Dictionary<string, string> serverParams)
        {
            // Cleared first because the raw dictionary is rebuilt from this response at the end of
            // the method.
            _capabilities.Clear();

            // Required key: the indexer throws if "ConnectionId" is absent, and the Guid
            // constructor throws if its text is not a GUID.
            ConnectionId = new Guid(serverParams["ConnectionId"]);
            ServerId = CapabilitiesHelper.Extract(serverParams, "ServerId", value => new Guid(value), ServerId);
            OriginalServerId = CapabilitiesHelper.Extract(serverParams, "OriginalServerId", value => new Guid(value), OriginalServerId);
            ConnectionTimeoutS = CapabilitiesHelper.Extract(serverParams, "Timeout", Convert.ToInt32, ConnectionTimeoutS);
            // Recomputed from the freshly parsed timeout. For example, a "Timeout" of "30" gives a
            // 30 s watchdog span.
            WatchDogTimeout = new TimeSpan(0, 0, ConnectionTimeoutS);
            // The mere presence of "PublicKey" turns plain authentication off. When the key is
            // absent, ServerPublicKey keeps its earlier value.
            PlainAuthentication = !serverParams.ContainsKey("PublicKey");
            if (!PlainAuthentication)
            {
                ServerPublicKey = serverParams["PublicKey"];
            }

            ProtocolVersion = CapabilitiesHelper.Extract(serverParams, "ProtocolVersion", value => value, ProtocolVersion);
            ChangePasswordRelativePath = CapabilitiesHelper.Extract(serverParams, "ChangePasswordRelativePath", value => value, ChangePasswordRelativePath);
            EulaAccepted = CapabilitiesHelper.Extract(serverParams, "EulaAccepted", CapabilitiesHelper.BoolConvertor, EulaAccepted);
            WebSocketsAvailable = CapabilitiesHelper.ExtractBool(serverParams, "WebSocketSupport", WebSocketsAvailable);
            SecurityEnabled = CapabilitiesHelper.ExtractBool(serverParams, "SecurityEnabled", SecurityEnabled);
            ChapSupported = CapabilitiesHelper.ExtractBool(serverParams, "CHAPSupported", ChapSupported);
            CommandEncryptionSupported = CapabilitiesHelper.ExtractBool(serverParams, "CommandEncryptionSupported", CommandEncryptionSupported);
            JsonCommandsSupported = CapabilitiesHelper.ExtractBool(serverParams, "JsonSupported", JsonCommandsSupported);
            ServerProductCode = CapabilitiesHelper.Extract(serverParams, "ServerProductCode", value => value, ServerProductCode);
            ExternalUsersSupported = CapabilitiesHelper.ExtractBool(serverParams, "ExternalUsersSupported", ExternalUsersSupported);
            IdpRelativePath = CapabilitiesHelper.Extract(serverParams, "IdpRelativePath", value => value, IdpRelativePath);

            // Copies the raw parameters only after parsing, so Capabilities exposes exactly what
            // the server sent.
            CapabilitiesHelper.CopyDictionary(serverParams, _capabilities);
        }

        /// <summary>
        /// ConnectionId, OriginalServerId, ServerPublicKey and the raw dictionary are not copied
        /// and keep their current values here.
        /// </summary>
        public void InitFromAnother(IServerCapabilities other)
        {
            ProtocolVersion = other.ProtocolVersion;
            WatchDogTimeout = other.WatchDogTimeout;
            EulaAccepted = other.EulaAccepted;
            ChangePasswordRelativePath = other.ChangePasswordRelativePath;
            WebSocketsAvailable = other.WebSocketsAvailable;
            SecurityEnabled = other.SecurityEnabled;
            ChapSupported = other.ChapSupported;
            CommandEncryptionSupported = other.CommandEncryptionSupported;
            JsonCommandsSupported = other.JsonCommandsSupported;
            ServerId = other.ServerId;
            ServerProductCode = other.ServerProductCode;
            PlainAuthentication = other.PlainAuthentication;
            ExternalUsersSupported = other.ExternalUsersSupported;
            IdpRelativePath = other.IdpRelativePath;
            ConnectionTimeoutS = other.ConnectionTimeoutS;
        }
    }
}
