/*
 * Event log entry naming the acting user and the id and name of the client whose registration
 * changed.
 */
namespace VideoOS.IdentityServer.EventLogs
{
    public class RegistrationChanged : EventLogModel
    {
        public RegistrationChanged(string username, string clientId, string clientName) : base(username)
        {
            ObjectName = clientName;
            ObjectId = clientId;
        }
    }
}
