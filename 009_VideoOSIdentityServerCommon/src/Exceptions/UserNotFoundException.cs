/*
 * A 404 for a missing user. The base constructor accepts a null body, so this null check runs only
 * afterwards and then throws ArgumentNullException.
 */
using System;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public class UserNotFoundException : NotFoundException
    {
        internal UserNotFoundException(ErrorResponse errors)
            : base(errors)
        {
            if (errors == null) 
                throw new ArgumentNullException(nameof(errors));
        }
    }
}
