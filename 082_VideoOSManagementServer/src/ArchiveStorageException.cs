using System;

using VideoOS.Management.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception thrown when there are an error when creating a new archive storage.
    /// </summary>
    [Serializable]
    public class ArchiveStorageCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// The sql error code.
        /// </summary>
        public const int SqlErrorCode = 60049;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // Matches the SqlError code, so an exception raised from the database and one
                // built directly report the same number.
                return ArchiveStorageCreationException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageCreationException"/> class.
        /// </summary>
        public ArchiveStorageCreationException(string name, string recordingStorageName) : base(ArchiveStorageCreationException.FormatMessage(name, recordingStorageName))
        {
            // The parameter indexes must match the placeholder order used in FormatMessage, with
            // the name first and the recording storage name second.
            this.MessageParameters.Add(0, new MessageParameter(0, "ArchiveName", name));
            this.MessageParameters.Add(1, new MessageParameter(1, "RecordingStorageName", recordingStorageName));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageCreationException"/> class.
        /// Based on <paramref name="databaseError"/> and <paramref name="ex"/>.
        /// </summary>
        [SqlError(ArchiveStorageCreationException.SqlErrorCode)]
        public ArchiveStorageCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"), databaseError.ExtractString("recordingStorageName"))
        {
        }

        private static string FormatMessage(string name, string recordingStorageName)
        {
            // Uses the invariant culture so the message is formatted the same way on every server
            // locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.VmoResources.VMO60049, name, recordingStorageName);
        }
    }

    /// <summary>
    /// Exception thrown when there is an error when renaming an archive storage.
    /// </summary>
    [Serializable]
    public class ArchiveStorageRenameException : AdministrationSubsystemException
    {
        /// <summary>
        /// The sql error code.
        /// </summary>
        public const int SqlErrorCode = 60050;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                return ArchiveStorageRenameException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageRenameException"/> class.
        /// </summary>
        public ArchiveStorageRenameException(string name, string recordingStorageName) : base(ArchiveStorageRenameException.FormatMessage(name, recordingStorageName))
        {
            // The rename error uses "Name" as its first parameter key, while the creation error
            // uses "ArchiveName".
            this.MessageParameters.Add(0, new MessageParameter(0, "Name", name));
            this.MessageParameters.Add(1, new MessageParameter(1, "RecordingStorageName", recordingStorageName));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageRenameException"/> class.
        /// Based on <paramref name="databaseError"/> and <paramref name="ex"/>.
        /// </summary>
        [SqlError(ArchiveStorageRenameException.SqlErrorCode)]
        public ArchiveStorageRenameException(DatabaseException ex, DatabaseError databaseError)
          : this(databaseError.ExtractString("name"), databaseError.ExtractString("recordingStorageName"))
        {
        }

        /// <summary>
        /// The second argument is filled from the recording storage name, even though the parameter
        /// here is named recordingServerName.
        /// </summary>
        private static string FormatMessage(string name, string recordingServerName)
        {
            // Uses the invariant culture so the message is formatted the same way on every server
            // locale.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.VmoResources.VMO60050, name, recordingServerName);
        }
    }

    /// <summary>
    /// Exception thrown when there is an error when updating an archive storage.
    /// </summary>
    [Serializable]
    public class ArchiveStorageUpdateException : AdministrationSubsystemException
    {
        /// <summary>
        /// The sql error code.
        /// </summary>
        public const int SqlErrorCode = 60051;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // Matches the SqlError code, so an exception raised from the database and one
                // built directly report the same number.
                return ArchiveStorageUpdateException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageUpdateException"/> class.
        /// </summary>
        public ArchiveStorageUpdateException() : base(Properties.VmoResources.VMO60051)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageUpdateException"/> class.
        /// Based on <paramref name="databaseError"/> and <paramref name="ex"/>.
        /// </summary>
        [SqlError(ArchiveStorageUpdateException.SqlErrorCode)]
        public ArchiveStorageUpdateException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    /// <summary>
    /// Thrown when trying to remove an archive storage that does not exist.
    /// </summary>
    [Serializable]
    public class RemoveNonExistingArchiveStorageException : AdministrationSubsystemException
    {
        /// <summary>
        /// The sql error code.
        /// </summary>
        public const int SqlErrorCode = 60052;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // Matches the SqlError code, so an exception raised from the database and one
                // built directly report the same number.
                return RemoveNonExistingArchiveStorageException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingArchiveStorageException"/> class.
        /// </summary>
        public RemoveNonExistingArchiveStorageException() : base(Properties.VmoResources.VMO60052)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveNonExistingArchiveStorageException"/> class.
        /// Based on <paramref name="databaseError"/> and <paramref name="ex"/>.
        /// </summary>
        [SqlError(RemoveNonExistingArchiveStorageException.SqlErrorCode)]
        public RemoveNonExistingArchiveStorageException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    /// <summary>
    /// Thrown when data in the archive storage is inconsistent.
    /// </summary>
    [Serializable]
    public class ArchiveStorageInformationException : AdministrationSubsystemException
    {
        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // There is no SqlError constructor, so this error is only ever raised from code,
                // never mapped from a database error.
                return 61105;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageInformationException"/> class.
        /// </summary>
        public ArchiveStorageInformationException() : base(Properties.VmoResources.VMO61105)
        {
        }
    }

    /// <summary>
    /// Exception thrown when archive storage couldn't be found when trying to enabled framerate reduction
    /// </summary>
    [Serializable]
    public class EnableFramerateReductionArchiveStorageNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// The sql error code.
        /// </summary>
        public const int SqlErrorCode = 60131;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // Matches the SqlError code, so an exception raised from the database and one
                // built directly report the same number.
                return EnableFramerateReductionArchiveStorageNotFoundException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnableFramerateReductionArchiveStorageNotFoundException"/> class.
        /// </summary>
        public EnableFramerateReductionArchiveStorageNotFoundException() : base(Properties.VmoResources.VMO60131)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnableFramerateReductionArchiveStorageNotFoundException"/> class.
        /// Based on <paramref name="databaseError"/> and <paramref name="ex"/>.
        /// </summary>
        [SqlError(EnableFramerateReductionArchiveStorageNotFoundException.SqlErrorCode)]
        public EnableFramerateReductionArchiveStorageNotFoundException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
    }

    /// <summary>
    /// Thrown when moving data to a new archive storage path is not supported.
    /// </summary>
    [Serializable]
    public class ArchiveStorageMovePathInvalidException : AdministrationSubsystemException
    {
        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // This error has no SqlError mapping, so it can only be thrown directly.
                return 60141;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageMovePathInvalidException"/> class.
        /// </summary>
        public ArchiveStorageMovePathInvalidException() : base(Properties.VmoResources.VMO60141)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageMovePathInvalidException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ArchiveStorageMovePathInvalidException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageMovePathInvalidException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public ArchiveStorageMovePathInvalidException(string message, Exception inner) : base(message, inner)
        {
        }


        /// <summary>
        /// Initializes a new instance of the ArchiveStorageMovePathInvalidException class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected ArchiveStorageMovePathInvalidException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }


    }

    /// <summary>
    /// Thrown when the path of a new archive storage is invalid.
    /// </summary>
    [Serializable]
    public class CreateArchiveStoragePathInvalidException : AdministrationSubsystemException
    {
        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // Thrown by CreateArchiveStorage when the recording server rejects the path.
                return 60153;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateArchiveStoragePathInvalidException"/> class.
        /// </summary>
        public CreateArchiveStoragePathInvalidException() : base(Properties.VmoResources.VMO60153)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateArchiveStoragePathInvalidException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public CreateArchiveStoragePathInvalidException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CreateArchiveStoragePathInvalidException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public CreateArchiveStoragePathInvalidException(string message, Exception inner) : base(message, inner)
        {
        }


        /// <summary>
        /// Initializes a new instance of the CreateArchiveStoragePathInvalidException class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected CreateArchiveStoragePathInvalidException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }


    }

    /// <summary>
    /// Raised when the database reports error 64002, and probably relates to the storage limit
    /// CreateArchiveStorage passes to the database.
    /// </summary>
    [Serializable]
    public class ArchiveStorageLimitException : AdministrationSubsystemException
    {
        /// <summary>
        /// The sql error code.
        /// </summary>
        public const int SqlErrorCode = 64002;

        /// <summary>
        /// Gets the default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get
            {
                // Matches the SqlError code, so an exception raised from the database and one
                // built directly report the same number.
                return ArchiveStorageLimitException.SqlErrorCode;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageLimitException"/> class.
        /// </summary>
        public ArchiveStorageLimitException() : base(Properties.VmoResources.VMO64002)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageLimitException"/> class.
        /// Based on <paramref name="databaseError"/> and <paramref name="ex"/>.
        /// </summary>
        [SqlError(ArchiveStorageLimitException.SqlErrorCode)]
        public ArchiveStorageLimitException(DatabaseException ex, DatabaseError databaseError) : this()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageLimitException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ArchiveStorageLimitException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageLimitException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The exception that is the cause of the current exception.</param>
        public ArchiveStorageLimitException(string message, Exception inner) : base(message, inner)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveStorageLimitException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        protected ArchiveStorageLimitException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }


    }
}
