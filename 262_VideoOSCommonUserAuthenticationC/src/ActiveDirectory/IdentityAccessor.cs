using System;
using System.ComponentModel;
using System.DirectoryServices;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Configuration;
using static VideoOS.Common.UserAuthenticationCache.Interop.NativeMethods;
using System.Security.Principal;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.UserAuthenticationCache.ActiveDirectory
{
    /// <summary>
    /// Accessor base class for onboarding identities from active directory, sam user account databases, and machine local sam database.
    /// </summary>
    internal abstract class IdentityAccessor
    {
        /// <summary>
        /// SID in string form, e.g. "S-1-5-21-...-1002"; all lookups in this class start from it.
        /// </summary>
        protected readonly string _sid;
        protected readonly string _domain;
        /// <summary>
        /// Name of account which is already trimmed of any domain information.  Used to ADSI query identity within a domain.
        /// </summary>
        protected readonly string _userName;
        protected readonly AccountType _accountType;
        /// <summary>
        /// Read once when the type loads; IsLocalDomain compares domain names against it ignoring
        /// case.
        /// </summary>
        private static string _localMachineName = Environment.MachineName;

        internal static readonly string LDAPToken = "LDAP://";
        internal static readonly string WinNTToken = "WinNT://";
        internal static readonly string LocalToken = "LOCAL://";

        /// <summary>
        /// Query the identity source and provide an identity structure
        /// </summary>
        /// <param name="includeMembers">Include group membership in return identity object</param>
        /// <returns>Instance of an identity which was found by SID</returns>
        public abstract VideoOS.Management.Common.Identity QueryIdentity(bool includeMembers);

        /// <summary>
        /// Constructor all requires parameters for query and verification, need to operation on sid, domain name, username, and account type
        /// </summary>
        /// <param name="sid">Identity sid string</param>
        /// <param name="domain">Identity domain</param>
        /// <param name="userName">Identity account name (strip the `domain` prefix)</param>
        /// <param name="accountType">Win32 account type enum indicating user flag for group or user</param>
        public IdentityAccessor(string sid, string domain, string userName, AccountType accountType)
        {
            _sid = sid;
            _domain = domain;
            _userName = userName;
            _accountType = accountType;
        }

        /// <summary>
        /// Reads an identity, including its members, from the source matching the provided SID value.
        /// </summary>
        /// <param name="sid">Identity sid</param>
        /// <returns>The identity found, or null when no account was found</returns>
        internal static VideoOS.Management.Common.Identity ReadIdentityFromSource(string sid, ILog logger)
        {
            VideoOS.Management.Common.Identity result = null;
            IdentityAccessor accessor = GetAccessor(sid, logger);
            if (accessor != null)
            {
                result = accessor.QueryIdentity(true);
            }
            return result;
        }

        /// <summary>
        /// Resolves the SID to an account and picks the accessor type. Throws for role identities.
        /// Returns null only when Windows reports error 1332, meaning no account maps to the SID.
        /// </summary>
        internal static IdentityAccessor GetAccessor(string sid, ILog logger)
        {
            if (IsRoleIdentity(sid))
            {
                throw new Exception("Role sid not supported");
            }

            string domainName = string.Empty;
            string accountName = string.Empty;
            AccountType foundType = AccountType.SidTypeInvalid;

            try
            {
                // First we'll turn user string sid value into a byte array
                var securityIdentifier = new SecurityIdentifier(sid);
                byte[] sidArray = new byte[securityIdentifier.BinaryLength];
                securityIdentifier.GetBinaryForm(sidArray, 0);

                accountName = SidToName(sidArray, out domainName, out foundType);
            }
            catch (Win32Exception ex)
            {
                // 1332 -> Account name and security identifier mapping could not be performed
                if (ex.NativeErrorCode == 1332)
                {
                    // No account found, we'll return null to indicate no account was found.  Calling function can and should handle nun performance as they are responsible for generating an exception to bubble up.
                    return null;
                }
                throw;
            }

            // An empty domain sends the SID to the generic accessor instead of a SAM or directory
            // lookup.
            if (string.IsNullOrEmpty(domainName))
            {
                return new GenericIdentityAccessor(sid, domainName, accountName, foundType);
            }
            else if (IsLocalDomain(domainName) || IsBuiltinAccount(sid))
            {
                return new SAMAccessor(sid, domainName, accountName, foundType);
            }
            else
            {
                return new ActiveDirectoryAccessor(sid, domainName, accountName, foundType, logger);
            }
        }

        /// <summary>
        /// Converts an "objectSid" property value to string form. Anything other than a byte array
        /// throws, so null also throws.
        /// </summary>
        internal static string GetSidFromBinarySid(object sidBytes)
        {
            if (!(sidBytes is byte[] byteSid))
                throw new Exception("Unable to retrieve a SID for an identity from Active Directory");

            return new SecurityIdentifier(byteSid, 0).ToString();
        }

        internal static string GetSidFromDistinguishedName(string distinguishedName)
        {
            if (string.IsNullOrEmpty(distinguishedName))
            {
                return null;
            }

            DirectoryEntry entity = null;
            if (distinguishedName.StartsWith(WinNTToken, StringComparison.OrdinalIgnoreCase))
            {
                entity = new DirectoryEntry(distinguishedName);
            }
            else if (distinguishedName.StartsWith(LocalToken, StringComparison.OrdinalIgnoreCase))
            {
                entity = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "WinNT://./{0}", distinguishedName.Substring(LocalToken.Length)));
            }
            else
            {
                // A '/' inside a DN would be read as an ADsPath separator, so it is escaped as
                // "\/".
                entity = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "LDAP://{0}", distinguishedName.Replace("/", "\\/")));
                // A contact may refer to its source object, in which case the source object is used instead
                if (entity != null && entity.SchemaClassName.Equals("contact") && entity.Properties["msDS-SourceObjectDN"].Value != null)
                {
                    distinguishedName = entity.Properties["msDS-SourceObjectDN"].Value.ToString();
                    entity = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "LDAP://{0}", distinguishedName.Replace("/", "\\/")));
                }
            }

            string sid = null;
            if (entity != null && entity.Properties["objectSid"] != null)
            {
                // The returned entry is disposed after the SID is read. The first entry bound for
                // a contact is replaced without being disposed.
                sid = GetSidFromBinarySid(entity.Properties["objectSid"].Value);
            }
            entity?.Dispose();
            return sid;
        }

        /// <summary>
        /// Returns the last sub-authority (the RID) only for an NT authority (5) SID with exactly
        /// five sub-authorities. Any other SID returns 0. Example:
        /// S-1-5-21-249801958-545354318-1707540967-1002 gives 1002.
        /// </summary>
        internal static uint GetSidRID(string sid)
        {
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(sid);
            byte[] sidArray = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(sidArray, 0);

            int revision; ulong authority;
            uint[] subAuthorities = DecodeSid(sidArray, out revision, out authority);

            if (authority != 5)
            {
                return 0;
            }

            if (subAuthorities.Length != 5)
            {
                return 0;
            }

            return subAuthorities[4];
        }

        /// <summary>
        /// Precondition: the SID has at least four sub-authorities, otherwise indexing throws.
        /// Keeps the first four and drops the rest. Example: S-1-5-21-a-b-c-1002 becomes
        /// S-1-5-21-a-b-c.
        /// </summary>
        internal static byte[] GetDomainSid(byte[] binarySid)
        {
            int revision; ulong authority;
            uint[] subAuthorities = DecodeSid(binarySid, out revision, out authority);
            uint[] domainParts = new uint[] { subAuthorities[0], subAuthorities[1], subAuthorities[2], subAuthorities[3] };
            return EncodeSid(authority, domainParts);
        }

        internal static bool IsLocalDomain(string domainName)
        {
            return _localMachineName.Equals(domainName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// True for the BUILTIN domain, S-1-5-32-..., e.g. S-1-5-32-544.
        /// </summary>
        internal static bool IsBuiltinAccount(string sid)
        {
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(sid);
            byte[] sidArray = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(sidArray, 0);

            int revision; ulong authority;
            uint[] subAuthorities = DecodeSid(sidArray, out revision, out authority);

            if (authority != 5)
            {
                return false;
            }

            return subAuthorities.Length > 0 && subAuthorities[0] == 32;
        }

        /// <summary>
        /// SID byte array format example:
        /// 01 05 00 00 00 00 00 05 15 00 00 00 A6 81 E5 0F 4E DD 64 20 E7 03 4B 65 EA 03 00 00
        /// 01 is the version
        /// 05 is the number of sub auths...S-1-5-21-249801958-545354318-1707540967-1002
        /// 00 00 00 00 00 05 is the Authority machine / domain
        /// 15 00 00 00 is 21 which signifies a domain / machine
        /// A6 81 E5 0F 4E DD 64 20 E7 03 4B 65 is first three sub auths
        /// EA 03 00 00 is 1002 the rid
        /// </summary>
        /// <param name="authority"></param>
        /// <param name="subAuthorities"></param>
        /// <returns></returns>
        internal static byte[] EncodeSid(ulong authority, uint[] subAuthorities)
        {
            // Eight header bytes (revision, count, 6-byte authority) plus four bytes per
            // sub-authority. Example: five sub-authorities gives 28 bytes.
            byte[] sid = new byte[8 + subAuthorities.Length * 4];

            /* First byte accepted always has value 1 */
            sid[0] = 1;

            // Count is stored in one byte, so more than 255 sub-authorities would wrap.
            sid[1] = (byte)subAuthorities.Length;

            for (int i = 0; i < 6; i++)
            {
                /* Insert the 6 byte authority */
                sid[2 + i] = (byte)(((authority) >> ((5 - i) * 8)) & 0xFF);
            }

            for (int i = 0; i < subAuthorities.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    /* Insert 4 bytes of the subAuth */
                    sid[8 + (4 * i) + j] = (byte)(((subAuthorities[i]) >> (j * 8)) & 0xFF);
                }
            }
            return sid;
        }

        /// <summary>
        /// SID byte array format example:
        /// 01 05 00 00 00 00 00 05 15 00 00 00 A6 81 E5 0F 4E DD 64 20 E7 03 4B 65 EA 03 00 00
        /// 01 is the version
        /// 05 is the number of sub auths...S-1-5-21-249801958-545354318-1707540967-1002
        /// 00 00 00 00 00 05 is the Authority machine / domain
        /// 15 00 00 00 is 21 which signifies a domain / machine
        /// A6 81 E5 0F 4E DD 64 20 E7 03 4B 65 is first three sub auths
        /// EA 03 00 00 is 1002 the rid
        /// </summary>
        /// <param name="binarySid"></param>
        /// <param name="revision"></param>
        /// <param name="authority"></param>
        /// <returns></returns>
        internal static uint[] DecodeSid(byte[] binarySid, out int revision, out ulong authority)
        {
            /* First byte always is the version, we will throw that out */
            revision = binarySid[0];

            /* Next byte is the number of sub authorities */
            int count = binarySid[1];

            /* Skip version and subAuthCount bytes, the next six bytes are the authority, concatenate them */
            authority = (ulong)(
                (binarySid[2] << 8) +
                binarySid[3] +
                (binarySid[4] << 24) +
                (binarySid[5] << 16) +
                (binarySid[6] << 8) +
                binarySid[7]);

            /* Now skip to beginning of the sub auth array */
            var subAuthorities = new uint[count];
            // The input must hold at least 8 + 4 * count bytes, or indexing throws.
            for (int i = 0; i < count; i++)
            {
                /* Every four bytes in the binarySid is a subauthority, concatenate all four */
                subAuthorities[i] =
                    (uint)binarySid[8 + (4 * i)] +
                    (((uint)binarySid[9 + (4 * i)]) << 8) +
                    (((uint)binarySid[10 + (4 * i)]) << 16) +
                    (((uint)binarySid[11 + (4 * i)]) << 24);
            }
            return subAuthorities;
        }

        /// <summary>
        /// Non-string values and null both become an empty string. Strings are trimmed.
        /// </summary>
        internal static string NormalizeString(object value)
        {
            string result = value as string;
            result = result == null ? string.Empty : result.Trim();
            return result;
        }

        /// <summary>
        /// Any value not starting with 'S' (case-insensitive) counts as a role, including an empty
        /// string. A null sid throws.
        /// </summary>
        internal static bool IsRoleIdentity(string sid)
        {
            if (sid.StartsWith("S", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same resolution rules as GetAccessor. True only for a SID with a non-local,
        /// non-BUILTIN domain. Error 1332, and any other lookup error, returns false; the caller
        /// then looks the user up by account name and, failing that, by SID.
        /// </summary>
        internal static bool IsActiveDirectoryUser(string sid, ILog logger)
        {
            if (IsRoleIdentity(sid))
            {
                throw new Exception("Role sid not supported");
            }

            string domainName = string.Empty, accountName  = string.Empty;
            AccountType foundType = AccountType.SidTypeInvalid;

            try
            {
                // First we'll turn user string sid value into a byte array
                var securityIdentifier = new SecurityIdentifier(sid);
                byte[] sidArray = new byte[securityIdentifier.BinaryLength];
                securityIdentifier.GetBinaryForm(sidArray, 0);

                accountName = SidToName(sidArray, out domainName, out foundType);
            }
            catch (Win32Exception ex)
            {
                // 1332 -> Account name and security identifier mapping could not be performed
                if (ex.NativeErrorCode == 1332)
                {
                    // No account found, we'll return false to indicate no account was found.
                    return false;
                }
            }

            if (string.IsNullOrEmpty(domainName))
            {
                return false;
            }
            else if (IsLocalDomain(domainName) || IsBuiltinAccount(sid))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
