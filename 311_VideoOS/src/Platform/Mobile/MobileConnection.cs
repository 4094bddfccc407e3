/*
 * Drives a client session with a mobile server. Connect picks a TCP or HTTP gateway and probes two
 * known URL paths to decide the server kind, and Init must have created the key pair before
 * ConnectToServer runs. ConnectToServer sends the client's Diffie-Hellman public key, stores the
 * returned connection ID, timeout and server key, then calls LoginToServer, which sends the
 * credentials, encrypted if the server sent a key. Later commands carry the connection ID through
 * SendAndReceive and signal failure with log entries, empty results or false rather than
 * exceptions. Login outcomes and lost connections are reported through the two delegates.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Data;
using VideoOS.Platform.Mobile.Encryption;
using VideoOS.Platform.Mobile.Http;
using VideoOS.Platform.Mobile.MetaChannel;
using VideoOS.Platform.Mobile.Tcp;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.Platform.Mobile
{
    internal class MobileConnection
    {

        #region Members

        /// <summary>
        /// Set by Connect and kept after Disconnect, so ReConnect reuses the same gateway.
        /// </summary>
        private ICommGateway _commGateway;

        private ConnectionType _connType;

        public static readonly Guid CAMERAS_LIST_GUID = Guid.Parse("1926418B-893E-4AD6-A258-FB4A9AB57453");

        public OnConnectionLostDelegate OnConnectionLost;

        /// <summary>
        /// Empty until a Connect command succeeds; afterwards it is sent with every command and
        /// exposed as Token.
        /// </summary>
        private string _connectionId = string.Empty;

        /// <summary>
        /// Timeout string from the server's Connect reply, passed unchanged to the heartbeat
        /// thread.
        /// </summary>
        private string _heartbeatTimeOut = string.Empty;

        /// <summary>
        /// Created on the first successful login and reused on later ones; AbortConnection only
        /// signals it to stop.
        /// </summary>
        private HeartbeatThread _hbThread;
        public OnLoginDelegate OnLoginD;

        public string Token { get { return _connectionId; } }

        private Encryption.DHEncryption _encryption;
        /// <summary>
        /// Stays null when the server's Connect reply has no public key, and LoginToServer then
        /// sends the credentials unencrypted.
        /// </summary>
        private string _serverPublicKey;

        // Repeat connection  parameters
        private string _username = "";

        /// <summary>
        /// Kept so that ReConnect can repeat ConnectToServer with the same credentials.
        /// </summary>
        private string _password = "";
        public string ServerType;
        public ServerTypes ConfigServerType;

        #endregion Members

        #region Lifecycle

        public MobileConnection()
        {
        }

        #endregion Lifecycle

        #region Public methods

        /// <summary>
        /// HTTPS and unknown types give null, which makes Connect return false.
        /// </summary>
        private ICommGateway OpenCommGateway()
        {
            switch (_connType)
            {
                case ConnectionType.ctTcp:
                    return new TcpCommGateway();
                case ConnectionType.ctHttp:
                    return new HttpCommGateway();
                case ConnectionType.ctHttps:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Four-byte end marker that the HTTP gateway appends after each serialized entry; its
        /// length is counted in the request's ContentLength.
        /// </summary>
        private static readonly byte[] _bytesEOC = { 0x0D, 0x0A, 0x0D, 0x0A };
        public static byte[] BytesEOC { get { return _bytesEOC; } }

        public void Init()
        {
            _encryption = new Encryption.DHEncryption();
        }

        internal bool IsConnected()
        {
            return _commGateway != null && _commGateway.IsConnected();
        }

        private void AbortConnection()
        {
            if (_hbThread != null)
                _hbThread.SignalTaskToStop();
        }

        internal delegate void OnConnectionLostDelegate();
        internal delegate void OnLoginDelegate(bool obj, bool invalidCredentials);

        public bool Connect(Uri uri, ConnectionType connType)
        {
            // A live gateway must be dropped by Disconnect first; until then this call returns
            // false and leaves all state untouched.
            if (IsConnected())
            {
                EnvironmentManager.Instance.Log(false, GetType().Name, "Already connected. Disconnect from previous connection first.");
                return false;
            }

            _connType = connType;
            _commGateway = OpenCommGateway();
            if (_commGateway == null)
                return false;
            // The first path is probed first; the TCP gateway ignores the extension, so for TCP
            // both probes reach the same host and port.
            if (_commGateway.Connect(uri, EXTENSION_COMM_URL))
           {
                ServerType = "SYVENEX";
                ConfigServerType = ServerTypes.SYVENEX;
            }
            else if (_commGateway.Connect(uri, EXTENSION_MOBILECOMM_URL))
            {
                ServerType = "MOBILE";
                ConfigServerType = ServerTypes.MOBILE;
            }
            else return false;

            return _commGateway != null && _commGateway.IsConnected();
        }

        

        /// <summary>
        ///     Closes a connection to server.
        /// </summary>
        public void Disconnect(bool withReconnect)
        {
            if (IsConnected())
            {
                // The Disconnect command carries the connection ID; the HTTP gateway sends it once
                // and ignores errors, while the TCP gateway just closes its socket.
                try
                {
                    var commEntry = new CommunicationEntry { ConnectionID = _connectionId };

                    var command = new Command();
                    command.SetCommandType(Command.CommandTypes.Command);
                    command.SetCommandKind(Command.CommandKinds.Disconnect);
                    commEntry.Commands.Add(command);
                    _commGateway.Disconnect(commEntry);

                    // When withReconnect is true the heartbeat thread keeps running; otherwise it
                    // is signalled to stop.
                    if (!withReconnect)
                        AbortConnection();
                }
                catch
                {
                    // Any failure while sending stops the heartbeat, whatever withReconnect says.
                    AbortConnection();
                }

                // Fires after every disconnect of a live connection, including ones that were
                // asked for; nothing happens if no connection was live.
                if (OnConnectionLost != null)
                    OnConnectionLost();
            }
        }

        private Parameter MakeParam(string name, string value)
        {
            return new Parameter { ParamName = name, ParamValue = value };
        }

        public void ConnectToServer(string user, string password)
        {
            if (!IsConnected())
            {
                EnvironmentManager.Instance.Log(false, GetType().Name, "No active connection!");
                return;
            }

            // Stored before the exchange, so ReConnect can replay them even if this attempt fails.
            _username = user;
            _password = password;
			
            var commEntry = new CommunicationEntry();

            var command = new Command();
            command.SetCommandType(Command.CommandTypes.Command);
            command.SetCommandKind(Command.CommandKinds.Connect);
            // The client's public key goes out as Base64 of BigInteger's little-endian bytes, so
            // Init must already have run.
            command.InputParams.Add(MakeParam("PublicKey", _encryption.GetPublicKey()));
            commEntry.Commands.Add(command);

            // Sent with one retry; on failure the gateway returns the request entry marked NOTOK,
            // which the result check below rejects.
            CommunicationEntry returnEntry = _commGateway.SendAndReceive(commEntry, true);
            if (returnEntry != null && returnEntry.Commands.Count > 0)
            {
                if (returnEntry.Commands[0].CommandResult == "OK")
                {
                    Dictionary<string, string> param = returnEntry.Commands[0].ConvertToDictionary(Command.ParamsType.Output);
                    // ConnectionId and Timeout are read with the indexer, so a reply missing
                    // either one throws KeyNotFoundException out of this method.
                    _connectionId = param["ConnectionId"];

                    if (param.ContainsKey("PublicKey"))
                    {
                        _serverPublicKey = param["PublicKey"];
                        // The shared secret is derived here, before login, and LoginToServer
                        // encrypts with it whenever _serverPublicKey is set.
                        _encryption.GenerateSecretKey(_serverPublicKey);
                    }

                    _heartbeatTimeOut = param["Timeout"];

                    EnvironmentManager.Instance.Log(false, GetType().Name, "Connection ID assigned: " + _connectionId);
                    // LoginToServer raises OnLoginD itself, so the callback below is reached only
                    // when the Connect command fails.
                    LoginToServer(user, password);
                    return;
                }
            }
            // Both values are false, so a failed connect step is never reported as bad
            // credentials.
            if (OnLoginD != null)
                OnLoginD(false, false);
        }

        public void LoginToServer(string user, string password)
        {
            var commEntry = new CommunicationEntry();
            commEntry.ConnectionID = _connectionId;

            var command = new Command();
            command.SetCommandType(Command.CommandTypes.Command);
            command.SetCommandKind(Command.CommandKinds.LogIn);

            // Encryption depends on whether any Connect reply so far has carried a server key.
            if (_serverPublicKey != null)
            {
                string encryptedUsername = _encryption.Encrypt(user);
                string encryptedPassword = _encryption.Encrypt(password);

                command.InputParams.Add(MakeParam("Username", encryptedUsername));
                command.InputParams.Add(MakeParam("Password", encryptedPassword));
            }
            else
            {
                command.InputParams.Add(MakeParam("Username", user));
                command.InputParams.Add(MakeParam("Password", password));
            }
            command.InputParams.Add(MakeParam("SupportsResampling", "Yes"));

            command.InputParams.Add(MakeParam("EulaAccepted", "Yes"));

            commEntry.Commands.Add(command);
            CommunicationEntry returnEntry = _commGateway.SendAndReceive(commEntry, true);

            var successfullLogin = false;
            var invalidCredentials = false;
            if (returnEntry != null && returnEntry.Commands.Count > 0)
            {
                if (returnEntry.Commands[0].CommandResult == "OK")
                {
                    successfullLogin = true;

                    // The first success starts the heartbeat with the Connect reply's timeout;
                    // later successes only update that timeout.
                    if (_hbThread == null)
                        _hbThread = new HeartbeatThread(this, _heartbeatTimeOut);
                    else
                        _hbThread.SetHeartBeat(_heartbeatTimeOut);
                }
                else
                    invalidCredentials = returnEntry.Commands[0].ErrorCode == "4105" || // 4105 = FailedUnsupportedSignature
                        returnEntry.Commands[0].ErrorCode == "15"; //15 = FailedInvalidPassword
            }

            if (OnLoginD != null)
                OnLoginD(successfullLogin, invalidCredentials);
        }

        internal bool CheckServerConnection()
        {
            // For HTTP this re-runs the probe; for TCP it opens a new client to the stored host
            // and port.
            return _commGateway != null && _commGateway.ReConnect();
        }

        internal void ReConnect()
        {
            // Replays ConnectToServer with the stored credentials, which logs in again and reports
            // through OnLoginD; every exception, including one from a gateway that was never
            // created, is swallowed.
            try
            {
                // auto reconnect
                if (_commGateway.ReConnect())
                {
                    ConnectToServer(_username, _password);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sent once without retry; it returns false only for an explicit non-OK result or an
        /// exception, so a null or empty reply counts as success.
        /// </summary>
        public bool SendLiveMessage(string connectionId)
        {
            if (!IsConnected())
            {
                EnvironmentManager.Instance.Log(false, GetType().Name, "No active connection!");
                return false;
            }

            try
            {
                var commEntry = new CommunicationEntry();
                commEntry.ConnectionID = _connectionId;

                var command = new Command();
                command.SetCommandType(Command.CommandTypes.Command);
                command.SetCommandKind(Command.CommandKinds.LiveMessage);
                commEntry.Commands.Add(command);
                CommunicationEntry returnEntry = _commGateway.SendAndReceive(commEntry, false);
                if (returnEntry != null && returnEntry.Commands.Count > 0 && returnEntry.Commands[0].CommandResult != "OK")
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal SequenceCollection GetSequences(Guid deviceId, DateTime time, TimeSpan minutesBefore, int maxCountBefore,
                                                        TimeSpan minutesAfter, int maxCountAfter, Guid seqType)
        {
            if (!IsConnected())
            {
                EnvironmentManager.Instance.Log(false, GetType().Name, "No active connection!");
                return new SequenceCollection();
            }

            // Sequence type GUIDs that match none of the three known types fall back to "Motion".
            var seqTypeToString = "Motion";
            if (seqType == DataType.SequenceTypeGuids.MotionSequence)
                seqTypeToString = "Motion";

            if (seqType == DataType.SequenceTypeGuids.RecordingSequence)
                seqTypeToString = "Recording";

            if (seqType == DataType.SequenceTypeGuids.RecordingWithTriggerSequence)
                seqTypeToString = "RecordingWithTrigger";
				
            var commEntry = new CommunicationEntry();
            commEntry.ConnectionID = _connectionId;

            var command = new Command();
            command.SetCommandType(Command.CommandTypes.Command);
            command.SetCommandKind(Command.CommandKinds.GetSequences);
            command.InputParams.Add(MakeParam("CameraId", deviceId.ToString()));
            command.InputParams.Add(MakeParam("Time", Utilities.TimeConverter.ToLong(time).ToString()));
            // TimeSpans are sent as total seconds, so five minutes becomes "300".
            command.InputParams.Add(MakeParam("BeforeTime", minutesBefore.TotalSeconds.ToString()));
            command.InputParams.Add(MakeParam("BeforeCount", maxCountBefore.ToString()));
            command.InputParams.Add(MakeParam("AfterTime", minutesAfter.TotalSeconds.ToString()));
            command.InputParams.Add(MakeParam("AfterCount", maxCountAfter.ToString()));
            command.InputParams.Add(MakeParam("SeqType", seqTypeToString));
            commEntry.Commands.Add(command);

            CommunicationEntry returnEntry = _commGateway.SendAndReceive(commEntry, true);
            var sequences = new SequenceCollection();
            // Any failure or missing sequence list yields an empty collection, never null.
            if (returnEntry != null && returnEntry.Commands.Count > 0 && returnEntry.Commands[0].CommandResult == "OK" &&
                returnEntry.Commands[0].Sequences != null)
            {
                List<SDK.Mobile.MetaChannel.Sequence> seqs = returnEntry.Commands[0].Sequences.SequenceList;
                if (seqs != null)
                {
                    foreach (var seq in seqs)
                    {
                        // Each server sequence is copied with its start time, timestamp and end
                        // time.
                        sequences.AddInternal(new Sequence(seq.GetStartTime(), seq.GetTimeStamp(), seq.GetEndTime()));
                    }
                }
            }
            return sequences;
        }

        internal void PtzMove(Guid deviceGuid, string direction)
        {
            if (!IsConnected())
            {
                EnvironmentManager.Instance.Log(false, GetType().Name, "No active connection!");
                return;
            }

            var commEntry = new CommunicationEntry();
            commEntry.ConnectionID = _connectionId;

            var command = new Command();
            command.SetCommandType(Command.CommandTypes.Command);
            command.SetCommandKind(Command.CommandKinds.ControlPtz);
            command.InputParams.Add(MakeParam("CameraId", deviceGuid.ToString()));
            command.InputParams.Add(MakeParam("PtzMove", direction));
            commEntry.Commands.Add(command);

            CommunicationEntry returnEntry = _commGateway.SendAndReceive(commEntry, true);
            // Success returns quietly, and a failure is only logged, never thrown.
            if (returnEntry != null && returnEntry.Commands.Count > 0 && returnEntry.Commands[0].CommandResult == "OK")
            {
                return;
            }
            EnvironmentManager.Instance.Log(false, GetType().Name + "-PtzMove",
                                            "Incomplete:" + returnEntry.Commands[0].CommandResult);
        }

        #endregion Public methods

        #region Public consts

        /// <summary>
        /// URL paths that are appended to the server URI.
        /// </summary>
        public const string EXTENSION_VIDEO_URL = "/Syvenex/Video";
        /// <summary>
        /// Probed first by Connect; the HTTP gateway posts commands to its own fixed path whichever
        /// probe succeeds.
        /// </summary>
        public const string EXTENSION_COMM_URL = "/Syvenex/Communication/EngineInfo.xml";
        public const string EXTENSION_MOBILECOMM_URL = "/MeltaLioMobile/Communication";
        #endregion
    }
}
