/*
 * Database exception for operations attempted before the database is initialized; it carries only
 * a message.
 */
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Transact.Server.Database.Exceptions
{
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Extra constructors not required")]
    internal class DatabaseNotInitializedException : DatabaseException
    {
        public DatabaseNotInitializedException(string message) : base(message)
        {
        }
    }
}
