/*
 * Exception for an unavailable management server service. It reports error code 60142 by default,
 * and its parameterless constructor uses the VMO60142 resource text as the message.
 */
using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    [Serializable]
    public class ManagementServerServiceUnavailableException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault => 60142; // $VMO60142$=60142 ErrID

        public ManagementServerServiceUnavailableException() : base(VmoResources.VMO60142)
        { }

        public ManagementServerServiceUnavailableException(string message) : base(message)
        { }

        public ManagementServerServiceUnavailableException(string message, Exception inner) : base(message, inner)
        { }

        /// <summary>
        /// Deserialization constructor that the [Serializable] type needs so instances can be
        /// rebuilt from SerializationInfo.
        /// </summary>
        protected ManagementServerServiceUnavailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
