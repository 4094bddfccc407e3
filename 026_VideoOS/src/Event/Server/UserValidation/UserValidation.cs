/*
 * Abstract base for validation services: subclasses supply Start and Close, and reach the identity
 * cache handed to the constructor through the protected UserIdCache property.
 */
using VideoOS.EventServer.UserValidation;

namespace VideoOS.Event.Server.UserValidation
{
    public abstract class UserValidation
    {
        private IUserIdCache _userIdCache;

        public UserValidation(IUserIdCache userIdCache)
        {
            _userIdCache = userIdCache;
        }

        public abstract void Start();

        public abstract void Close();

        protected IUserIdCache UserIdCache => _userIdCache;
    }

}
