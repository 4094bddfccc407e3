/*
 * Picks users out of a list by type: the single VMS user to act as, or all access control users.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public class UserIdUtilities
    {
        public static IUser FindVMSUserId(IUser[] users)
        {
            if (users == null)
                throw new ArgumentNullException(nameof(users));

            if (users.Length == 0)
                throw new ArgumentException("userIds does not contain any elements", nameof(users));
            
            IUser windowsUser = null;
            // Order matters: the first Windows or basic user wins at once, while a Windows group
            // is only a fallback and the last group seen is kept. For example, [group A, group B,
            // basic user] returns the basic user, and [group A, group B] returns group B.
            foreach (var item in users)
            {
                if (item.Type == UserType.VmsWindowsUser)
                    return item;

                if (item.Type == UserType.VmsBasicUser)
                {
                    if (string.IsNullOrEmpty(item.LocalSid))
                    {
                        // A basic user with no local SID gets the first non-empty entry of
                        // AllSids, or null if none exists; the passed object itself is changed.
                        item.LocalSid = item.AllSids.FirstOrDefault(a => !string.IsNullOrEmpty(a));
                    }
                    return item;
                }

                // keep the windows user if no VMS user has been found
                if (item.Type == UserType.VmsWindowsGroup)
                    windowsUser = item;
            }

            if (windowsUser != null)
                return windowsUser;

            throw new ArgumentException("userIds does not contain any VMS user", nameof(users));
        }

        public static IUser[] FindACUsers(IList<IUser> users)
        {
            return users?.Where(u => u.Type == UserType.AccessControlUser).ToArray() ?? Array.Empty<IUser>();
        }
    }
}
