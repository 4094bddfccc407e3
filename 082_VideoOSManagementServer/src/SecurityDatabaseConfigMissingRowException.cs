using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown in case of errors in the configuration of the database, eg. because a user has manipulated with the database directly, removing relevant rows for e.g. relations.
    /// </summary>
    [Serializable]
    public class SecurityDatabaseConfigMissingRowException : SecuritySubsystemException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault {  get { return 61005; } }

        /// <summary>
        /// Default constructor - meant for the XML web service proxy generator.
        /// </summary>
        public SecurityDatabaseConfigMissingRowException() : this(VmoResources.VMO61005) { }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        /// <param name="message">Exception message to display to the user.</param>
        public SecurityDatabaseConfigMissingRowException(string message) : base(message) {}

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        /// <param name="message">Exception message to display to the user.</param>
        /// <param name="inner">Previous exception that caused this exception to be thrown.</param>
        public SecurityDatabaseConfigMissingRowException(string message, Exception inner) : base(message, inner) {}

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected SecurityDatabaseConfigMissingRowException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
