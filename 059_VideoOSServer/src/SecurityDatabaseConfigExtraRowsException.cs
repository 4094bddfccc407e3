using System;
using System.Runtime.Serialization;

using VideoOS.Management.Common;

namespace VideoOS.Server
{
    /// <summary>
    /// The exception that is thrown if the database_config table contains more rows than expected
    /// </summary>
    [Serializable]
    public class SecurityDatabaseConfigExtraRowsException : SecuritySubsystemException
    {
        /// <summary>
        /// The default error code for this exception
        /// </summary>
        protected override int ErrorCodeDefault => 61004;

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityDatabaseConfigExtraRowsException"/> class.
        /// </summary>
        public SecurityDatabaseConfigExtraRowsException() : this(Properties.Resources.DatabaseConfigExtraRows)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityDatabaseConfigExtraRowsException"/> class.
        /// </summary>
        public SecurityDatabaseConfigExtraRowsException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityDatabaseConfigExtraRowsException"/> class.
        /// </summary>
        public SecurityDatabaseConfigExtraRowsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityDatabaseConfigExtraRowsException"/> class.
        /// </summary>
        protected SecurityDatabaseConfigExtraRowsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
