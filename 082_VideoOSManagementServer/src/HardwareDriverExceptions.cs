namespace VideoOS.Management.Server
{
    using System;
    using System.Runtime.Serialization;
    using VideoOS.Management.Server.Properties;

    /// <summary>
    /// Raised if an error occurs when SQL Server is queried for hardware drivers (internal only)
    /// </summary>
    [Serializable]
    public class HardwareDriverQueryException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error number raised by the database. The SqlError attribute below maps it to this
        /// exception.
        /// </summary>
        public const int SqlErrorCode = 60081;

        /// <summary>
        /// Error code default.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return SqlErrorCode;
            }
        }

        /// <summary>
        /// Default construction with message.
        /// </summary>
        public HardwareDriverQueryException()
            : base(VmoResources.VMO60081)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareDriverQueryException class from a database error.
        /// </summary>
        /// <param name="ex">DatabaseException</param>
        /// <param name="databaseError">A databaseError</param>
        [SqlError(SqlErrorCode)]
        public HardwareDriverQueryException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this()
        {
        }
    }

    /// <summary>
    /// Raised if driver number could not be resolved to a driver object.
    /// </summary>
    [Serializable]
    public class HardwareDriverNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error number from Sql server.
        /// </summary>
        public const int SqlErrorCode = 60157;

        /// <summary>
        /// Error code default.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // The error code is fixed at 60157 for every constructor, including those that
                // take a custom message.
                return HardwareDriverNotFoundException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Default construction with message.
        /// </summary>
        public HardwareDriverNotFoundException()
            : this(VmoResources.VMO60157)
        {
        }

        /// <summary>
        /// Construction with message
        /// </summary>
        /// <param name="message">the exception message</param>
        public HardwareDriverNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Construction with message
        /// </summary>
        /// <param name="message">the exception message</param>
        /// <param name="inner">the inner exception</param>
        public HardwareDriverNotFoundException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareDriverNotFoundException class. This
        /// constructor is used when deserializing this type of exception.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected HardwareDriverNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
