/*
 * Exception type with no data of its own: each of its three constructors passes the message and
 * inner exception, when given, to CommandAPIException.
 */
using System;

namespace VideoOS.Common.CommandApi;

[Serializable]
public class CommandApiDualAuthorizationRequiredException : CommandAPIException
{
    public CommandApiDualAuthorizationRequiredException()
    {
    }

    public CommandApiDualAuthorizationRequiredException(string message) : base(message)
    {
    }

    public CommandApiDualAuthorizationRequiredException(string message, Exception inner) : base(message, inner)
    {
    }
}
