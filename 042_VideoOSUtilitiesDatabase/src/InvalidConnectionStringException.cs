using System;

namespace VideoOS.Utilities.Database;

/// <summary>
/// A connection string, or the connection information it was built from, cannot be used.
/// </summary>
[Serializable]
public class InvalidConnectionStringException : Exception
{
    public InvalidConnectionStringException()
    {
    }

    public InvalidConnectionStringException(string message) : base(message)
    {
    }

    public InvalidConnectionStringException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
