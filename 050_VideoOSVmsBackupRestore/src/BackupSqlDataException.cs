using System;
using System.Runtime.Serialization;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// A custom exception that is used to limit errors to only relevant.
    /// </summary>
    [Serializable]
    public class BackupSqlDataException : Exception
    {
        /// <summary>Initialize a new instance of the <see cref="T:System.Exception"></see> class with default properties.</summary>
        public BackupSqlDataException()
            : base() { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message.</summary>
        /// <param name="message">The message that describes the error. </param>
        public BackupSqlDataException(string message)
            : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner"></paramref> parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public BackupSqlDataException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data. </param>
        /// <param name="context">The contextual information about the source or destination. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="info"></paramref> is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        protected BackupSqlDataException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// A custom exception that is used to limit errors to only relevant.
    /// </summary>
    [Serializable]
    public class DatabaseInUseSqlException : Exception
    {
        /// <summary>Initialize a new instance of the <see cref="T:System.Exception"></see> class with default properties.</summary>
        public DatabaseInUseSqlException()
            : base() { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message.</summary>
        /// <param name="message">The message that describes the error. </param>
        public DatabaseInUseSqlException(string message)
            : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner"></paramref> parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public DatabaseInUseSqlException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data. </param>
        /// <param name="context">The contextual information about the source or destination. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="info"></paramref> is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        protected DatabaseInUseSqlException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Serializable, with the protected serialization constructor below, so instances can cross
    /// AppDomain or remoting boundaries without losing message and inner exception. Like the other
    /// exceptions in this file, it adds no fields, so the type alone tells callers the cause. Any
    /// fields added later would need to be written and read in the serialization constructor, or
    /// they are lost when the exception is serialized.
    /// </summary>
    [Serializable]
    public class ShareNotAvailableException : Exception
    {
        /// <summary>Initialize a new instance of the <see cref="T:System.Exception"></see> class with default properties.</summary>
        public ShareNotAvailableException()
            : base() { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message.</summary>
        /// <param name="message">The message that describes the error. </param>
        public ShareNotAvailableException(string message)
            : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner"></paramref> parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public ShareNotAvailableException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data. </param>
        /// <param name="context">The contextual information about the source or destination. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="info"></paramref> is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        protected ShareNotAvailableException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Same pattern as the others: a distinct type with the four standard exception constructors
    /// and no extra state, so callers can catch this case by type. Removing the SerializationInfo
    /// constructor would make deserialization of this type fail even though it is marked
    /// Serializable.
    /// </summary>
    [Serializable]
    public class ScriptingNotAvailableOnSqlServerException : Exception
    {
        /// <summary>Initialize a new instance of the <see cref="T:System.Exception"></see> class with default properties.</summary>
        public ScriptingNotAvailableOnSqlServerException()
            : base() { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message.</summary>
        /// <param name="message">The message that describes the error. </param>
        public ScriptingNotAvailableOnSqlServerException(string message)
            : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner"></paramref> parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public ScriptingNotAvailableOnSqlServerException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data. </param>
        /// <param name="context">The contextual information about the source or destination. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="info"></paramref> is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        protected ScriptingNotAvailableOnSqlServerException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// A custom exception that is used to limit errors to only relevant.
    /// </summary>
    [Serializable]
    public class UnknownRestoreException : Exception
    {
        /// <summary>Initialize a new instance of the <see cref="T:System.Exception"></see> class with default properties.</summary>
        public UnknownRestoreException()
            : base() { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message.</summary>
        /// <param name="message">The message that describes the error. </param>
        public UnknownRestoreException(string message)
            : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner"></paramref> parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public UnknownRestoreException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data. </param>
        /// <param name="context">The contextual information about the source or destination. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="info"></paramref> is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        protected UnknownRestoreException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// A custom exception that is used to limit errors to only relevant.
    /// </summary>
    [Serializable]
    public class SqlPermissionOnConnectException : Exception
    {
        /// <summary>Initialize a new instance of the <see cref="T:System.Exception"></see> class with default properties.</summary>
        public SqlPermissionOnConnectException()
            : base() { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message.</summary>
        /// <param name="message">The message that describes the error. </param>
        public SqlPermissionOnConnectException(string message)
            : base(message) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with a specified error message and a reference to the inner exception that is the cause of this exception.</summary>
        /// <param name="message">The error message that explains the reason for the exception. </param>
        /// <param name="inner">The exception that is the cause of the current exception. If the <paramref name="inner"></paramref> parameter is not null, the current exception is raised in a catch block that handles the inner exception.</param>
        public SqlPermissionOnConnectException(string message, Exception inner)
            : base(message, inner) { }

        /// <summary>Initializes a new instance of the <see cref="T:System.Exception"></see> class with serialized data.</summary>
        /// <param name="info">The object that holds the serialized object data. </param>
        /// <param name="context">The contextual information about the source or destination. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// 	<paramref name="info"></paramref> is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        protected SqlPermissionOnConnectException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
    }
}
