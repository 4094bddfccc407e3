/*
 * Event log entry built from a given user name and id, used as both acting user and object.
 */
namespace VideoOS.IdentityServer.EventLogs
{
    public class UserNotAdministrator : EventLogModel
    {
        public UserNotAdministrator(string username, string userId) : base(username)
        {
            ObjectName = username;
            ObjectId = userId;
        }
    }
}
