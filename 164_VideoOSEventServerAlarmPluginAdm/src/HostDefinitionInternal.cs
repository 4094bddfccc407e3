/*
 * A plain holder for one host's connection details: id, address, port, credentials, engine name,
 * server type, parent id and whether it persists. The constructor copies each argument into its
 * settable property.
 */
using System;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
namespace VideoOS.EventServer.AlarmPlugin.Admin
{
    class HostDefinitionInternal
    {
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

        public Guid ID { get; set; }
        public string Addr { get; set; }
        public string Port { get; set; }
        public string User { get; set; }
        public string Pass { get; set; }
        public string EngineName { get; set; }
        public ServerTypeInternal ServerType { get; set; }
        public Guid ParentGuid { get; set; }
        public bool Persistent { get; set; }

        /// <summary>
        /// Values start at 1, so default(ServerTypeInternal) is 0 and matches no named member.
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
