/*
 * Event log entry recording the acting user and the id and name of the newly registered client.
 */
namespace VideoOS.IdentityServer.EventLogs
{
    public class RegistrationSuccess : EventLogModel
    {
        public RegistrationSuccess(string username, string clientId, string clientName) : base(username)
        {
            ObjectName = clientName;
            ObjectId = clientId;
        }
    }
}
