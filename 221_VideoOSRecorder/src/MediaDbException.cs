using System;
using System.Runtime.Serialization;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// The exception that is thrown when there is an error with the media database.
    /// </summary>
    [Serializable]
    public class MediaDbException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MediaDbException"/> class.
        /// </summary>
        public MediaDbException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaDbException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public MediaDbException(string message)
           : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaDbException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public MediaDbException(string message, Exception inner)
           : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaDbException"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected MediaDbException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when the database has been stopped.
    /// </summary>
    [Serializable]
    public class DatabaseStoppedException : MediaDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseStoppedException"/> class.
        /// </summary>
        public DatabaseStoppedException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseStoppedException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public DatabaseStoppedException(string message)
           : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseStoppedException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public DatabaseStoppedException(string message, Exception inner)
           : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseStoppedException"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected DatabaseStoppedException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when there is an error with the database connection.
    /// </summary>
    [Serializable]
    public class InvalidDatabaseConnectionException : MediaDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDatabaseConnectionException"/> class.
        /// </summary>
        public InvalidDatabaseConnectionException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDatabaseConnectionException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public InvalidDatabaseConnectionException(string message)
           : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDatabaseConnectionException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public InvalidDatabaseConnectionException(string message, Exception inner)
           : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidDatabaseConnectionException"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected InvalidDatabaseConnectionException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when there is an error creating a table.
    /// </summary>
    [Serializable]
    public class CreateTableException : MediaDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTableException"/> class.
        /// </summary>
        public CreateTableException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTableException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public CreateTableException(string message)
           : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTableException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public CreateTableException(string message, Exception inner)
           : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTableException"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected CreateTableException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when there is an error opening a table.
    /// </summary>
    [Serializable]
    public class OpenTableException : MediaDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTableException"/> class.
        /// </summary>
        public OpenTableException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTableException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public OpenTableException(string message)
           : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTableException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public OpenTableException(string message, Exception inner)
           : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenTableException"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected OpenTableException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when there is an error adding a database.
    /// </summary>
    [Serializable]
    public class AddDatabaseException : MediaDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddDatabaseException"/> class.
        /// </summary>
        public AddDatabaseException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDatabaseException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public AddDatabaseException(string message)
           : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDatabaseException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public AddDatabaseException(string message, Exception inner)
           : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddDatabaseException"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected AddDatabaseException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }

    /// <summary>
    /// The exception that is thrown when applying a sticker fails.
    /// </summary>
    [Serializable]
    public class FailedApplyStickerException : MediaDbException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailedApplyStickerException"/> class.
        /// </summary>
        public FailedApplyStickerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailedApplyStickerException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        public FailedApplyStickerException(string message)
           : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailedApplyStickerException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
        public FailedApplyStickerException(string message, Exception inner)
           : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailedApplyStickerException"/> class.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        protected FailedApplyStickerException(SerializationInfo info, StreamingContext context)
           : base(info, context)
        {
        }
    }
}
