/*
 * Declares permission checks that answer with AuthorizationType values. Each check is for one or
 * several users against an item given either as a type Guid with an id string, or as an FQID.
 * Overloads also check several items at once, check trigger rights by type, pick a user for an
 * item and handle a changed config host.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain
{
    public interface IPermissionManager
    {
        AuthorizationType CheckReadPermission(IUser[] userIds, Guid type, string id);
        AuthorizationType CheckReadPermission(IUser user, Guid type, string id, bool forceCheck);
        AuthorizationType CheckReadPermission(IUser[] userIds, Guid type, string id, bool forceCheck);
        AuthorizationType[] CheckReadPermission(IUser[] userIds, Guid[] types, string[] ids, bool forceCheck);
        AuthorizationType CheckReadPermission(IUser[] userIds, FQID id);
        AuthorizationType CheckTriggerPermission(IUser[] userIds, Guid type);
        IUser FindCorrectUserId(IUser[] userIds, Guid type, string id);
        void ConfigHostChanged(Guid serverId);
    }
}
