using System;

namespace VideoOS.Common.CommandApi;

/// <summary>
/// Exceptions communicating with Command API Gateway.
/// </summary>
[Serializable]
public class CommandAPICommunicationException : CommandAPIException
{
    /// <summary>
    /// Error number returned.
    /// </summary>
    public int ErrorNumber;

    /// <summary>
    /// Initializes a new instance of CommandAPICommunicationException.
    /// </summary>
    public CommandAPICommunicationException()
    {
    }

    /// <summary>
    /// Initializes a new instance of CommandAPICommunicationException.
    /// </summary>
    /// <param name="message">A message how this exception occured.</param>
    public CommandAPICommunicationException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of CommandAPICommunicationException.
    /// </summary>
    /// <param name="message">A message how this exception occured.</param>
    /// <param name="inner">The inner exception</param>
    public CommandAPICommunicationException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    ///  Sub-Error number returned.
    /// </summary>
    public int SubErrorNumber { get; set; }
}
