/*
 * Accepts any user without checking it: Validate stores the user in the shared cache and returns
 * it, and GetUserId reads back from that cache by SID.
 */
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public sealed class NoValidation
    {
        private readonly IUserCache _userIdCache;

        public NoValidation(IUserCache userIdCache)
        {
            _userIdCache = userIdCache;
        }

        public IUser Validate(IUser userId)
        {
            _userIdCache.AddOrUpdateUser(userId);
            return userId;
        }

        public IUser GetUserId(string sid)
        {
            return _userIdCache.GetUser(sid);
        }
    }
}
