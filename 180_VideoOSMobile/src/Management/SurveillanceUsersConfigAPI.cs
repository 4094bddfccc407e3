using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Util.Security;

namespace VideoOS.Mobile.Management
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// API to retrieve the user profiles configured in the system using the ConfigurationItem API
    /// </summary>
    public static class SurveillanceUsersConfigApi
    {
        /// <summary>
        /// Get the list of users
        /// </summary>
        /// <returns>List of SurveillanceUser</returns>
        public static List<SurveillanceUser> GetUsers()
        {
            // A null result means the configuration could not be read; an empty list means no role
            // held a qualifying user, so the two must stay distinct.
            var dRolesWithUsers = GetUsersByRole();
            if (dRolesWithUsers == null)
                return null;
            
            // A user in several roles appears once per role here; callers that need one entry per
            // user must remove duplicates themselves.
            return dRolesWithUsers.SelectMany(kvp => kvp.Value).ToList();
        }

        /// <summary>
        /// Get Surveillance users per role
        /// </summary>
        /// <returns>Surveillance users per role</returns>
        public static IDictionary<Role,IEnumerable<SurveillanceUser>> GetUsersByRole()
        {
            // This stays null when the read throws or when the management server returns no role
            // folder.
            IDictionary<Role,IEnumerable<SurveillanceUser>> dRolesWithUsers = null;
            try
            {
                // The configuration is read from the master site, so every call goes back to the
                // management server.
                var config = new VideoOS.Platform.ConfigurationItems.ManagementServer(EnvironmentManager.Instance.MasterSite);
             
                // Retrieve the on prem configured basic users, in case we have users with ExternalIDP identity provider, so that we can filter them out
                var basicUsers = config.BasicUserFolder?.BasicUsers;
             
                // Roles with no user folder, or with a null user list, are left out of the
                // dictionary entirely; they do not appear with an empty list.
                dRolesWithUsers = config.RoleFolder?.Roles
                    .Where(role => role.UserFolder?.Users!=null)
                    .Select(role =>
                    {
                        // Accounts with no SID, identity type or account name are dropped, as are
                        // account names ending in "$".
                        var users = role.UserFolder.Users
                            .Where(user => {
                                //Do not return empty users!!!
                                if (string.IsNullOrWhiteSpace(user.Sid) 
                                    || string.IsNullOrEmpty(user.IdentityType) 
                                    || string.IsNullOrWhiteSpace(user.AccountName) 
                                    || user.AccountName.EndsWith("$"))
                                    return false;

                                // ignore users with identity AD FS user/group
                                if (user.IdentityType.Equals(IdentityType.ADFSUserOrGroup.ToString()))
                                {

                                    // Find user with same SID among all basic users
                                    var basicUserProp = basicUsers?.FirstOrDefault(basicUser => basicUser.Sid.Equals(user.Sid, StringComparison.CurrentCultureIgnoreCase))?.GetProperty("IsExternal");

                                    // An external identity provider user is dropped only when a
                                    // basic user with the same SID reports IsExternal as true. If
                                    // no basic user matches, or the property is missing or not a
                                    // boolean, the user is kept.
                                    if (bool.TryParse(basicUserProp, out var isExternal))
                                        return !isExternal;
                                }
                                return true;
                            })
                            .Select(CreateSurveillanceUser)
                            .ToList().AsEnumerable();

                        // The filtered list is built once here, so the dictionary values do not
                        // re-run the filter when they are enumerated.
                        return (role: role, users: users);
                    })
                    .ToDictionary(
                        el => el.role,
                        el => el.users );
            }
            catch (Exception e)
            {
                // The exception is only logged, so the caller sees a null result.
                Log.Exception(e);
            }
            return dRolesWithUsers;
        }

        /// <summary>
        /// External identity provider users have no domain, so the account name is used alone;
        /// everyone else is named as domain backslash account name.
        /// </summary>
        private static SurveillanceUser CreateSurveillanceUser(User user)
        {
            return new SurveillanceUser
            {
                Name = user.IdentityType == IdentityType.ADFSUserOrGroup.ToString() ? user.AccountName : user.Domain + '\\' + user.AccountName,
                Sid = user.Sid,
                SurveillanceType = user.IdentityType
            };
        }
    }
}
