/*
 * Event log entry for a failed login, holding the user's normalized name and its id.
 */
using VideoOS.IdentityServer.Entities;

namespace VideoOS.IdentityServer.EventLogs
{
    public class UserLoginFailed : EventLogModel
    {
        public UserLoginFailed(VmsUser user) : base(user.NormalizedUserName)
        {
            ObjectName = user.NormalizedUserName;
            ObjectId = user.Id;
        }
    }
}
