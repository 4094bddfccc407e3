/*
 * Read-only view of an identity provider failure: HTTP status, message, per-field error lists and
 * raw error text.
 */
using System.Collections.Generic;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public interface IIdpException
    {
        int StatusCode { get; }
        string Message { get; }
        IReadOnlyDictionary<string, string[]> Errors { get; }
        string ErrorResponse { get; }
    }
}
