/*
 * Keeps an account's SID, domain, user name and account type for subclasses that implement
 * QueryIdentity, and provides static helpers that work on the binary SID layout. DecodeSid splits
 * the bytes into revision, authority and sub-authorities, and EncodeSid rebuilds bytes from an
 * authority and sub-authorities. GetSidRID, GetDomainSid and IsBuiltinAccount inspect or trim the
 * decoded sub-authorities. Smaller helpers compare a name with the local machine name and turn
 * untyped values into trimmed strings.
 */
using System;
using System.Security.Principal;
using VideoOS.Event.Server.Utils;
using VideoOS.Management.Common;
using static VideoOS.EventServer.Common.Infrastructure.ActiveDirectory.NativeMethods;

namespace VideoOS.Event.Server.ActiveDirectory
{
    internal abstract class IdentityAccessor
    {
        protected string _sid;

        protected string _domain;

        protected string _userName;

        protected AccountType _accountType;

        public IdentityAccessor(string sid, string domain, string userName, AccountType accountType)
        {
            this._sid = sid;
            this._domain = domain;
            this._userName = userName;
            this._accountType = accountType;
        }

        public abstract Identity QueryIdentity(bool includeMembers);

        /// <summary>
        /// Any value that is not a byte array, null included, throws. Otherwise the bytes are
        /// parsed from offset 0 and returned in string form, such as "S-1-5-21-...". Malformed
        /// bytes make the SecurityIdentifier constructor throw.
        /// </summary>
        internal static string GetSidFromBinarySid(object sidBytes)
        {
            byte[] bSid = sidBytes as byte[];
            if (bSid == null)
            {
                throw new Exception("Unable to retrieve a SID for an identity from Active Directory");
            }

            SecurityIdentifier sid = new SecurityIdentifier(bSid, 0);

            return sid.ToString();
        }

        /// <summary>
        /// Converts the string to bytes and decodes them. It returns 0 unless the authority is 5
        /// and there are exactly five sub-authorities. For "S-1-5-21-a-b-c-1104" it returns 1104;
        /// for "S-1-5-32-544" it returns 0, because that SID has only two sub-authorities.
        /// </summary>
        internal static uint GetSidRID(string sid)
        {
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(sid);
            byte[] bytes = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(bytes, 0);
            // If this is a member of an NT domain, there will be 5 sub-authorities.
            // Otherwise, there will be only 3. The last sub-authority already is the RID.
            // (The first 4 is the domain ID.)
            int revision;
            ulong authority;
            uint[] subAuthorities = DecodeSid(bytes, out revision, out authority);

            // Actually, this is quite common, but doubt that we are interested in it
            // https://social.msdn.microsoft.com/Forums/vstudio/en-US/c4b32034-ffc1-4a0a-a44e-efaa54968d1c/interpreting-the-security-identifier-sid?forum=netfxbcl
            if (authority != 5)
            {
                return 0;
            }

            if (subAuthorities.Length != 5)
            {
                return 0;
            }

            // Last sub authority is the actual RID.
            return subAuthorities[4];
        }

        /// <summary>
        /// Keeps the first four sub-authorities and re-encodes them with the same authority, so the
        /// bytes of "S-1-5-21-a-b-c-1104" become those of "S-1-5-21-a-b-c". Input with fewer than
        /// four sub-authorities throws IndexOutOfRangeException, and EncodeSid always writes the
        /// revision as 1.
        /// </summary>
        internal static byte[] GetDomainSid(byte[] binarySid)
        {
            int revision;
            ulong authority;
            uint[] subAuthorities = DecodeSid(binarySid, out revision, out authority);

            uint[] newAuthorities = new uint[4] { subAuthorities[0], subAuthorities[1], subAuthorities[2], subAuthorities[3] };

            byte[] newSid = EncodeSid(authority, newAuthorities);

            return newSid;
        }

        internal static bool IsLocalDomain(string domainName)
        {
            return _localMachineName.Equals(domainName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True only when the authority is 5 and the first sub-authority is 32, as in
        /// "S-1-5-32-544"; "S-1-5-21-..." and any other authority give false.
        /// </summary>
        internal static bool IsBuiltinAccount(string sid)
        {
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(sid);
            byte[] bytes = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(bytes, 0);
            // If this is a member of an NT domain, there will be 5 sub-authorities.
            // Otherwise, there will be only 3. The last sub-authority already is the RID.
            // (The first 4 is the domain ID.)
            int revision;
            ulong authority;
            uint[] subAuthorities = DecodeSid(bytes, out revision, out authority);
            if (authority != 5)
            {
                return false;
            }
            bool result = subAuthorities.Length != 0 && subAuthorities[0] == 32;

            return result;
        }

        /// <summary>
        /// Writes the layout that DecodeSid reads: byte 0 is revision 1, byte 1 is the
        /// sub-authority count, and bytes 2 to 7 hold the 48-bit authority, most significant byte
        /// first. Each sub-authority follows as four little-endian bytes, so four sub-authorities
        /// give 8 + 16 = 24 bytes.
        /// </summary>
        internal static byte[] EncodeSid(ulong authority, uint[] subAuthorities)
        {
            byte[] sid = new byte[8 + subAuthorities.Length * 4];

            sid[0] = 1; // revision
            sid[1] = (byte)(subAuthorities.Length);

            for (int i = 0; i < 6; i++)
            {
                sid[2 + i] = (byte)((authority >> (8 * (5 - i))) & 0xFF);
            }

            for (int i = 0; i < subAuthorities.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    sid[8 + (4 * i) + j] = (byte)((subAuthorities[i] >> (8 * j)) & 0xFF);
                }
            }
            return sid;
        }

        /// <summary>
        /// Reads that layout without checking the buffer length, so a buffer shorter than 8 + 4 ×
        /// count throws IndexOutOfRangeException. The usual authority bytes 0,0,0,0,0,5 decode to
        /// 5.
        /// </summary>
        internal static uint[] DecodeSid(byte[] binarySid, out int revision, out ulong authority)
        {
            revision = binarySid[0];
            int subAuthorityCount = binarySid[1];
            authority = (ulong)((binarySid[2] << 8) + binarySid[3] + (binarySid[4] << 24) + (binarySid[5] << 16) + (binarySid[6] << 8) + binarySid[7]);
            uint[] subAuthorities = new uint[subAuthorityCount];
            for (int i = 0; i < subAuthorityCount; i++)
            {
                subAuthorities[i] = (uint)(binarySid[8 + (4 * i)]) + ((uint)(binarySid[9 + (4 * i)]) << 8) + ((uint)(binarySid[10 + (4 * i)]) << 16) + ((uint)(binarySid[11 + (4 * i)]) << 24);
            }
            return subAuthorities;
        }

        /// <summary>
        /// Null and non-string values become the empty string; strings are trimmed, so "  Bob "
        /// gives "Bob".
        /// </summary>
        internal static string NormalizeString(object value)
        {
            string str = value as string;
            str = str == null ? string.Empty : str.Trim();
            return str;
        }
        private static string _localMachineName = Environment.MachineName;

        internal static readonly string _LDAPToken = "LDAP://";

        internal static readonly string _WinNTToken = "WinNT://";

        internal static readonly string _LocalToken = "LOCAL://";
    }

}
