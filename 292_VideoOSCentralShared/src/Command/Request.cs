/*
 * Two serializable message and settings types. ItemStatusRequest carries a command string, up to
 * two item IDs and a snooze value to the receiver. ConfigHost holds one host's connection
 * settings: an address, a Central user, password and port, a second IS user, password and port, an
 * event flag, an engine name, a path, a server type and a parent guid. Its three constructors
 * differ in where credentials come from, and this also sets whether the host is marked persistent.
 * The string ports are parsed on demand into integers, with fixed defaults.
 */
using System;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Command
{
    [Serializable]
    public class ItemStatusRequest
    {
        public string command;
        public ItemID itemID;
        public ItemID itemID2;  //used for up/down button, and enabled/disable button
        public long snoozeUntil;

        public ItemStatusRequest(string command, ItemID itemID, ItemID itemID2, long snoozeUntil)
        {
            this.command = command;
            this.itemID = itemID;
            this.itemID2 = itemID2;
            this.snoozeUntil = snoozeUntil;
        }
    }
    //used by setup...
    [Serializable]
    public class ConfigHost
    {
        public enum ServerType
        {
            /// <summary>
            /// The values are given explicitly, so reordering or inserting members does not change
            /// the number any existing member stands for.
            /// </summary>
            XPE=1,
            XPServer=2,
            XPRecorder=3,
            XPTransact=4,
            /// <summary>The server at the top of a Central hierarchy; its disable state stays.</summary>
            ROOT=5,
            /// <summary>An item that is no server of its own.</summary>
            Virtual=6,
        };
        private Guid _guid;
        private string _addr;
        private string _port;
        private string _user;
        private string _pass;
        private string _iMuser;
        private string _iMpass;
        private string _iMport;
        private string _engineName;
        private string _path = "";
        private bool _eventEnable;
        private ServerType _serverType;
        private Guid _parentGuid;

        private bool _persistent;
        private System.Net.ICredentials _credentials;


        /// <summary>
        /// If engineName is null or empty it falls back to addr, so a host "host1" with no engine
        /// name shows as "host1". For XPServer the IS values are replaced by the Central ones.
        /// Hosts built here are persistent and have no ICredentials.
        /// </summary>
        public ConfigHost(Guid guid, string addr, string user, string pass, string port, string IMuser, string IMpass, string IMport, bool events, string engineName, ServerType serverType, string path)
        {
            _guid = guid;
            _addr = addr;
            _port = port;
            _user = user;
            _pass = pass;
            _iMuser = IMuser;
            _iMpass = IMpass;
            _iMport = IMport;
            _eventEnable = events;
            _engineName = engineName;
            if (_engineName == null) _engineName = "";
            _path = "";
            if ((_engineName == null) || (_engineName == "")) _engineName = addr;
            _serverType = serverType;
            _parentGuid = Guid.Empty;

            // a server uses the same credentials and port for both connections
            if (_serverType == ServerType.XPServer)
            {
                // The IMuser, IMpass and IMport arguments are discarded for this type.
                _iMuser = _user;
                _iMpass = _pass;
                _iMport = _port;
            }
            _path = path;

            _credentials = null;
            _persistent = true; //only store to file if true...
        }

        /// <summary>
        /// The first constructor runs with empty user, password and IS strings, so for XPServer the
        /// IS port still copies the port. Its settings are then overridden: the ICredentials object
        /// is kept and the host is marked non-persistent.
        /// </summary>
        public ConfigHost(Guid guid, string addr, string port, System.Net.ICredentials credentials, bool events, string engineName, ServerType serverType, string path)
            : this(guid, addr, "", "", port, "", "", "", events, engineName, serverType, path)
        {
            // overwrite credentials
            _credentials = credentials;
            _persistent = false;
        }


        /// <summary>
        /// Copies every setting from configHost except the guid, type and parent, and the parent is
        /// reset to Guid.Empty. Neither the engine-name fallback nor the XPServer credential copy
        /// runs again. A null configHost throws.
        /// </summary>
        public ConfigHost(Guid guid, ServerType serverType, ConfigHost configHost)
        {
            _guid = guid;
            _serverType = serverType;
            _addr = configHost.Address;
            _port = configHost.CentralPort;
            _user = configHost.CentralUser;
            _pass = configHost.CentralPassword;
            _iMuser = configHost.ISUser;
            _iMpass = configHost.ISPassword;
            _iMport = configHost.ISPort;
            _eventEnable = configHost.EventEnable;
            _engineName = configHost.EngineName;
            _path = configHost.Path;
            _parentGuid = Guid.Empty;

            _credentials = configHost.Credentials;
            _persistent = configHost.Persistent;
        }

        public virtual Guid GuidHost { get { return _guid; } set { _guid = value; } }
        public Guid GuidParent { get { return _parentGuid; } set { _parentGuid = value; } }
        public string Address { get { return _addr; } set { _addr = value; } }
        public string CentralUser { get { return _user; } set { _user = value; } }
        public string CentralPassword { get { return _pass; } set { _pass = value; } }
        public string CentralPort { get { return _port; } set { _port = value; } }
        /// <summary>
        /// Any parse failure gives 1237, including null, non-numeric text or a value outside the
        /// int range. For example "8080" gives 8080 and "abc" gives 1237.
        /// </summary>
        public int CentralPortInt
        {
            get
            {
                int port = 1237;
                try
                {
                    port = Int32.Parse(_port);
                }
                catch (Exception)
                {
                }
                return port;
            }
        }
        public string ISUser { get { return _iMuser; } set { _iMuser = value; } }
        public string ISPassword { get { return _iMpass; } set { _iMpass = value; } }
        public string ISPort { get { return _iMport; } set { _iMport = value; } }
        /// <summary>
        /// Uses the same pattern as CentralPortInt, but the default is 80.
        /// </summary>
        public int ISPortInt
        {
            get
            {
                int port = 80;
                try
                {
                    port = Int32.Parse(_iMport);
                }
                catch (Exception)
                {
                }
                return port;
            }
        }
        public bool EventEnable { get { return _eventEnable; } set { _eventEnable = value; } }
        public string EngineName { get { return _engineName; } set { _engineName = value; } }
        public string Path { get { return _path; } set { _path = value; } }
        public ServerType Type { get { return _serverType; } set { _serverType = value; } }

        public bool Persistent { get { return _persistent; } set { _persistent = value; } }

        /// <summary>
        /// Setting Credentials always clears Persistent. Set Persistent after Credentials if the
        /// host must still be stored.
        /// </summary>
        public System.Net.ICredentials Credentials { get { return _credentials; } set { _credentials = value; _persistent = false; } }
    }
}
