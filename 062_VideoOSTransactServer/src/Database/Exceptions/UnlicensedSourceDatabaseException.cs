using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Transact.Server.Database.Exceptions
{
    // Disable FxCop warning because these exceptions are caught internally, documented or just in debug mode
    // so we can ignore serialization, the standard constructors and the public
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Does not need to be serialized")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Extra constructors not required")]
    [SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic", Justification = "Exception should be handled internally")]
    internal class UnlicensedSourceDatabaseException : DatabaseException
    {
        /// <summary>
        /// Raised when a source is known but not licensed. Catch it before DatabaseException if it
        /// needs different handling.
        /// </summary>
        public UnlicensedSourceDatabaseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Wraps the lower-level failure that exposed the missing license.
        /// </summary>
        public UnlicensedSourceDatabaseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
