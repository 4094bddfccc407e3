namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

/// <summary>
/// Represents errors that occur when deserializing the database connection parameters from registry.
/// </summary>
public class ConnectionStorageReadException : ConnectionStorageException
{
    public ConnectionStorageReadException(string message) : base(message)
    {
    }

    /// <summary>
    /// Keeps the inner exception, so the original cause stays reachable through InnerException.
    /// </summary>
    public ConnectionStorageReadException(string message, Exception ex) : base(message, ex)
    {
    }
}
