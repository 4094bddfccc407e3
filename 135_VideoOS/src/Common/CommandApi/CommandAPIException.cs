using System;

namespace VideoOS.Common.CommandApi;

/// <summary>
/// Base exception for Command API exceptions.
/// </summary>
[Serializable]
public abstract class CommandAPIException : Exception
{
    /// <summary>
    /// Initializes a new instance of CommandAPIException.
    /// </summary>
    public CommandAPIException()
    {
    }

    /// <summary>
    /// Initializes a new instance of CommandAPIException.
    /// </summary>
    /// <param name="message">A message how this exception occured.</param>
    public CommandAPIException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of CommandAPIException.
    /// </summary>
    /// <param name="message">A message how this exception occured.</param>
    /// <param name="inner">The inner exception</param>
    public CommandAPIException(string message, Exception inner) : base(message, inner)
    {
    }
}
