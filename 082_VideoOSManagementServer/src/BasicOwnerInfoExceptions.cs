using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    #region BasicOwnerInfo related

    /// <summary>
    /// Thrown when a BasicOwnerInfo does not exist.
    /// </summary>
    [Serializable]
    internal class BasicOwnerInfoNotExistException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for this specific exception
        /// </summary>
        public const int SqlErrorCode = 60455;
        /// <summary>
        /// Default implementation for error code, all exceptions in this file overrides
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Each exception here returns its own SqlErrorCode as its default error code.
            get { return BasicOwnerInfoNotExistException.SqlErrorCode; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BasicOwnerInfoNotExistException() :
            base(Properties.VmoResources.VMO60455)
        {
        }

        /// <summary>
        /// Constructor used when data is unexpectedly missing
        /// </summary>
        /// <param name="ex">Exception that occured trying to access the basicOwnerInfo</param>
        /// <param name="databaseError">The database error containing info about the basicOwnerInfo</param>
        [SqlError(BasicOwnerInfoNotExistException.SqlErrorCode)]
        public BasicOwnerInfoNotExistException(DatabaseException ex, DatabaseError databaseError) :
            this()
        {
        }

        /// <summary>
        /// Constructor used when deserializing.
        /// </summary>
        /// <param name="context">Source and Destination.</param> 
        /// <param name="info">Object that describes a serialized object.</param>
        protected BasicOwnerInfoNotExistException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    /// <summary>
    /// Thrown when creating a BasicOwnerInfo fails.
    /// </summary>
    [Serializable]
    internal class BasicOwnerInfoCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for this specific exception
        /// </summary>
        public const int SqlErrorCode = 60451;
        /// <summary>
        /// Default implementation for error code, all exceptions in this file overrides
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return BasicOwnerInfoCreationException.SqlErrorCode; }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public BasicOwnerInfoCreationException()
        {
        }

        /// <summary>
        /// Constructor used by the throwing code.
        /// </summary>
        public BasicOwnerInfoCreationException(string id) :
            base(FormatMessage(id))
        {
            // The id is also kept as message parameter 0, so consumers can rebuild the message
            // without parsing the text.
            MessageParameters.Add(0, new MessageParameter(0, "Id", id));
        }

        /// <summary>
        /// Constructor used when converting a database error.
        /// </summary>
        /// <param name="ex">Exception that occured inserting new basicowner.</param>
        /// <param name="databaseError">Information about the database error.</param>
        [SqlError(BasicOwnerInfoCreationException.SqlErrorCode)]
        public BasicOwnerInfoCreationException(DatabaseException ex, DatabaseError databaseError) :
            this(databaseError.ExtractString("Id"))
        {
        }

        /// <summary>
        /// Constructor with message and inner exception.
        /// </summary>
        /// <param name="message">Hardcoded error message</param>
        /// <param name="inner">Contained exception</param>
        public BasicOwnerInfoCreationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor used when deserializing.
        /// </summary>
        /// <param name="context">Source and Destination.</param> 
        /// <param name="info">Object that describes a serialized object.</param>
        protected BasicOwnerInfoCreationException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        private static string FormatMessage(string id)
        {
            // Formatted with the invariant culture; the resource text is expected to hold the id
            // as placeholder {0}.
            return string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO60451, id);
        }
    }

    /// <summary>
    /// We don't distinguish between different update errors. 
    /// </summary>
    [Serializable]
    internal class BasicOwnerInfoUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for this specific exception
        /// </summary>
        public const int SqlErrorCode = 60452;
        /// <summary>
        /// Default implementation for error code, all exceptions in this file overrides
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return BasicOwnerInfoUpdateException.SqlErrorCode; }
        }

        /// <summary>
        /// Constructor for the only BasicOwnerInfo update exception
        /// </summary>
        public BasicOwnerInfoUpdateException() :
            base(Properties.VmoResources.VMO60452)
        {
        }

        /// <summary>
        /// Constructor used when the model allows us to know the most likely reason for update to have failed, and we can convert database exception to model exception
        /// </summary>
        /// <param name="ex">Exception occured during unexpected database error, that we couldn't predict, when attempting to update a BasicOwnerInfo.</param>
        /// <param name="databaseError">Contains information about the database error that occured <seealso cref="VideoOS.Utilities.Database.DatabaseError"/></param>
        [SqlError(BasicOwnerInfoUpdateException.SqlErrorCode)]
        public BasicOwnerInfoUpdateException(DatabaseException ex, DatabaseError databaseError) :
            this()
        {
        }

        /// <summary>
        /// Constructor used when deserializing.
        /// </summary>
        /// <param name="context">Source and Destination.</param> 
        /// <param name="info">Object that describes a serialized object.</param>
        protected BasicOwnerInfoUpdateException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    /// <summary>
    /// We don't distinguish between different delete reasons.
    /// </summary>
    [Serializable]
    internal class BasicOwnerInfoDeleteException : AdministrationSubsystemException
    {
        /// <summary>
        /// SQL error code for this specific exception
        /// </summary>
        public const int SqlErrorCode = 60454;
        /// <summary>
        /// Default implementation for error code, all exceptions in this file overrides
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return BasicOwnerInfoDeleteException.SqlErrorCode; }
        }

        /// <summary>
        /// Constructor for the only BasicOwnerInfo delete exception
        /// </summary>
        public BasicOwnerInfoDeleteException() :
            base(Properties.VmoResources.VMO60454)
        {
        }

        /// <summary>
        /// Constructor used when the model allows us to know the most likely reason for delete to have failed, and we can convert database exception to model exception
        /// </summary>
        /// <param name="ex">Exception occured during unexpected database error, that we couldn't predict, when attempting to delete a BasicOwnerInfo.</param>
        /// <param name="databaseError">Contains information about the database error that occured <seealso cref="VideoOS.Utilities.Database.DatabaseError"/></param>
        [SqlError(BasicOwnerInfoDeleteException.SqlErrorCode)]
        public BasicOwnerInfoDeleteException(DatabaseException ex, DatabaseError databaseError) :
            this()
        {
        }

        /// <summary>
        /// Constructor used when deserializing.
        /// </summary>
        /// <param name="context">Source and Destination.</param> 
        /// <param name="info">Object that describes a serialized object.</param>
        protected BasicOwnerInfoDeleteException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    #endregion
}
