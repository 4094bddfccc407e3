/*
 * Declares lookups that pick one user account out of a set, matched by access control system id or
 * by item id.
 */
using System;
using System.Collections.Generic;

using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.AccessControl.Domain.Repository
{
    public interface IAccessControlUserIdUtilities
    {
        IUser FindAccessControlUserIdBySystemId(IEnumerable<IUser> userIds, Guid acSystemId);
        IUser FindAccessControlUserIdByItemId(IUser[] userIds, string itemId);
    }
}
