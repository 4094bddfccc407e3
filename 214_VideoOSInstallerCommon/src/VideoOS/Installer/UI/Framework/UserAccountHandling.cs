using System;
using System.Security.AccessControl;
using System.DirectoryServices.AccountManagement;

namespace VideoOS.Installer.UI.Framework
{
    public class UserAccountHandling
    {
        public static string CheckDomainOrLocalUser(string username, string machineName, string domainName)
        {
            try
            {
                var context = new PrincipalContext(ContextType.Domain, domainName);

                var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, username);
                if (user != null)
                {
                    return $"{domainName}\\{username}";
                }
            }
            catch (Exception e) { }

            // Any exception in the domain lookup, such as an unreachable domain, falls through to
            // this machine check.
            try
            {
                var context = new PrincipalContext(ContextType.Machine, machineName);

                var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, username);
                if (user != null)
                {
                    return $"{machineName}\\{username}";
                }
            }
            catch (Exception e) { }
            return username;
        }

    }
}
