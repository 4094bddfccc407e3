/*
 * Queries user identities per server: reading one by name or SID, checking whether users or SIDs
 * exist, and checking permissions for a list of device ids.
 */
using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public interface IUserRepository
    {
        IUser ReadIdentity(string nameOrSid, Guid serverId);

        bool[] GetIsPermittedByObjectList(string[] deviceIds, IUser user, Guid serverId);

        bool UserExists(IUser user, Guid serverId);

        bool IdentityExists(string[] sids, Guid serverId);
    }
}
