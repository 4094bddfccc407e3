using System;
using System.Security.Principal;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Reads Windows account names (DOMAIN\account or account@domain) without asking a
    /// directory.
    /// </summary>
    public static class UserDomainNameHelper
    {
        /// <summary>
        /// The domain part of an account name: "CORP\ann" and "ann@corp.local" give "CORP" and
        /// "corp.local". A name without one gives the machine name when localMachineWhenMissing
        /// is set, else an empty string.
        /// </summary>
        public static string GetDomain(string name, bool localMachineWhenMissing)
        {
            var missing = localMachineWhenMissing ? Environment.MachineName : string.Empty;
            if (string.IsNullOrEmpty(name))
            {
                return missing;
            }
            var backslash = name.IndexOf('\\');
            if (backslash > 0)
            {
                return name.Substring(0, backslash);
            }
            var at = name.LastIndexOf('@');
            return at >= 0 && at < name.Length - 1 ? name.Substring(at + 1) : missing;
        }

        /// <summary>
        /// The account part of an account name: "CORP\ann" and "ann@corp.local" give "ann"; a name
        /// without a domain is given back as it is.
        /// </summary>
        public static string GetUser(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }
            var backslash = name.IndexOf('\\');
            if (backslash >= 0)
            {
                return name.Substring(backslash + 1);
            }
            var at = name.LastIndexOf('@');
            return at > 0 ? name.Substring(0, at) : name;
        }

        /// <summary>
        /// The DOMAIN\account name of a well-known account (such as the network service) on this machine.
        /// </summary>
        public static string DetermineSystemAccountName(WellKnownSidType sidType)
        {
            return new SecurityIdentifier(sidType, null).Translate(typeof(NTAccount)).Value;
        }
    }
}
