using System;
using System.Globalization;
using System.Runtime.Serialization;

using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception that occurs when the insert of a ViewItem failed.
    /// </summary>
    [Serializable]
    public class ViewItemCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the sql error value.
        /// </summary>
        public const int SqlErrorCode = 60218;
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The error code equals the SQL error number the class is mapped to through
            // SqlErrorAttribute.
            get
            {
                return ViewItemCreationException.SqlErrorCode;
            }
        }
        /// <summary>
        /// Constructor that creates a new instance with just the default message.
        /// </summary>
        public ViewItemCreationException()
            : base()
        {
        }

        /// <summary>
        /// Constructor that creates a new instance with an Id.
        /// </summary>
        public ViewItemCreationException(string id)
            : base(ViewItemCreationException.FormatMessage(id))
        {
            // Key and index 0 match the single placeholder filled by FormatMessage, so clients can
            // rebuild the localized text.
            this.MessageParameters.Add(0, new VideoOS.Management.Common.MessageParameter(0, "id", id));
        }

        /// <summary>
        /// Constructor that stores an inner exception.
        /// </summary>
        /// <param name="message">The message for the exception</param>
        /// <param name="inner">The exception that occured</param>
        public ViewItemCreationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor that is used during deserialization when this exception has been sent over 
        /// the net.
        /// </summary>
        /// <param name="info">The serialization information</param>
        /// <param name="context">The streaming context</param>
        protected ViewItemCreationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Converts a DatabaseException into an exception of this type.
        /// If the DatabaseException does not contain any relevant information this constructor
        /// will make the DatabaseException a InnerException of itself and skip its own construction.
        /// </summary>
        /// <param name="ex">The original exception</param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public ViewItemCreationException(DatabaseException ex, DatabaseError databaseError)
            : this((databaseError).ExtractString("id"))
        {
        }

        private static string FormatMessage(string name)
        {
            // InvariantCulture keeps the formatted message the same regardless of the server's
            // culture.
            return string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60218, name);
        }
    }

    /// <summary>
    /// Exception that occurs when the update of a ViewItem failed.
    /// </summary>
    [Serializable]
    public class ViewItemUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// This is the sql error value.
        /// </summary>
        public const int SqlErrorCode = 60219;
        /// <summary>
        /// Default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // The error code equals the SQL error number the class is mapped to through
            // SqlErrorAttribute.
            get
            {
                return ViewItemUpdateException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Constructor that creates a new instance with just the default message.
        /// </summary>
        public ViewItemUpdateException()
            : this(Properties.VmoResources.VMO60219)
        {
        }

        /// <summary>
        /// Constructor that creates a new instance with a message.
        /// </summary>
        public ViewItemUpdateException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor that stores an inner exception.
        /// </summary>
        /// <param name="message">The message for the exception</param>
        /// <param name="inner">The exception that occured</param>
        public ViewItemUpdateException(string message, Exception inner)
            : base(message, inner)
        {
        }
        /// <summary>
        /// Constructor that is used during deserialization when this exception has been sent over 
        /// the net.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ViewItemUpdateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Converts a DatabaseException into an exception of this type.
        /// If the DatabaseException does not contain any relevant information this constructor
        /// will make the DatabaseException a InnerException of itself and skip its own construction.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="databaseError"></param>
        [SqlError(SqlErrorCode)]
        public ViewItemUpdateException(DatabaseException ex, DatabaseError databaseError)
            : this()
        {
        }
    }
}
