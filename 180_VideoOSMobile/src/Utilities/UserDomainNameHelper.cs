using System;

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
    }
}
