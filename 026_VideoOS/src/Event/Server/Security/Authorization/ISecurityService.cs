/*
 * Checks a user's access to items given as string id and Guid pairs, either one pair or an array
 * returning bools.
 */
using VideoOS.Common.UserAuthentication;
using System;

namespace VideoOS.Event.Server.Security.Authorization
{
    internal interface ISecurityService
    {
        bool[] CheckAccess(Tuple<string, Guid>[] scheduledItems, IUser user);

        bool CheckAccess(Tuple<string, Guid> scheduledItems, IUser user);
    }
}
