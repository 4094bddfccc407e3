/*
 * Decides whether a SID string belongs to an Active Directory account by resolving it on this
 * machine through the Win32 account lookup in NativeMethods. GUID-shaped strings, strings not
 * starting with S, and SIDs matching a fixed authority and first sub-authority are refused with
 * NotSupportedException before any lookup. A SID counts as a directory account only when the
 * lookup yields a domain that is neither this machine's name nor a built-in account. The helpers
 * parse the binary SID themselves through DecodeSid to compare its authority and sub-authorities.
 */
using System;
using System.ComponentModel;
using System.Security.Principal;

namespace VideoOS.Common.UserAuthentication
{
    internal static class IdentityAccessor
    {
        private static string _localMachineName = Environment.MachineName;

        internal static bool IsActiveDirectoryUser(string sid, Microsoft.Extensions.Logging.ILogger logger)
        {
            if (IsRoleOrBasicUserIdentity(sid))
            {
                throw new NotSupportedException("Role or basic user sid not supported");
            }

            var domainName = string.Empty;
            // ReSharper disable once RedundantAssignment
            var accountName = string.Empty;
            var accountType = AccountType.SidTypeInvalid;
            // Only Win32Exception is caught. The listed error code returns false at once, and any
            // other code leaves domainName empty, so the check below returns false. Exceptions of
            // other types, such as those from the SecurityIdentifier constructor, propagate to the
            // caller.
            try
            {
                var securityIdentifier = new SecurityIdentifier(sid);
                var sidbytes = new byte[securityIdentifier.BinaryLength];
                securityIdentifier.GetBinaryForm(sidbytes, 0);

                accountName = NativeMethods.SidToName(sidbytes, out domainName, out accountType);
            }
            catch (Win32Exception ex)
            {
                if (ex.NativeErrorCode == 1332)
                {
                    // non-mapped sids
                    return false;
                }
            }
            if (string.IsNullOrEmpty(domainName))
            {
                return false;
            }
            if (IsLocalDomain(domainName) || IsBuiltinAccount(sid))
            {
                return false;
            }
            return true;
        }

        private static bool IsLocalDomain(string domainName)
        {
            return _localMachineName.Equals(domainName, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsRoleOrBasicUserIdentity(string sid)
        {
            if (Guid.TryParse(sid, out _))
            {
                return true; // basic user guid
            }
            if (!sid.StartsWith("S", StringComparison.OrdinalIgnoreCase))
            {
                return true; // corrupt sid for system admin or something like that
            }
            var securityIdentifier = new SecurityIdentifier(sid);
            var sidbytes = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(sidbytes, 0);

            var sids = DecodeSid(sidbytes, out int revision, out ulong authority);

            return authority == 9 && sids[0] == 2374562217u;
        }

        private static bool IsBuiltinAccount(string sid)
        {
            var securityIdentifier = new SecurityIdentifier(sid);
            var sidbytes = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(sidbytes, 0);

            var sids = DecodeSid(sidbytes, out int revision, out ulong authority);

            if (authority != 5)
            {
                return false;
            }
            // Example: a SID with authority 5 whose first sub-authority bytes are 20 00 00 00
            // decodes to sids[0] = 32 and counts as built-in.
            return sids.Length != 0 && sids[0] == 32u;
        }

        /// <summary>
        /// Reads the binary layout. Byte 0 is the revision, byte 1 the number of sub-authorities,
        /// and bytes 2 to 7 feed the authority. Each sub-authority is four little-endian bytes
        /// starting at offset 8, so the input must hold at least 8 + 4 × count bytes.
        /// </summary>
        private static uint[] DecodeSid(byte[] binarySid, out int revision, out ulong authority)
        {
            // https://docs.microsoft.com/en-us/windows/win32/secauthz/sid-components

            revision = binarySid[0];
            int subAuthorityCount = binarySid[1];
            authority = (ulong)((binarySid[2] << 8) + binarySid[3] + (binarySid[4] << 24) + (binarySid[5] << 16) + (binarySid[6] << 8) + binarySid[7]);
            var subAuthority = new uint[subAuthorityCount];
            for (int i = 0; i < subAuthorityCount; i++)
            {
                subAuthority[i] = binarySid[8 + 4 * i] + ((uint)binarySid[9 + 4 * i] << 8) + ((uint)binarySid[10 + 4 * i] << 16) + ((uint)binarySid[11 + 4 * i] << 24);
            }
            return subAuthority;
        }
    }
}
