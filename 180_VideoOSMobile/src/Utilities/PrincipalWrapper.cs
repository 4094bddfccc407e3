/*
 * Queries Active Directory domains and local machine accounts through
 * System.DirectoryServices.AccountManagement to read a user's email, test group membership, check
 * that a group SID exists and list group members. Each method opens its own PrincipalContext and
 * disposes it before returning, so nothing is shared between calls. The four Check methods catch
 * every exception, log it, return false and log their own timing through Chronometer; GetEmail and
 * the listing methods let exceptions reach the caller. The two public machine-group listings
 * differ only in the context factory they hand to one private worker, and the two public UPN-based
 * IsMemberOf overloads differ only in the role test they pass to a WindowsPrincipal check.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class PrincipalWrapper
    {
        /// <summary>
        /// Looks the account up by its sAMAccountName in the given domain; returns an empty string
        /// when no such account exists, and whatever EmailAddress holds, possibly null, when it
        /// does.
        /// </summary>
        public static string GetEmail(string domain, string username)
        {
            var email = string.Empty;

            var chronometer = new Chronometer();
            chronometer.Reset();
            using (var context = new PrincipalContext(ContextType.Domain, domain))
            {
                var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, username);
                if (user != null)
                    email = user.EmailAddress;
            }

            return email;
        }

        /// <summary>
        /// Verify that the user is a member of the domain group.
        /// </summary>
        public static bool CheckUserIsOfDomainGroup(string name, string groupName, string domain)
        {
            var check = false;
            var chronometer = new Chronometer();
            chronometer.Reset();
            try
            {
                using (var context = new PrincipalContext(ContextType.Domain, domain))
                {
                    // Both identities are matched as SIDs, so name and groupName must be SID
                    // strings, not display or logon names.
                    var groups = GroupPrincipal.FindByIdentity(context, IdentityType.Sid, groupName);
                    var user = UserPrincipal.FindByIdentity(context, IdentityType.Sid, name);
                    if (user != null && groups != null)
                    {
                        // Members holds direct members only, so a user who belongs only through a
                        // nested group gives false here.
                        check = groups.Members.Contains(user);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e.Message);
            }
            // Timing is logged whether the lookup succeeded, found nothing or threw.
            chronometer.MeasureAndPrintTime(MethodBase.GetCurrentMethod().Name,
                 $"Name: {name}, GroupName: {groupName}, domain: {domain}");
            return check;
        }

        /// <summary>
        /// Binds to the domain with explicit credentials via Negotiate and returns one UserData per
        /// member; a group that cannot be found gives an empty list.
        /// </summary>
        public static List<UserData> GetAllUsersOfDomainGroup(string domain, string groupName, string username, string password)
        {
            var list = new List<UserData>();

            using (var context = new PrincipalContext(ContextType.Domain, domain, null, ContextOptions.Negotiate, username, password))
            using (var group = GroupPrincipal.FindByIdentity(context, groupName))
            {
                if (group != null)
                {
                    // GetMembers(true) searches recursively, so members of nested groups are
                    // flattened into the result and the nested groups themselves are not returned.
                    using (var members = group.GetMembers(true))
                    {
                        if (members != null)
                        {
                            // ToList runs the query here, while context and members are still
                            // open; a deferred query enumerated after the usings end would touch
                            // disposed objects.
                            list = members.Select(u => PrincipalUser(context, groupName, u)).ToList();
                        }
                    }
                }
            }

            return list;
        }

        private static UserData PrincipalUser(PrincipalContext context, string groupName, Principal principal)
        {
            var data = new UserData
            {
                GroupSid = groupName,
                Sid = principal.Sid.ToString(),
                Name = $"{principal.Context.Name}\\{principal.SamAccountName}"
            };

            // A second lookup by SID as a UserPrincipal supplies email and phone; when it finds no
            // user, both fields stay unset.
            using (var user = UserPrincipal.FindByIdentity(context, data.Sid))
            {
                if (user != null)
                {
                    data.Email = user.EmailAddress;
                    data.PhoneNumber = user.VoiceTelephoneNumber;
                }
            }

            return data;
        }

        /// <summary>
        /// Verify that the currently logged windows user is a member of the group.
        /// </summary>
        /// <param name="name">The currently logged in full user name</param>
        /// <param name="groupname">The name of the group of interest</param>
        /// <param name="hostname">The name of the host</param>
        /// <param name="userName">optional; no parameter means use current credentials</param>
        /// <param name="password">optional; no parameter means use current credentials</param>
        /// <returns>True if the user is a member of the group</returns>
        public static bool CheckUserIsOfWindowsGroup(string name, string groupname, string hostname, string userName = null, string password = null)
        {
            bool check = false;
            var chronometer = new Chronometer();
            chronometer.Reset();
            try
            {
                // With null userName and password the machine context binds with the caller's own
                // credentials.
                check = IsMemberOf(name, groupname, hostname, userName, password);
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e.Message);
            }
            chronometer.MeasureAndPrintTime(MethodBase.GetCurrentMethod().Name,
                $"Name: {name}, GroupName: {groupname}, hostName: {hostname}, username: {userName ?? string.Empty}, password: {(string.IsNullOrEmpty(password) ? string.Empty : "***")}");

            return check;
        }

        /// <summary>
        /// Same SID-based direct-membership test as the domain check, but against the local account
        /// store of hostname.
        /// </summary>
        private static bool IsMemberOf(string name, string groupname, string hostname, string userName, string password)
        {
            var check = false;
            using (var context = new PrincipalContext(ContextType.Machine, hostname, null, ContextOptions.Negotiate, userName, password))
            {
                GroupPrincipal groups = GroupPrincipal.FindByIdentity(context, IdentityType.Sid, groupname);
                UserPrincipal user = UserPrincipal.FindByIdentity(context, IdentityType.Sid, name);
                if (user != null && groups != null)
                {
                    check = groups.Members.Contains(user);
                }
            }

            return check;
        }

        /// <summary>
        /// Only tests existence: true when hostname's local store resolves groupSid to a group,
        /// false when it does not or when any call throws.
        /// </summary>
        public static bool CheckWindowsGroupSid(string hostname, string groupSid)
        {
            bool check = false;
            var chronometer = new Chronometer();
            chronometer.Reset();
            try
            {
                using (var context = new PrincipalContext(ContextType.Machine, hostname))
                {
                    GroupPrincipal groups = GroupPrincipal.FindByIdentity(context, IdentityType.Sid, groupSid);
                    check = groups != null;
                }
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e.Message);
            }
            chronometer.MeasureAndPrintTime(MethodBase.GetCurrentMethod().Name, $"hostName: {hostname}, GroupSid: {groupSid}");
            return check;
        }

        /// <summary>
        /// Verify that the Domain group sid exists
        /// </summary>
        /// <param name="domainName">domain name</param>
        /// <param name="groupSid">group sid</param>
        /// <returns>true if the sid exists</returns>
        public static bool CheckDomainGroupSid(string domainName, string groupSid)
        {
            bool check = false;
            var chronometer = new Chronometer();
            chronometer.Reset();
            try
            {
                using (var context = new PrincipalContext(ContextType.Domain, domainName))
                {
                    GroupPrincipal groups = GroupPrincipal.FindByIdentity(context, IdentityType.Sid, groupSid);
                    check = groups != null;
                }
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e.Message);
            }
            chronometer.MeasureAndPrintTime(MethodBase.GetCurrentMethod().Name, $"domainName: {domainName}, groupSid: {groupSid}");
            return check;
        }

        /// <summary>
        /// Shared worker for the two public machine-group listings; the factory decides how the
        /// context authenticates, and this worker disposes the context it returns.
        /// </summary>
        private static List<UserData> GetAllUsersOfWindowsGroup(string groupSid, Func<PrincipalContext> principleContextFactory)
        {
            var list = new List<UserData>();

            using (var context = principleContextFactory())
            using (var group = GroupPrincipal.FindByIdentity(context, groupSid))
            {
                if (group != null)
                {
                    using (var members = group.GetMembers(true))
                    {
                        if (members != null)
                        {
                            // Unlike the domain listing, no second lookup is made, so Email and
                            // PhoneNumber are left unset; ToList again runs before the usings
                            // dispose context and members.
                            list = members
                                .Select(u => new UserData
                                {
                                    GroupSid = groupSid,
                                    Sid = u.Sid.ToString(),
                                    Name = $"{u.Context.Name}\\{u.SamAccountName}"
                                })
                                .ToList();
                        }
                    }
                }
            }

            return list;
        }

        public static List<UserData> GetAllUsersOfWindowsGroup(string hostname, string groupSid)
        {
            // Binds with the current process credentials via Negotiate.
            return GetAllUsersOfWindowsGroup(
                groupSid,
                () => new PrincipalContext(ContextType.Machine, hostname, null, ContextOptions.Negotiate));
        }

        public static List<UserData> GetAllUsersOfWindowsGroupSecured(string hostname, string groupSid, string username, string password)
        {
            // Same as the other public listing, but binds with the supplied username and password.
            return GetAllUsersOfWindowsGroup(
                groupSid,
                () => new PrincipalContext(ContextType.Machine, hostname, null, ContextOptions.Negotiate, username, password));
        }

        /// <summary>
        /// Verify that the currently logged windows user is a member of the group.
        /// </summary>
        /// <param name="userMail">The currently logged in user's Email (aka UPN)</param>
        /// <param name="groupName">The name of the group of interest</param>
        /// <returns>True if the user is a member of the group</returns>
        public static bool IsMemberOf(string userMail, string groupName)
        {
            // IsInRole with a string matches the group by name, in DOMAIN\group form for domain
            // groups.
            return IsMemberOf(userMail, principal => principal.IsInRole(groupName));
        }

        /// <summary>
        /// Verify that the currently logged windows user is a member of the group.
        /// </summary>
        /// <param name="userMail">The currently logged in user's Email (aka UPN)</param>
        /// <param name="groupSid">The id of the group of interest</param>
        /// <returns>True if the user is a member of the group</returns>
        public static bool IsMemberOf(string userMail, SecurityIdentifier groupSid)
        {
            return IsMemberOf(userMail, principal => principal.IsInRole(groupSid));
        }

        /// <summary>
        /// Membership comes from the group SIDs in the account's Windows token, so groups reached
        /// through nesting count too, unlike the Members-based checks above.
        /// </summary>
        private static bool IsMemberOf(string userMail, Func<WindowsPrincipal, bool> isInRole)
        {
            try
            {
                // Building a WindowsIdentity from a UPN obtains a token for that account without
                // its password; any failure, such as an unknown UPN, is logged and turned into
                // false.
                using (var identity = new WindowsIdentity(userMail))
                {
                    var principal = new WindowsPrincipal(identity);
                    return isInRole(principal);
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }
        }
    }
}
