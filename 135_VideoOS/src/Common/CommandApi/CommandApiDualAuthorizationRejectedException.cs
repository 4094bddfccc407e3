using System;

namespace VideoOS.Common.CommandApi;

/// <summary>
/// Exception which will be thrown (If your code did catch <see cref="CommandApiDualAuthorizationRequiredException"/> exception)
/// in case that the dual authorization process has been rejected.
/// </summary>
[Serializable]
public class CommandApiDualAuthorizationRejectedException : CommandAPIException
{
    /// <summary>
    /// Gets the reason <see cref="DualAuthorizationRejectReasonType"/> why the <see cref="DualAuthorizationRejectReasonType"/> request has been rejected.
    /// </summary>
    public DualAuthorizationRejectReasonType Reason { get; private set; }

    /// <summary>
    /// Constructor for the exception with a given reason but without a custom message.
    /// </summary>
    /// <param name="reason">The reason why the dual authorization process has been rejected.</param>
    public CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType reason)
    {
        // Only the reason is set; the message falls back to the default one built by Exception.
        Reason = reason;
    }

    /// <summary>
    /// Constructor for the exception with a given reason and additional custom message.
    /// </summary>
    /// <param name="reason">The reason why the dual authorization process has been rejected.</param>
    /// <param name="message">A custom message.</param>
    public CommandApiDualAuthorizationRejectedException(
        DualAuthorizationRejectReasonType reason,
        string message)
        : base(message)
    {
        // The reason is kept separately from the message, so callers can branch on it without
        // parsing the text.
        Reason = reason;
    }

    /// <summary>
    /// Constructor for the exception with a given reason and additional inner exception.
    /// </summary>
    /// <param name="reason">The reason why the dual authorization process has been rejected.</param>
    /// <param name="message">A custom message.</param>
    /// <param name="inner">The inner exception.</param>
    public CommandApiDualAuthorizationRejectedException(
        DualAuthorizationRejectReasonType reason,
        string message,
        Exception inner)
        : base(message, inner)
    {
        // Keeps the reason next to the inner exception, so the cause of the rejection and the
        // underlying failure both stay available.
        Reason = reason;
    }
}
