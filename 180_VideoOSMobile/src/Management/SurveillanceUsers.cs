using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Wrapper class representing a Surveillance User
    /// </summary>
    public static class SurveillanceUsers
    {
        /// <summary>
        /// Constant - BASIC USER
        /// </summary>
        public const string BasicUser = "BasicUser";
        /// <summary>
        /// Constant - WINDOWS USER
        /// </summary>
        public const string WindowsUser = "WindowsUser";

        /// <summary>
        /// Get the list of system users
        /// </summary>
        /// <param name="useConfigApi">If <em>true</em> retrieve the system users via the Configuration Item API; otherwise with DRARIVELItem API</param>
        /// <returns>List of system user</returns>
        public static List<SurveillanceUser> GetSystemUsers(bool useConfigApi = false)
        {
            // Both sources return null on failure, and that null is passed on to the caller
            // unchanged.
            var usersFromServer = useConfigApi
                ? SurveillanceUsersConfigApi.GetUsers()
                : SurveillanceUsersDRARIVELItem.GetSystemUsers();

            if (usersFromServer == null)
                return null;
            
            // Duplicates are removed by SID and the first occurrence wins. The result is ordered
            // by name using the default string comparison.
            var users = usersFromServer
                .DistinctBy(user => user.Sid)
                .ToList()
                .OrderBy(i => i.Name)
                .ToList();
            return users;
        }

        /// <summary>
        /// Returns the USER type for a SurveillanceUser
        /// </summary>
        /// <param name="user"></param>
        /// <param name="hostName"></param>
        /// <returns></returns>
        public static TSVUserType GetTsvUserType(SurveillanceUser user, string hostName)
        {
            // Basic and Windows user types are always treated as a single user. Every other type
            // is tested as a group in a fixed order, and the first match wins.
            TSVUserType userType = TSVUserType.Unknown;
            if (user.SurveillanceType == BasicUser || user.SurveillanceType == WindowsUser)
            {
                userType = TSVUserType.User;
            }
            else
            {
                // The domain is taken from the name, so a name without a domain gives only the
                // host-level checks a chance to match.
                string domainName = UserDomainNameHelper.GetDomain(user.Name, false);
                // Local or predefined groups on the host are checked first, so a group found there
                // is reported as Group, not DomainGroup.
                if (WindowsAccountHelper.IsPredefinedGroup(hostName, user.Sid) ||
                    PrincipalWrapper.CheckWindowsGroupSid(hostName, user.Sid))
                {
                    userType = TSVUserType.Group;
                }
                else if (PrincipalWrapper.CheckDomainGroupSid(domainName, user.Sid))
                {
                    userType = TSVUserType.DomainGroup;
                }
                else if (WindowsAccountHelper.IsDomainName(hostName, domainName))
                {
                    // When the domain is a known domain but the SID is not recognised as a domain
                    // group, the user is still classed as DomainGroup.
                    userType = TSVUserType.DomainGroup;
                }
                else
                {
                    userType = TSVUserType.Unknown;
                }
            }
            return userType;
        }
    }
}
