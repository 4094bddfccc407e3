/*
 * Two event log entries for a user created or updated by automatic provisioning. Both record the
 * normalized user name as acting user and object name, and the user id as object id.
 */
using VideoOS.IdentityServer.Entities;

namespace VideoOS.IdentityServer.EventLogs
{
    public class AutoProvisionedUserCreated : EventLogModel
    {
        public AutoProvisionedUserCreated(VmsUser user) : base(user.NormalizedUserName)
        {
            ObjectName = user.NormalizedUserName;
            ObjectId = user.Id;
        }
    }

    public class AutoProvisionedUserUpdated : EventLogModel
    {
        public AutoProvisionedUserUpdated(VmsUser user) : base(user.NormalizedUserName)
        {
            ObjectName = user.NormalizedUserName;
            ObjectId = user.Id;
        }
    }
}
