using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// When an exception occurs during a database operation related to the backup scripts, thie exception is to be thrown. 
    /// </summary>
    [Serializable]
    public class BackupSqlDataException : Exception
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public BackupSqlDataException()
        {
        }

        /// <summary>
        /// Constructor for BackupSqlDataException
        /// </summary>
        /// <param name="message">exception message</param>
        public BackupSqlDataException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for BackupSqlDataException
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="inner">inner exception</param>
        public BackupSqlDataException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for BackupSqlDataException
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected BackupSqlDataException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// When an exception occurs during a database operation, when the database seems to be in use, thie exception is to be thrown. 
    /// </summary>
    [Serializable]
    public class DatabaseInUseSqlException : Exception
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public DatabaseInUseSqlException()
        {
        }

        /// <summary>
        /// Constructor for DatabaseInUseSqlException
        /// </summary>
        /// <param name="message">exception message</param>
        public DatabaseInUseSqlException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for DatabaseInUseSqlException
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="inner">inner exception</param>
        public DatabaseInUseSqlException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for DatabaseInUseSqlException
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DatabaseInUseSqlException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// When an exception occurs during a database operation when the backup/restore folder is beeing set as a SQL backup folder, thie exception is to be thrown. 
    /// </summary>
    [Serializable]
    public class ShareNotAvailableException : Exception
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public ShareNotAvailableException()
        {
        }

        /// <summary>
        /// Constructor for ShareNotAvailableException
        /// </summary>
        /// <param name="message">exception message</param>
        public ShareNotAvailableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for ShareNotAvailableException
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="inner">inner exception</param>
        public ShareNotAvailableException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for ShareNotAvailableException
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ShareNotAvailableException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// When an exception occurs during a database operation when scripting related procedures are missing, thie exception is to be thrown. 
    /// </summary>
    [Serializable]
    public class ScriptingNotAvailableOnSqlServerException : Exception
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public ScriptingNotAvailableOnSqlServerException()
        {
        }

        /// <summary>
        /// Constructor for ScriptingNotAvailableOnSqlServerException
        /// </summary>
        /// <param name="message">exception message</param>
        public ScriptingNotAvailableOnSqlServerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for ScriptingNotAvailableOnSqlServerException
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="inner">inner exception</param>
        public ScriptingNotAvailableOnSqlServerException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for ScriptingNotAvailableOnSqlServerException
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ScriptingNotAvailableOnSqlServerException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }


    /// <summary>
    /// Unclassified at the moment.
    /// </summary>
    [Serializable]
    public class UnknownRestoreException : Exception
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public UnknownRestoreException()
        {
        }

        /// <summary>
        /// Constructor for UnknownRestoreException
        /// </summary>
        /// <param name="message">exception message</param>
        public UnknownRestoreException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor for UnknownRestoreException
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="inner">inner exception</param>
        public UnknownRestoreException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Constructor for UnknownRestoreException
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected UnknownRestoreException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }
    }
}
