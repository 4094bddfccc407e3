using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// This exception is thrown in case of errors in the configuration of the database, eg. because a user has manipulated with the database directly, overwriting rows with wrong identifiers.
    /// </summary>
    [Serializable]
    public class SecurityDatabaseConfigExtraRowsException : SecuritySubsystemException
    {
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault {  get { return 61004; } }

        /// <summary>
        /// Default constructor - meant for the XML web service proxy generator.
        /// </summary>
        public SecurityDatabaseConfigExtraRowsException() : this(VmoResources.VMO61004) { }

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        /// <param name="message">Exception message to display to the user.</param>
        public SecurityDatabaseConfigExtraRowsException(string message) : base(message) {}

        /// <summary>
        /// Initializes an new exception based on the VMO exception provided.
        /// </summary>
        /// <param name="message">Exception message to display to the user.</param>
        /// <param name="inner">Previous exception that caused this exception to be thrown.</param>
        public SecurityDatabaseConfigExtraRowsException(string message, Exception inner) : base(message, inner) {}

        /// <summary>
        /// Special constructor for deserialization.
        /// </summary>
        protected SecurityDatabaseConfigExtraRowsException(SerializationInfo info, StreamingContext context) : base(info, context) {}
    }
}
