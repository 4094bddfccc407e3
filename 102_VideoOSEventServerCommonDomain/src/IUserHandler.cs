/*
 * Maintains users per server. It adds a user with its identity, type, rights and change time,
 * removes all of a server's users, or cleans up by timestamp and SIDs.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.Domain
{
    public interface IUserHandler
    {
        void AddUser(Guid ID, Guid serverID, string userName, string displayName, string sid, Guid type, string rights, DateTime lastChanged);
        void RemoveAllUsers(Guid serverId);
        void UsersCleanupExtended(Guid serverId, DateTime timestamp, IEnumerable<string> sids);
    }
}
