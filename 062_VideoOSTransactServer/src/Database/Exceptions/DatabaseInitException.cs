/*
 * Database exception with a read-only Retry flag, set by either constructor, telling whether
 * initialization may be attempted again; the message and inner exception pass unchanged to
 * DatabaseException.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Transact.Server.Database.Exceptions
{
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Extra constructors not needed")]
    internal class DatabaseInitException : DatabaseException
    {
        public DatabaseInitException(bool retry, string message) : base(message)
        {
            Retry = retry;
        }

        public DatabaseInitException(bool retry, string message, Exception innerException) : base(message, innerException)
        {
            Retry = retry;
        }

        public bool Retry { get; private set; }
    }
}
