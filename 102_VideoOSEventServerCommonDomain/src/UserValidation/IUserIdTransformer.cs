/*
 * Maps a sequence of users to another sequence, with an inSession flag passed alongside.
 */
#region

using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;

#endregion

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public interface IUserIdTransformer
    {
        IEnumerable<IUser> Transform(IEnumerable<IUser> userIds, bool inSession);
    }
}
