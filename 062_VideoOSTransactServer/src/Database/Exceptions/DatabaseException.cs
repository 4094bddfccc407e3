using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Transact.Server.Database.Exceptions
{
    // Disable FxCop warning because these exceptions are caught internally, documented or just in debug mode
    // so we can ignore serialization, the standard constructors and the public
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Does not need to be serialized")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Extra constructors not required")]
    [SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic", Justification = "Exception should be handled internally")]
    internal class DatabaseException : Exception
    {
        /// <summary>
        /// Base type for the database errors, so callers can catch all of them with a single
        /// handler.
        /// </summary>
        public DatabaseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying exception as InnerException so the original cause survives
        /// wrapping.
        /// </summary>
        public DatabaseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
