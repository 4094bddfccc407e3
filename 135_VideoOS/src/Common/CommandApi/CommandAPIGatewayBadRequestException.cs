using System;

namespace VideoOS.Common.CommandApi;

/// <summary>
/// Exception sending a bad request to the Command API Gateway.
/// </summary>
[Serializable]
public class CommandAPIGatewayBadRequestException : CommandAPIGatewayException
{
    /// <summary>
    /// Initializes a new instance of CommandAPIGatewayBadRequestException.
    /// </summary>
    public CommandAPIGatewayBadRequestException()
    {
    }

    /// <summary>
    /// Initializes a new instance of CommandAPIGatewayBadRequestException.
    /// </summary>
    /// <param name="message">A message how this exception occured.</param>
    public CommandAPIGatewayBadRequestException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of CommandAPIGatewayBadRequestException.
    /// </summary>
    /// <param name="message">A message how this exception occured.</param>
    /// <param name="inner">The inner exception</param>
    public CommandAPIGatewayBadRequestException(string message, Exception inner) : base(message, inner)
    {
    }
}
