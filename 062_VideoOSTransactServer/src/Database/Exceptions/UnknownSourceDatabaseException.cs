using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Transact.Server.Database.Exceptions
{
    // Disable FxCop warning because these exceptions are caught internally, documented or just in debug mode
    // so we can ignore serialization, the standard constructors and the public
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Does not need to be serialized")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Extra constructors not required")]
    [SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic", Justification = "Exception should be handled internally")]
    internal class UnknownSourceDatabaseException : DatabaseException
    {
        /// <summary>
        /// Raised when a database operation refers to a source that the database does not know.
        /// Deriving from DatabaseException keeps it inside the shared handler.
        /// </summary>
        public UnknownSourceDatabaseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Wraps the lower-level failure that exposed the unknown source.
        /// </summary>
        public UnknownSourceDatabaseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
