namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// Represents errors that occur when deserializing/persisting the database connection parameters to/from registry.
/// </summary>
public class ConnectionStorageException : Exception
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionStorageException"/> class.
    /// </summary>
    public ConnectionStorageException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionStorageException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message that describes the error.</param>
    public ConnectionStorageException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectionStorageException"/> class with a specified error message
    /// and a reference to the inner exception that is the cause of this exception.
    /// </summary>
    /// <param name="message">The error message that explains the reason for the exception.</param>
    /// <param name="inner">The exception that is the cause of the current exception, or a <c>null</c> reference if no inner exception is specified.</param>
    public ConnectionStorageException(string message, Exception inner) : base(message, inner)
    {
    }
}
