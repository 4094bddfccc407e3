/*
 * Describes error responses that carry field names mapped to lists of messages.
 */
using System.Collections.Generic;

namespace VideoOS.IdentityServer.Model.Responses
{
    public interface IErrorResponse
    {
        public IReadOnlyDictionary<string, string[]> Errors { get; set;}
    }
}
