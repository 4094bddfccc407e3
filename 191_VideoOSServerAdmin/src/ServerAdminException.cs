using System;
using System.Runtime.Serialization;

namespace VideoOS.Server.Admin
{
    /// <exclude/>
    [Serializable]
    public class ServerAdminException : Exception
    {
        /// <exclude/>
        public ServerAdminException()
        { }

        /// <exclude/>
        public ServerAdminException(string message) : base(message)
        {
        }

        /// <exclude/>
        public ServerAdminException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <exclude/>
        protected ServerAdminException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
