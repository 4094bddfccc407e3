/*
 * Not-found failure for an admin identity: reports 404 through NotFoundException, and rejects a
 * null error body after the base constructor has run.
 */
using System;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class AdminIdentityNotFoundException : NotFoundException
    {
        internal AdminIdentityNotFoundException(int statusCode, ErrorResponse errors)
            : base(errors)
        {
            if (errors == null)
                throw new ArgumentNullException(nameof(errors));
        }
    }
}
