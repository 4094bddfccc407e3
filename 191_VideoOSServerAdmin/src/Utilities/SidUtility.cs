using System;
using System.Security.Principal;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// SID constructors are based on Microsoft documentation 207187 and 243330
    /// https://support.microsoft.com/en-us/help/243330/well-known-security-identifiers-in-windows-operating-systems
    /// https://support.microsoft.com/en-us/help/243330/well-known-security-identifiers-in-windows-operating-systems
    /// http://support2.microsoft.com/kb/243330
    /// </summary>
    public static class SidUtility
    {
        const ulong identifierAuthorityResourceManagerAuthority = 9;
        static uint subAuthority0 = 0x8D88F1A9;

        /// <summary>
        /// Layout of the 10 sub-authorities: [0] a fixed marker, [1..4] the domain GUID, [5] the
        /// user RID, [6..9] a fresh GUID, under authority 9.
        /// </summary>
        public static SecurityIdentifier NewBasicUserSid(Guid domainId)
        {
            uint[] subAuthorities = new uint[10];
            FillDomainSid(subAuthorities, domainId);

            // 1-99 are reserved for built-in spaces like RIDs, account domains, and aliases.
            const uint userRid = 1;

            // This assumes the users SID is unique and stable across backup/restore
            Guid instanceId = Guid.NewGuid();

            // 0-99 are reserved for built-in spaces like section IDs, section instance IDs and attributes
            // Each array element can be thought of as 32 bits stored in network byte order
            subAuthorities[5] = userRid;      // RID subauthority
            FillSidRid(subAuthorities, instanceId);
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(EncodeSid(identifierAuthorityResourceManagerAuthority, subAuthorities), 0);
            return securityIdentifier;
        }

        static void FillDomainSid(uint[] subAuthorities, Guid domainId)
        {
            subAuthorities[0] = subAuthority0;

            // Each SID is composed of 4 unsigned integers
            byte[] guidByteArray = domainId.ToByteArray();
            // Turns the 16 GUID bytes into four 32-bit values, most significant byte first.
            for (int i = 0; i < 4; i++)
            {
                subAuthorities[1 + i] = ArrayToInt(guidByteArray, i * 4);
            }
        }

        /// <summary>
        /// Fills the subauthorities starting at the index with the ridId, must make sure next 4 indices contain 0.
        /// </summary>
        static void FillSidRid(uint[] sidArray, Guid ridId)
        {
            // Each SID is composed of 4 unsigned integers
            byte[] guidByteArray = ridId.ToByteArray();
            // Fills indexes 6 through 9, so sidArray must hold at least 10 entries.
            for (int i = 0; i < 4; i++)
            {
                sidArray[6 + i] = ArrayToInt(guidByteArray, i * 4);
            }
        }
        /// <summary>
        /// Generates an unsigned integer from four bytes of an array, most significant byte first.
        /// </summary>
        static uint ArrayToInt(byte[] array, int index)
        {
            uint result = 0;

            // For example, the bytes 12 34 56 78 give 0x12345678.
            result |= array[index + 3];
            result |= (uint)array[index + 2] << 8;
            result |= (uint)array[index + 1] << 16;
            result |= (uint)array[index + 0] << 24;

            return result;
        }

        /// <summary>
        /// Decodes a SID represented as a byte array into its SID parts: Revision, Authority, and SubAuthorities.
        /// </summary>
        /// <remarks>
        /// Format of a Binary Form of SID https://msdn.microsoft.com/en-us/library/hh877839.aspx
        /// </remarks>
        /// <returns>SubAuthority values</returns>
        internal static uint[] DecodeSid(byte[] binarySid, out int revision, out ulong authority)
        {
            revision = binarySid[0];
            // Sub-authorities are read from offset 8 in 4-byte little-endian groups; binarySid
            // must hold 8 + 4 * count bytes.
            int subAuthorityCount = binarySid[1];
            // In big endian form
            authority = (ulong)((binarySid[2] << 8) + binarySid[3] + (binarySid[4] << 24) + (binarySid[5] << 16) + (binarySid[6] << 8) + binarySid[7]);

            uint[] subAuthorities = new uint[subAuthorityCount];
            for (int i = 0; i < subAuthorityCount; i++)
            {
                subAuthorities[i] = (uint)binarySid[8 + (4 * i)] + (uint)(binarySid[9 + (4 * i)] << 8) + (uint)(binarySid[10 + (4 * i)] << 16) + (uint)(binarySid[11 + (4 * i)] << 24);
            }
            return subAuthorities;
        }

        /// <summary>
        /// Creates a SID represented as a byte array utilizing authority and subAuthorities
        /// </summary>
        /// <remarks>
        /// Format of a Binary Form of SID https://msdn.microsoft.com/en-us/library/hh877839.aspx
        /// </remarks>
        /// <returns>A SID in a byte array format</returns>
        internal static byte[] EncodeSid(ulong authority, uint[] subAuthorities)
        {
            // The layout is 8 header bytes followed by 4 bytes per sub-authority, so two
            // sub-authorities give 16 bytes.
            byte[] binarySid = new byte[8 + (subAuthorities.Length * 4)];

            binarySid[0] = 1; // revision
            // The count is stored in a single byte, so at most 255 sub-authorities fit.
            binarySid[1] = (byte)subAuthorities.Length; // subAuthorityCount

            // Authority is big endian, so least significant bit is at the end
            for (int i = 0; i < 6; i++)
            {
                // For example, authority 5 is written as the bytes 00 00 00 00 00 05.
                binarySid[2 + i] = (byte)((authority >> ((5 - i) * 8)) & 0xff);
            }

            // SubAuthoritys are little endian, so the least significant biit is at the beginning
            for (int i = 0; i < subAuthorities.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // For example, the value 0x15 is written as the bytes 15 00 00 00.
                    binarySid[8 + (4 * i) + j] = (byte)((subAuthorities[i] >> (j * 8)) & 0xff);
                }
            }
            return binarySid;
        }

        internal static byte[] GetDomainSid(byte[] binarySid)
        {
            int revision;
            ulong authority;
            uint[] subAuthorities = DecodeSid(binarySid, out revision, out authority);

            if (authority != 5) // NT authority
            {
                throw new ArgumentException("Domain SID can only be used on Windows SIDs");
            }

            // Keeps the first four sub-authorities, for example S-1-5-21-a-b-c-rid becomes
            // S-1-5-21-a-b-c. This needs at least four sub-authorities.
            uint[] domainSubAuthorities = new uint[] { subAuthorities[0], subAuthorities[1], subAuthorities[2], subAuthorities[3] };
            return EncodeSid(authority, domainSubAuthorities);
        }


        /// <summary>
        /// A SID is defined here (https://msdn.microsoft.com/en-us/library/cc246018.aspx) as a string constant or unique identifier
        ///  - Unicode string prefixed with "S-", "O:", or "G:" or without a prefix, consists of 2 or more sub authorities
        ///  - Unscoped security identifier consists of a 128 bit unqiue identifier?
        ///  
        /// So if the sid is in the form of a GUID, then this could possibly be a signed hash or a roleAccessor, which is identified by a GUID
        /// </summary>
        internal static bool IsRoleIdentity(string sid)
        {
            // Any value starting with "S" (case-insensitive) is treated as a Windows SID, without
            // checking the rest of it.
            if (sid.StartsWith("S", StringComparison.OrdinalIgnoreCase))
            {
                return false; // This is a windows SID
            }

            // If this is a valid GUID, then it our signed hash
            Guid value;
            return Guid.TryParse(sid, out value);
        }


        internal static bool IsBuiltinAccount(string sid)
        {
            // Throws for a string that is not a valid SID.
            SecurityIdentifier s = new SecurityIdentifier(sid);

            byte[] binarySid = new byte[s.BinaryLength];
            s.GetBinaryForm(binarySid, 0);

            int unused;
            ulong authority;
            uint[] subAuthorities = DecodeSid(binarySid, out unused, out authority);

            if (authority != 5) // NT authority
            {
                return false;
            }

            // For example, S-1-5-32-544 counts as builtin.
            return (subAuthorities.Length != 0) && subAuthorities[0] == 32; // SECURITY_BUILTIN_DOMAIN_RID
        }

        internal static bool IsNTAccount(string sid)
        {
            SecurityIdentifier s = new SecurityIdentifier(sid);

            byte[] binarySid = new byte[s.BinaryLength];
            s.GetBinaryForm(binarySid, 0);

            int unused;
            ulong authority;
            uint[] subAuthorities = DecodeSid(binarySid, out unused, out authority);

            if (authority != 5) // NT authority
            {
                return false;
            }

            // For example, S-1-5-21-... counts as an NT account.
            return (subAuthorities.Length != 0) && subAuthorities[0] == 21; // SECURITY_NT_NON_UNIQUE
        }
    }
}
