/*
 * Holds the connection details and placement of one host: its id, address, port, credentials,
 * engine name, server kind, parent id and a persistence flag, all set through one constructor and
 * left mutable afterwards.
 */
using System;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    class HostDefinitionInternal
    {
        public Guid ID { get; set; }

        public HostDefinitionInternal(Guid guid, string addr, string user, string pass, string port, string engineName, ServerTypeInternal serverType, Guid parentGuid, bool persistent)
        {
            ID = guid;
            Addr = addr;
            Port = port;
            User = user;
            Pass = pass;
            EngineName = engineName;
            ServerType = serverType;
            ParentGuid = parentGuid;
            Persistent = persistent;
        }

        public string Addr { get; set; }
        public string Port { get; set; }
        public string User { get; set; }
        public string Pass { get; set; }
        public string EngineName { get; set; }
        public ServerTypeInternal ServerType { get; set; }
        public Guid ParentGuid { get; set; }
        public bool Persistent { get; set; }

        /// <summary>
        /// The kinds start at 1, so a default (zero) ServerTypeInternal matches none of the named
        /// values.
        /// </summary>
        public enum ServerTypeInternal
        {
            XPE = 1,
            XPServer = 2,
            XPRecorder = 3,
            XPTransact = 4
        }
    }
}
