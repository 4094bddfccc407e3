using System;
using System.DirectoryServices.AccountManagement;
using System.Net;
using System.Security.Principal;

namespace VideoOS.Utilities.Database.Authentication
{
    /// <summary>
    /// A static utility class to help with Windows AD domain types for use with SQL Server
    /// </summary>
    public static class DomainHelper
    {
        /// <summary>
        /// Check whether a database server is the same as the local machine
        /// </summary>
        /// <param name="hostname">The SQL server host name to check</param>
        public static bool IsDbServerLocal(string hostname)
        {
            return IsSameSystem(Environment.MachineName, hostname);
        }

        /// <summary>
        /// Check whether an account can be found on the local machine
        /// </summary>
        /// <param name="accountName">The account name to check</param>
        public static bool IsLocalUser(string accountName)
        {
            using (var adLocalUser = new PrincipalContext(ContextType.Machine))
            using (var adUser = Principal.FindByIdentity(adLocalUser, IdentityType.SamAccountName, accountName))
            {
                if (adUser != null)
                {
                    // FindByIdentity can match by the bare name, so the resolved "HOST\name" form
                    // is compared to the input; a bare name therefore yields false.
                    return string.Equals(accountName, adUser.Sid.Translate(typeof(NTAccount)).ToString(), StringComparison.OrdinalIgnoreCase);
                }
            }
            return false;
        }

        /// <summary>
        /// Check whether an account name belongs to the NetworkService group
        /// </summary>
        /// <param name="accountName">The account name to check</param>
        public static bool IsNetworkService(string accountName)
        {
            var account = new NTAccount(accountName);
            var sid = (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
            // Translate throws for unknown names, so this branch covers only a null result.
            if (sid == null)
            {
                return false;
            }
            return sid.IsWellKnown(WellKnownSidType.NetworkServiceSid);
        }

        /// <summary>
        /// Get a local user account's name as seen from another host
        /// </summary>
        /// <param name="hostName">The host name to prefix the account name with</param>
        /// <param name="accountName">The account name to look for</param>
        /// <returns>The account's full name including host name</returns>
        public static string GetRemoteAccountNameForLocalUser(string hostName, string accountName)
        {
            // remove host name from account name if need be
            var accountNameArray = accountName.Split(new[] { '\\' });
            // Only a single "HOST\name" pair is stripped; any other shape is kept whole and gets
            // the host name prefixed.
            var actualAccountName = accountNameArray.Length == 2 ? accountNameArray[1] : accountName;

            // For example, host "SQL01" and "PC7\svc" give "SQL01\svc".
            return hostName + @"\" + actualAccountName;
        }

        /// <summary>
        /// Get the NetworkService name
        /// </summary>
        /// <param name="isDualServer">Is this running on a different server on the network to the database server</param>
        /// <param name="computerDomain">The computer's current network domain</param>
        public static string GetNetworkServiceAccountName(bool isDualServer, string computerDomain)
        {
            if (isDualServer)
            {
                // The machine account name ends in "$", for example domain "CORP" on machine "PC7"
                // gives "CORP\PC7$".
                return computerDomain + @"\" + Environment.MachineName + @"$";
            }

            // Translating the well-known SID gives the name in the OS language, so non-English
            // systems still get a valid name.
            var networkServiceSid = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
            var networkServiceNTAccount = (NTAccount)networkServiceSid.Translate(typeof(NTAccount));

            return networkServiceNTAccount.Value;
        }

        private static bool IsSameSystem(string hostName1, string hostName2)
        {
            // Both names are resolved through DNS, so a short name and a fully qualified name for
            // the same host compare equal; a name DNS cannot resolve throws instead of returning
            // false.
            var domainName1 = Dns.GetHostEntry(hostName1).HostName;
            var domainName2 = Dns.GetHostEntry(hostName2).HostName;

            return string.Equals(domainName1, domainName2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
