/*
 * Defines a serializable administration exception with default error code 69000, and with resource
 * message VMO69000 when it is created without a message.
 */
using System;

namespace VideoOS.Management.Server
{
    [System.Serializable]
    public class DirectoryInvalidException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault
        {
            // Used as the error code whenever no other code is set.
            get { return 69000; }
        }

        public DirectoryInvalidException()
            : base(Properties.VmoResources.VMO69000)
        {
        }

        /// <summary>
        /// Replaces the resource message with the caller's text while keeping the same default
        /// code.
        /// </summary>
        public DirectoryInvalidException(string message)
            : base(message)
        {
        }

        public DirectoryInvalidException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The serialization constructor lets the exception be rebuilt when it is deserialized, as
        /// [Serializable] exceptions require.
        /// </summary>
        protected DirectoryInvalidException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
