/*
 * Event log entry for a password change, using the user's normalized name as both acting user and
 * object name.
 */
using VideoOS.IdentityServer.Entities;

namespace VideoOS.IdentityServer.EventLogs
{
    public class UserChangePasswordSuccess : EventLogModel
    {
        public UserChangePasswordSuccess(VmsUser user) : base(user.NormalizedUserName)
        {
            ObjectName = user.NormalizedUserName;
            ObjectId = user.Id;
        }
    }
}
