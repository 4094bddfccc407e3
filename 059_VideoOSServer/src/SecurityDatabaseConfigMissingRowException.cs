using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception that is thrown if the database_config table contains fewer rows than expected
    /// </summary>
    [Serializable]
    public class SecurityDatabaseConfigMissingRowException : SecuritySubsystemException
    {
        /// <summary>
        /// The default error code for this exception
        /// </summary>
        protected override int ErrorCodeDefault => 61005;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityDatabaseConfigMissingRowException"/> class.
        /// </summary>
        public SecurityDatabaseConfigMissingRowException() : this(Properties.Resources.DatabaseConfigMissingRow)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityDatabaseConfigMissingRowException"/> class.
        /// </summary>
        public SecurityDatabaseConfigMissingRowException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityDatabaseConfigMissingRowException"/> class.
        /// </summary>
        public SecurityDatabaseConfigMissingRowException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityDatabaseConfigMissingRowException"/> class.
        /// </summary>
        protected SecurityDatabaseConfigMissingRowException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
