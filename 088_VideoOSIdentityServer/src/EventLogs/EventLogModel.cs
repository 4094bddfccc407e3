/*
 * Base of event log entries: the user name is set once and must not be null, while subclasses set
 * the object id and name.
 */
using System;

namespace VideoOS.IdentityServer.EventLogs
{
    public abstract class EventLogModel
    {
        public string Username { get; }

        public string ObjectId { get; set; }
        public string ObjectName { get; set; }

        protected EventLogModel(string username)
        {
            Username = username ?? throw new ArgumentNullException(nameof(username));
        }
    }
}
