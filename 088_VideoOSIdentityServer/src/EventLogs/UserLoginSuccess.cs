/*
 * Event log entry for a successful login. It is built either from a user entity, taking its
 * normalized name, or from a name and id passed in directly.
 */
using VideoOS.IdentityServer.Entities;

namespace VideoOS.IdentityServer.EventLogs
{
    public class UserLoginSuccess : EventLogModel
    {
        public UserLoginSuccess(VmsUser user) : base(user.NormalizedUserName)
        {
            ObjectName = user.NormalizedUserName;
            ObjectId = user.Id;
        }

        public UserLoginSuccess(string username, string userId) : base(username)
        {
            ObjectName = username;
            ObjectId = userId;
        }
    }
}
