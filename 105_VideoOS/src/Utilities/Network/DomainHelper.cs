using System;
using System.DirectoryServices.AccountManagement;
using System.Net;
using System.Security.Principal;

namespace VideoOS.Utilities.Network
{
    public class DomainHelper
    {
        /// <summary>
        /// Resolves both names through DNS, so this throws when either name cannot be resolved
        /// rather than returning false.
        /// </summary>
        public static bool IsDbServerLocal(string hostname)
        {
            return IsSameSystem(Environment.MachineName, hostname);
        }

        public static bool IsLocalUser(string accountName)
        {
            using (var computerContext = new PrincipalContext(ContextType.Machine))
            using (Principal user = Principal.FindByIdentity(computerContext, IdentityType.SamAccountName, accountName))
            {
                if (user != null)
                {
                    return string.Equals(accountName, user.Sid.Translate(typeof(NTAccount)).ToString(), StringComparison.OrdinalIgnoreCase);
                }
            }

            return false;
        }

        public static bool IsNetworkService(string accountName)
        {
            // Translate throws IdentityNotMappedException for an unknown name, so the null check
            // below is not what handles a missing account.
            var ntAccount = new NTAccount(accountName);
            var sid = (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
            if (sid == null)
            {
                return false;
            }

            return sid.IsWellKnown(WellKnownSidType.NetworkServiceSid);
        }

        public static string GetRemoteAccountNameForLocalUser(string hostName, string accountName)
        {
            var accounts = accountName.Split('\\');
            var sameAccount = accounts.Length == 2 ? accounts[1] : accountName;
            return $"{hostName}\\{sameAccount}";
        }

        public static string GetNetworkServiceAccountName(bool isDualServer, string computerDomain)
        {
            if (isDualServer)
            {
                // A machine account is named with a trailing "$", e.g. machine "CAM01" in domain
                // "CORP" gives "CORP\CAM01$".
                return $"{computerDomain}\\{Environment.MachineName}$";
            }

            // Translating the well-known SID yields the localized name of the service account on
            // this machine.
            return ((NTAccount)new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null).Translate(typeof(NTAccount))).Value;
        }

        /// <summary>
        /// Return true if hostName1 is the same system as hostName2.
        /// </summary>
        /// <param name="hostName1">First host name to compare</param>
        /// <param name="hostName2">Second host name to compare</param>
        /// <returns>True if both host names corresponds to the same computer</returns>
        /// <remarks>
        /// This method is useful to detect whether the request is being made from the same host 
        /// using a different host name (for instance, the host has a number of different IP addresses).
        /// </remarks>
        private static bool IsSameSystem(string hostName1, string hostName2)
        {
            // Comparing canonical host names lets an alias or IP address match the machine name
            // when both resolve to the same host entry.
            var entryName1 = Dns.GetHostEntry(hostName1).HostName;
            var entryName2 = Dns.GetHostEntry(hostName2).HostName;

            return string.Equals(entryName1, entryName2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
