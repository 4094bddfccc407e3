/*
 * Event log entry for a locked-out user, holding its normalized name and its id.
 */
using VideoOS.IdentityServer.Entities;

namespace VideoOS.IdentityServer.EventLogs
{
    public class UserLockedOut : EventLogModel
    {
        public UserLockedOut(VmsUser user) : base(user.NormalizedUserName)
        {
            ObjectName = user.NormalizedUserName;
            ObjectId = user.Id;
        }
    }
}
