/*
 * Defines an internal exception for database errors, carrying either a message alone or a message
 * with a wrapped cause; the CODE_ANALYSIS symbol is defined so the SuppressMessage attributes
 * below are kept in the build.
 */
#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Transact.Server.Database.Exceptions
{
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Does not need to be serialized")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Extra constructors not required")]
    [SuppressMessage("Microsoft.Design", "CA1064:ExceptionsShouldBePublic", Justification = "Exception should be handled internally")]
    internal class TransactDatabaseException : System.Exception
    {
        public TransactDatabaseException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the lower-level failure as InnerException so its details survive.
        /// </summary>
        public TransactDatabaseException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
