namespace VideoOS.Management.Server
{
    using System;
    using System.Runtime.Serialization;
    using VideoOS.Management.Server.Properties;

    /// <summary>
    /// Raised if an error occurs when SQL Server is queried for hardware
    /// </summary>
    [Serializable]
    public class HardwareUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code default.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This is the default code only; the database-error constructor replaces it with
                // the actual error number.
                return 60058;
            }
        }



        /// <summary>
        /// Construction from a database error.
        /// </summary>
        /// <param name="ex">DatabaseException</param>
        /// <param name="databaseError">A databaseError</param>
        [SqlError(60058)]
        [SqlError(60245)]
        [SqlError(60246)]
        public HardwareUpdateException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            // databaseError is dereferenced in the chained constructor call before this check
            // runs, so a null value fails there first.
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            this.ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Default construction with message.
        /// </summary>
        public HardwareUpdateException()
            : base(VmoResources.VMO60058)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareUpdateException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        public HardwareUpdateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareUpdateException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        /// <param name="inner">A inner exception.</param>
        public HardwareUpdateException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareUpdateException class. This
        /// constructor is used when deserializing this type of exception.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected HardwareUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Raised if an error occurs when hardware is deleted (internal only)
    /// </summary>
    [Serializable]
    public class HardwareDeleteException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60082;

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
        /// Initializes a new instance of the HardwareDeleteException class from a database error.
        /// </summary>
        /// <param name="ex">DatabaseException</param>
        /// <param name="databaseError">A databaseError</param>
        [SqlError(SqlErrorCode)]
        public HardwareDeleteException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this()
        {
        }

        /// <summary>
        /// Default construction with message.
        /// </summary>
        public HardwareDeleteException()
            : base(VmoResources.VMO60082)
        {
        }
    }

    /// <summary>
    /// Raised if there is a tentative to create a Hardware object that is associated with a 
    /// Recording Server that doesn't exist anymore in the Configuration DB
    /// </summary>
    [Serializable]
    public class HardwareCreateUnknownRecordingServerException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60083;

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
        public HardwareCreateUnknownRecordingServerException()
            : base(VmoResources.VMO60083)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the HardwareCreateUnknownRecordingServerException class from a database error.
        /// </summary>
        /// <param name="ex">DatabaseException</param>
        /// <param name="databaseError">A databaseError</param>
        [SqlError(SqlErrorCode)]
        public HardwareCreateUnknownRecordingServerException (VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError) : this()
        {
        }
    }

    /// <summary>
    /// Raised if hardware id could not be resolved to a configured hardware object.
    /// </summary>
    [Serializable]
    public class HardwareNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code default.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return 60045;
            }
        }

        /// <summary>
        /// Construction from a database error.
        /// </summary>
        /// <param name="ex">DatabaseException</param>
        /// <param name="databaseError">A databaseError</param>
        [SqlError(60045)]
        [SqlError(60247)]
        public HardwareNotFoundException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            // This check runs after FormatMessage has already been called on the same object.
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }
        
            this.ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Default construction with message.
        /// </summary>
        public HardwareNotFoundException()
            : base(VmoResources.VMO60045)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareNotFoundException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        public HardwareNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareNotFoundException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        /// <param name="inner">A inner exception.</param>
        public HardwareNotFoundException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareNotFoundException class. This
        /// constructor is used when deserializing this type of exception.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected HardwareNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Raised if hardware was not moved
    /// </summary>
    [Serializable]
    public class HardwareNotMovedException : AdministrationSubsystemException
    {
        protected override int ErrorCodeDefault
        {
            get
            {
                return 60297;
            }
        }

        /// <summary>
        /// The single database error number mapped here; ErrorCode is then set from the error
        /// itself.
        /// </summary>
        [SqlError(60297)]
        public HardwareNotMovedException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this(databaseError.FormatMessage(), ex)
        {
            if (databaseError == null)
            {
                throw new ArgumentNullException("databaseError");
            }

            this.ErrorCode = databaseError.Number;
        }

        public HardwareNotMovedException()
            : base(VmoResources.VMO60297)
        {
        }

        public HardwareNotMovedException(string message)
            : base(message)
        {
        }

        public HardwareNotMovedException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        protected HardwareNotMovedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Raised if the update happens on an outdated version of the system configuration.
    /// </summary>
    [Serializable]
    public class HardwareNotRecentVersionException : AdministrationSubsystemException
    {
        public const int SqlErrorCode = 60338;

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
        public HardwareNotRecentVersionException()
            : base(VmoResources.VMO60338)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareNotRecentVersionException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        public HardwareNotRecentVersionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareNotRecentVersionException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        /// <param name="inner">A inner exception.</param>
        public HardwareNotRecentVersionException(string message, System.Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareNotRecentVersionException class from a database error.
        /// </summary>
        /// <param name="ex">DatabaseException</param>
        /// <param name="databaseError">A databaseError</param>
        [SqlError(SqlErrorCode)]
        public HardwareNotRecentVersionException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : this()
        {
        }

        /// <summary>
        /// Initializes a new instance of the HardwareNotRecentVersionException class. This
        /// constructor is used when deserializing this type of exception.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected HardwareNotRecentVersionException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Raised if media device to restrict
    /// </summary>
    [Serializable]
    public sealed class RestrictedMediaFailedException : System.Exception
    {
        /// <summary>
        /// Default construction.
        /// </summary>
        public RestrictedMediaFailedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestrictedMediaFailedException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        public RestrictedMediaFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestrictedMediaFailedException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        /// <param name="inner">A inner exception.</param>
        public RestrictedMediaFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestrictedMediaFailedException class. This
        /// constructor is used when deserializing this type of exception.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        private RestrictedMediaFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Raised if media device to restrict
    /// </summary>
    [Serializable]
    public sealed class RestrictedMediaDevicesFailedException : System.Exception
    {
        /// <summary>
        /// Default construction.
        /// </summary>
        public RestrictedMediaDevicesFailedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestrictedMediaDevicesFailedException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        public RestrictedMediaDevicesFailedException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestrictedMediaDevicesFailedException class.
        /// </summary>
        /// <param name="message">A string that describes the error.</param>
        /// <param name="inner">A inner exception.</param>
        public RestrictedMediaDevicesFailedException(string message, System.Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestrictedMediaDevicesFailedException class. This
        /// constructor is used when deserializing this type of exception.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        private RestrictedMediaDevicesFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
