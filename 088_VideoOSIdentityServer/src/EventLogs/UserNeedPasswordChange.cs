/*
 * Event log entry for a user who must change password, holding its normalized name and its id.
 */
using VideoOS.IdentityServer.Entities;

namespace VideoOS.IdentityServer.EventLogs
{
    public class UserNeedPasswordChange : EventLogModel
    {
        public UserNeedPasswordChange(VmsUser user) : base(user.NormalizedUserName)
        {
            ObjectName = user.NormalizedUserName;
            ObjectId = user.Id;
        }
    }
}
