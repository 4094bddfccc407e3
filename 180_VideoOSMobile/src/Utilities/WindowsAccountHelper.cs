using System;
using System.Linq;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Reads Windows account SIDs and domain names without asking a directory.
    /// </summary>
    public static class WindowsAccountHelper
    {
        /// <summary>SID prefix of the BUILTIN groups that every Windows machine has (Administrators, Users, ...).</summary>
        private const string BuiltinDomainSidPrefix = "S-1-5-32-";

        /// <summary>Everyone, Network, Interactive, Authenticated Users.</summary>
        private static readonly string[] _wellKnownGroupSids = { "S-1-1-0", "S-1-5-2", "S-1-5-4", "S-1-5-11" };

        /// <summary>Names that stand where a domain would but are the machine's own.</summary>
        private static readonly string[] _localAuthorities = { ".", "BUILTIN", "NT AUTHORITY" };

        /// <summary>
        /// True for a group that Windows defines on every host (a BUILTIN group or a well-known
        /// group such as Everyone); such SIDs mean the same on any host.
        /// </summary>
        public static bool IsPredefinedGroup(string hostName, string sid)
        {
            return !string.IsNullOrEmpty(sid)
                   && (sid.StartsWith(BuiltinDomainSidPrefix, StringComparison.OrdinalIgnoreCase)
                       || _wellKnownGroupSids.Contains(sid, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// True when domainName names a domain: not empty, not the host itself (local accounts
        /// carry the machine name) and not a local authority.
        /// </summary>
        public static bool IsDomainName(string hostName, string domainName)
        {
            return !string.IsNullOrEmpty(domainName)
                   && !string.Equals(domainName, hostName, StringComparison.OrdinalIgnoreCase)
                   && !_localAuthorities.Contains(domainName, StringComparer.OrdinalIgnoreCase);
        }
    }
}
