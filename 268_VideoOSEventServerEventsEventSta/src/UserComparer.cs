/*
 * Treats two users as equal when name, SID and user type all match, and treats two nulls as equal.
 * Session resume uses it to check that a reconnecting client is the same user.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    using System.Collections.Generic;
    using VideoOS.Common.UserAuthentication;

    public class UserComparer : IEqualityComparer<IUser>
    {
        public bool Equals(IUser x, IUser y)
        {
            if (x == null)
            {
                return y == null;
            }
            if (y == null)
            {
                return false;
            }

            return x.Name == y.Name &&
                    x.Sid == y.Sid &&
                    x.Type == y.Type;
        }

        public int GetHashCode(IUser obj)
        {
            // Combines the same three fields that Equals compares, so users that compare equal
            // also hash alike.
            return obj.Name.GetHashCode() ^ 
                obj.Sid.GetHashCode() ^
                obj.Type.GetHashCode();
        }
    }
}
