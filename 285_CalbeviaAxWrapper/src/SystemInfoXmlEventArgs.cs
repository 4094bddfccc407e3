using Calbevia.AxWrapper.Extensions;
using Calbevia.AxWrapper.Models;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Calbevia.AxWrapper
{
    /// <summary>
    /// With no class interface generated, COM clients reach members only through
    /// ISystemInfoXmlEventArgs, so its members are implemented explicitly below.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ISystemInfoXmlEventArgs))]
    [Guid("8f502831-c2df-4a74-886d-c6e82692fffa")]
    public class SystemInfoXmlEventArgs : AsyncEventArgs<string>, ISystemInfoXmlEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInfoXmlEventArgs"/> class.
        /// </summary>
        public SystemInfoXmlEventArgs() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInfoXmlEventArgs"/> class.
        /// </summary>
        /// <param name="serverInfo">The server information.</param>
        public SystemInfoXmlEventArgs(ServerInfo serverInfo)
        {
            ServerInfo = serverInfo;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInfoXmlEventArgs"/> class.
        /// </summary>
        /// <param name="serverInfo">The server information.</param>
        /// <param name="userState">State of the user.</param>
        public SystemInfoXmlEventArgs(ServerInfo serverInfo, object userState)
        {
            ServerInfo = serverInfo;
            UserState = userState;
        }
        /// <summary>
        /// Gets or sets the server information.
        /// </summary>
        /// <value>
        /// The server information.
        /// </value>
        public ServerInfo ServerInfo { get; set; }
        internal Task DoneTask { get; set; }
        IServerInfo ISystemInfoXmlEventArgs.ServerInfo => ServerInfo;
        /// <summary>
        /// COM clients see the exception and task as plain objects, so the interface exposes them
        /// untyped.
        /// </summary>
        object ISystemInfoXmlEventArgs.Exception => Exception;
        object ISystemInfoXmlEventArgs.Task => Task;
        IntPtr ISystemInfoXmlEventArgs.GetNativeWaitHandle()
        {
            // DoneTask must be set before a COM client asks for the wait handle, since the handle
            // comes from this task and it is not assigned here; the handle signals when the work
            // is done.
            return DoneTask.GetNativeWaitHandle();
        }
    }
}
