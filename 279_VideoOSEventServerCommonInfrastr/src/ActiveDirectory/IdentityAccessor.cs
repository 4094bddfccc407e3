namespace VideoOS.EventServer.Common.Infrastructure.ActiveDirectory
{
    using System;
    using System.Security.Principal;
    using VideoOS.Management.Common;

    /// <summary>
    /// This class and it's inheritors is an abstraction on top of native method calls and other logical units.
    /// It is specifically tasked with retrieving identities from Active Directory on the log-in server.
    /// Which type of accessor that is used is determined based on 1) parameters on the configured name, 2) whether
    /// the log-in server is running in native mode Active Directory or not, 3) whether the log-in server is Windows 2000
    /// or newer or not.
    /// </summary>
    public abstract class IdentityAccessor
    {
        protected string _sid;
        protected string _domain;
        protected string _userName;
        protected NativeMethods.AccountType _accountType;

        /// <summary>
        /// Read once when the type is initialized.
        /// </summary>
        private static string _localMachineName = System.Environment.MachineName;

        /// <summary>
        /// Equals "LDAP://".
        /// </summary>
        public static readonly string _LDAPToken = "LDAP://";

        /// <summary>
        /// Eqals "WinNT://"
        /// </summary>
        public static readonly string _WinNTToken = "WinNT://";

        /// <summary>
        /// Equals "LOCAL://"
        /// </summary>
        public static readonly string _LocalToken = "LOCAL://";


        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityAccessor"/> class.
        /// </summary>
        public IdentityAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType)
        {
            this._sid = sid;
            this._domain = domain;
            this._userName = userName;
            this._accountType = accountType;
        }

        public abstract Identity QueryIdentity(bool includeMembers);

        /// <summary>
        /// Gets the SID from bytes.
        /// </summary>
        public static string GetSidFromBinarySid(object sidBytes)
        {
            // Null or any value other than byte[] throws. The SID is read from offset 0.
            if (!(sidBytes is byte[] bytes))
            {
                throw new Exception("Unable to retrieve a SID for an identity from Active Directory");
            }
            return new SecurityIdentifier(bytes, 0).ToString();
        }

        /// <summary>
        /// Gets the RID from a SID.
        /// </summary>
        public static uint GetSidRID(string sid)
        {
            // A malformed SID string throws ArgumentException.
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(sid);
            byte[] sidBytes = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(sidBytes, 0);

            // Decodes the binary form of the sid returning the RID as the last
            //	sub authority in the SID. Note: the RID is not an authority in the SID
            //	but the last authority in the SID is the RID. 
            uint[] subAuthorities = DecodeSid(sidBytes, out _, out var authority);
            // Example: S-1-5-21-a-b-c-1001 has sub-authorities [21, a, b, c, 1001] and returns
            // 1001. Any other shape returns 0, so 0 means no RID.
            if (authority != 5) // Only interested in SIDs in the NT authority.
            {
                return 0;
            }
            if (subAuthorities.Length != 5)
            {
                // An NT sid has 5 entries in the sub-authorities array, the domain SID has four
                // and the last one has the current RID.
                return 0;
            }
            return subAuthorities[4];
        }

        /// <summary>
        /// Gets a properly encoded SID that is for the domain.
        /// </summary>
        public static byte[] GetDomainSid(byte[] binarySid)
        {
            // binarySid needs at least four sub-authorities, otherwise indexing throws. Example:
            // S-1-5-21-a-b-c-1001 becomes S-1-5-21-a-b-c.
            uint[] ParentSubAuthorities = DecodeSid(binarySid, out _, out var authority);
            uint[] DomainSubAuthorities = new uint[] { ParentSubAuthorities[0],
                ParentSubAuthorities[1],
                ParentSubAuthorities[2],
                ParentSubAuthorities[3],
            };
            return EncodeSid(authority, DomainSubAuthorities);
        }

        /// <summary>
        /// Is this domain named after the local machine name.
        /// </summary>
        internal static bool IsLocalDomain(string domainName)
        {
            // The match ignores case. A null domainName returns false.
            return _localMachineName.Equals(domainName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Determines if this is a known built in account by looking at the sid.
        /// </summary>
        internal static bool IsBuiltinAccount(string sid)
        {
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(sid);
            byte[] sidBytes = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(sidBytes, 0);

            // Decodes the binary form of the sid returning the RID as the last
            //	sub authority in the SID. Note: the RID is not an authority in the SID
            //	but the last authority in the SID is the RID. 
            uint[] subAuthorities = DecodeSid(sidBytes, out _, out var authority);
            if (authority != 5)
            {
                // Only interested in SIDs in the NT authority.
                return false;
            }
            // Guards the index below. S-1-5 with no sub-authorities returns false.
            if (subAuthorities.Length == 0)
            {
                // The only built in accounts are in the builtin domain and it only has one subauthority
                return false;
            }
            // Example: S-1-5-32-544 returns true. Any NT SID whose first sub-authority is 32
            // matches.
            return subAuthorities[0] == 32; // builtin domain authority value.
        }

        /// <summary>
        /// Encodes the sid (this is built from IA-64 sdk).
        /// </summary>
        internal static byte[] EncodeSid(ulong authority, uint[] subAuthorities)
        {
            // Layout is a revision byte, a count byte, a 6-byte authority, then 4 bytes per
            // sub-authority. Four sub-authorities give 8 + 16 = 24 bytes.
            byte[] sidData = new byte[8 + (subAuthorities.Length * 4)];

            // encodes bytes into a SID
            sidData[0] = 1;
            sidData[1] = (byte)subAuthorities.Length;

            // Authority
            for (int i = 0; i < 6; i++)
            {
                // The authority is written big-endian. i = 0 takes bits 40 to 47 and i = 5 takes
                // bits 0 to 7, so authority 5 gives 00 00 00 00 00 05.
                sidData[2 + i] = (byte)(((authority >> (5 - i) * 8) & 0xFF));
            }

            // Sub Authorities
            for (int i = 0; i < subAuthorities.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Sub-authorities are written little-endian. Byte j holds bits 8j to 8j+7, so
                    // 32 becomes 20 00 00 00.
                    sidData[8 + (4 * i) + j] = (byte)((subAuthorities[i] >> (j * 8)) & 0xFFU);
                }
            }

            return sidData;
        }

        /// <summary>
        /// Encodes the binary sid into its equivalent integer representation, placing
        /// the authority and revision fields into their respective parameters and
        /// returning the array of sub authorities as the method result.
        /// </summary>
        public static uint[] DecodeSid(byte[] binarySid, out int revision, out ulong authority)
        {
            // decodes bytes into a SID
            revision = binarySid[0];
            // The count comes from byte 1 and is not checked against the array length. A shorter
            // array throws IndexOutOfRangeException.
            int subAuthorityCount = binarySid[1];
            authority = (ulong)((binarySid[2] << 8) + binarySid[3] + (binarySid[4] << 24) +
            (binarySid[5] << 16) + (binarySid[6] << 8) + binarySid[7]);
            uint[] subAuthorities = new uint[subAuthorityCount];
            for (int i = 0; i < subAuthorityCount; i++)
            {
                // Reads each sub-authority little-endian, mirroring EncodeSid.
                subAuthorities[i] = (uint)(binarySid[8 + (4 * i)] + (binarySid[9 + (4 * i)] << 8) +
                    (binarySid[10 + (4 * i)] << 16) + (binarySid[11 + (4 * i)] << 24));
            }
            return subAuthorities;
        }

        /// <summary>
        /// Normalizes a user configurable value as a string.
        /// </summary>
        public static string NormalizeString(object value)
        {
            // Null or non-string values become an empty string. Strings are trimmed.
            string result = value as string;
            result = result == null ? string.Empty : result.Trim();
            return result;
        }
    }
}
