/*
 * Resolves Windows security identifiers and role ids. GetAccessor turns a SID string into a role,
 * local, directory or generic accessor through a native SID-to-name lookup. ReadIdentityFromSource
 * then asks that accessor for the identity and purges the cache when the account is gone, and the
 * GetSid helpers go the other way, from a name, a distinguished name or a binary value. EncodeSid
 * and DecodeSid handle the binary SID layout that GetDomainSid and the sub-authority checks rest
 * on.
 */
using System;
using System.ComponentModel;
using System.DirectoryServices;
using System.Diagnostics;
using System.Globalization;
using System.Security.Principal;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Reads an identity (user, group or role) from where it is kept: the machine's accounts, the
    /// domain or the roles. The server's own copy of the accessor that the management engine also
    /// holds; here the queries run in a request context.
    /// </summary>
    internal abstract class IdentityAccessor
    {
        internal static readonly string _LDAPToken = "LDAP://";
        internal static readonly string _WinNTToken = "WinNT://";
        internal static readonly string _LocalToken = "LOCAL://";

        private const int ERROR_NONE_MAPPED = 1332;
        /// <summary>
        /// Read once when the type initializes, so a later machine rename is not seen by
        /// IsLocalDomain while the process runs.
        /// </summary>
        private static readonly string _localMachineName = System.Environment.MachineName;

        /// <summary>
        /// Set once by the constructor from the values the native lookup in GetAccessor produced,
        /// and kept for subclasses.
        /// </summary>
        protected string _sid;
        protected string _domain;
        protected string _userName;
        protected AccountType _accountType;

        protected IdentityAccessor(string sid, string domain, string userName, AccountType accountType)
        {
            _sid = sid;
            _domain = domain;
            _userName = userName;
            _accountType = accountType;
        }

        public abstract Identity QueryIdentity(IGeminiRequestContext requestContext, bool includeMembers);

        /// <summary>
        /// The identity read from its source; null when there is none. An account that no longer
        /// exists is also removed from the identity cache.
        /// </summary>
        internal static Identity ReadIdentityFromSource(IGeminiRequestContext requestContext, string sid)
        {
            IdentityAccessor accessor = GetAccessor(sid);
            if (accessor != null)
            {
                return accessor.QueryIdentity(requestContext, true);
            }

            // GetAccessor returns null only for a SID that maps to no account. Its cached row is
            // deleted and the in-memory cache cleared, so neither cache serves the vanished
            // account.
            if (!IsRoleIdentity(sid))
            {
                using (IIdentityCacheComponent component = requestContext.CreateIdentityCacheComponent())
                {
                    component.DeleteIdentity(sid, false);
                }
                IdentityCache.ClearMemoryCache();
            }
            return null;
        }

        /// <summary>
        /// The accessor for a SID: roles (ids that are no Windows SID), the machine's accounts,
        /// domain accounts, or the plain account; null for an account that no longer exists.
        /// </summary>
        internal static IdentityAccessor GetAccessor(string sid)
        {
            // Roles skip the native lookup entirely.
            if (IsRoleIdentity(sid))
            {
                return new RoleAccessor(sid);
            }

            string domain = String.Empty;
            string username = String.Empty;
            AccountType type = AccountType.SidTypeInvalid;
            try
            {
                // A string that is not a valid SID makes this constructor throw ArgumentException,
                // which is not caught here and leaves GetAccessor.
                SecurityIdentifier secIdentifier = new SecurityIdentifier(sid);
                byte[] sidByte = new byte[secIdentifier.BinaryLength];
                secIdentifier.GetBinaryForm(sidByte, 0);
                username = NativeMethods.SidToName(sidByte, out domain, out type);
            }
            catch (Win32Exception e)
            {
                // Only the no-mapping error means the account is gone. Any other Win32 error falls
                // through with the empty domain, which yields a GenericIdentityAccessor.
                if (e.NativeErrorCode == ERROR_NONE_MAPPED)
                {
                    return null;
                }
            }

            // No domain name came back, for example after a non-mapping lookup error, so the plain
            // accessor is used.
            if (String.IsNullOrEmpty(domain))
            {
                return new GenericIdentityAccessor(sid, domain, username, type);
            }
            // The order matters. S-1-5-32-544 under domain BUILTIN, which is not the machine name,
            // still gets a SAMAccessor because the built-in test comes first. A S-1-5-21 SID from
            // another domain gets the directory accessor, and one such as S-1-5-18 stays generic.
            if (IsLocalDomain(domain) || IsBuiltinAccount(sid))
            {
                return new SAMAccessor(sid, domain, username, type);
            }
            if (IsNTAccount(sid))
            {
                return new ActiveDirectoryAccessor(sid, domain, username, type);
            }
            return new GenericIdentityAccessor(sid, domain, username, type);
        }

        internal static string GetSidBySearchFactor(IGeminiRequestContext requestContext, SearchFactor factor, string factorValue)
        {
            switch (factor)
            {
                case SearchFactor.Sid:
                    // An empty value gives null. Otherwise the value is parsed and returned in its
                    // canonical string form, and a malformed one gives null instead of throwing.
                    if (String.IsNullOrEmpty(factorValue))
                    {
                        return null;
                    }
                    try
                    {
                        return new SecurityIdentifier(factorValue).Value;
                    }
                    catch (ArgumentException)
                    {
                        return null;
                    }
                case SearchFactor.AccountName:
                    return GetSidFromAccountName(requestContext, factorValue);
                case SearchFactor.DistinguishedName:
                    return GetSidFromDistinguishedName(factorValue);
                default:
                    // An undefined SearchFactor value is the only case here that throws.
                    throw new InvalidEnumArgumentException("SearchFactor out of range");
            }
        }

        internal static string GetSidFromBinarySid(object sidBytes)
        {
            // The directory's objectSid must arrive as a byte array; anything else, null included,
            // raises ActiveDirectoryAccessException.
            byte[] binarySid = sidBytes as byte[];
            if (binarySid == null)
            {
                throw new ActiveDirectoryAccessException();
            }
            return new SecurityIdentifier(binarySid, 0).ToString();
        }

        /// <summary>
        /// The SID of a Windows account ("domain\user", or a user of this machine); null when the
        /// name is malformed or names no account.
        /// </summary>
        internal static string GetSidFromAccountName(IGeminiRequestContext requestContext, string name)
        {
            string domain;
            string user;
            bool isRole;
            bool isBasicUser;
            SecurityManagerService.ParseIdentityName(name, out domain, out user, out isRole, out isBasicUser);

            try
            {
                NTAccount account = IsLocalDomain(domain)
                    ? new NTAccount(user)
                    : new NTAccount(String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", domain, user));
                return account.Translate(typeof(SecurityIdentifier)).Value;
            }
            catch (ArgumentException)
            {
                Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Lookup account name '{0}' failed with ArgumentNullException or ArgumentException", name), "GetSidFromAccountName");
                return null;
            }
            catch (IdentityNotMappedException)
            {
                Trace.WriteLine(String.Format(CultureInfo.InvariantCulture, "Lookup account name '{0}' failed with IdentityNotMappedException", name), "GetSidFromAccountName");
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown before the SystemException handler below, so it
                // is not wrapped as a directory error. IdentityNotMappedException instead falls
                // through to the null return.
                throw;
            }
            catch (SystemException e)
            {
                throw new ActiveDirectoryAccessException(e.Message, e);
            }
            return null;
        }

        internal static string GetSidFromDistinguishedName(string distinguishedName)
        {
            if (String.IsNullOrEmpty(distinguishedName))
            {
                return null;
            }

            DirectoryEntry entry;
            if (distinguishedName.StartsWith(_WinNTToken, StringComparison.OrdinalIgnoreCase))
            {
                entry = new DirectoryEntry(distinguishedName);
            }
            else if (distinguishedName.StartsWith(_LocalToken, StringComparison.OrdinalIgnoreCase))
            {
                entry = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "WinNT://./{0}", distinguishedName.Substring(_LocalToken.Length)));
            }
            else
            {
                entry = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "LDAP://{0}", distinguishedName.Replace(@"/", @"\/")));
                // A mail contact stands for the account that it names.
                if (entry.SchemaClassName.Equals("contact") && entry.Properties["msDS-SourceObjectDN"] != null)
                {
                    distinguishedName = entry.Properties["msDS-SourceObjectDN"].Value.ToString();
                    entry = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "LDAP://{0}", distinguishedName.Replace(@"/", @"\/")));
                }
            }

            using (entry)
            {
                // An entry with no objectSid gives null, and a present one is converted from its
                // binary form.
                return entry.Properties["objectSid"] != null ? GetSidFromBinarySid(entry.Properties["objectSid"].Value) : null;
            }
        }

        /// <summary>
        /// The domain part of a binary SID: the SID without its relative id.
        /// </summary>
        internal static byte[] GetDomainSid(byte[] binarySid)
        {
            int revision;
            ulong authority;
            uint[] tokens = DecodeSid(binarySid, out revision, out authority);
            // Keeps the first four sub-authorities. For a domain account S-1-5-21-a-b-c-rid these
            // are 21, a, b and c, giving S-1-5-21-a-b-c, and EncodeSid always writes revision 1.
            return EncodeSid(authority, new uint[] { tokens[0], tokens[1], tokens[2], tokens[3] });
        }

        internal static bool IsLocalDomain(string domainName)
        {
            // The comparison is ordinal and ignores case, so MYPC matches mypc, and a null domain
            // never matches.
            return _localMachineName.Equals(domainName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Built-in accounts: authority 5, first sub-authority 32 (S-1-5-32-...).
        /// </summary>
        internal static bool IsBuiltinAccount(string sid)
        {
            return HasNtSubAuthority(sid, 32);
        }

        /// <summary>
        /// Domain and machine accounts: authority 5, first sub-authority 21 (S-1-5-21-...).
        /// </summary>
        internal static bool IsNTAccount(string sid)
        {
            return HasNtSubAuthority(sid, 21);
        }

        /// <summary>
        /// A Windows SID starts with "S"; any other id (and an empty one) is a role.
        /// </summary>
        internal static bool IsRoleIdentity(string sid)
        {
            return sid == null || !sid.StartsWith("S", StringComparison.OrdinalIgnoreCase);
        }

        private static bool HasNtSubAuthority(string sid, uint firstSubAuthority)
        {
            // The string is converted to binary and decoded, so a malformed SID throws
            // ArgumentException here.
            SecurityIdentifier secIdentifier = new SecurityIdentifier(sid);
            byte[] binarySid = new byte[secIdentifier.BinaryLength];
            secIdentifier.GetBinaryForm(binarySid, 0);
            int revision;
            ulong authority;
            uint[] tokens = DecodeSid(binarySid, out revision, out authority);
            // S-1-5-21-... decodes to authority 5 with first token 21, so IsNTAccount is true and
            // IsBuiltinAccount is false.
            return authority == 5 && tokens.Length > 0 && tokens[0] == firstSubAuthority;
        }

        internal static byte[] EncodeSid(ulong authority, uint[] subAuthorities)
        {
            // The layout is 8 header bytes plus 4 per sub-authority. For example, authority 5 with
            // tokens 21 and 7 gives 16 bytes: 01 02 00 00 00 00 00 05 15 00 00 00 07 00 00 00.
            byte[] bytes = new byte[8 + (subAuthorities.Length * 4)];
            bytes[0] = 1;
            bytes[1] = (byte)subAuthorities.Length;
            for (int i = 0; i < 6; i++)
            {
                // The six authority bytes are written most significant first, so i = 0 takes bits
                // 40 to 47; each sub-authority below is written lowest byte first.
                bytes[2 + i] = (byte)((authority >> (8 * (5 - i))) & 0xff);
            }
            for (int i = 0; i < subAuthorities.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    bytes[8 + (4 * i) + j] = (byte)((subAuthorities[i] >> (8 * j)) & 0xff);
                }
            }
            return bytes;
        }

        /// <summary>
        /// The sub-authorities of a binary SID, with its revision and (big-endian) authority.
        /// </summary>
        internal static uint[] DecodeSid(byte[] binarySid, out int revision, out ulong authority)
        {
            // Reverses EncodeSid: the count byte sets how many 4-byte values follow, and the
            // authority is rebuilt by shifting in bytes 2 to 7.
            revision = binarySid[0];
            int count = binarySid[1];
            authority = 0;
            for (int i = 2; i < 8; i++)
            {
                authority = (authority << 8) + binarySid[i];
            }

            uint[] subAuthorities = new uint[count];
            for (int i = 0; i < count; ++i)
            {
                // Decoding the 16 bytes from the EncodeSid example gives back authority 5 and
                // tokens 21 and 7.
                subAuthorities[i] = binarySid[8 + (4 * i)]
                                    + ((uint)binarySid[8 + (4 * i) + 1] << 8)
                                    + ((uint)binarySid[8 + (4 * i) + 2] << 16)
                                    + ((uint)binarySid[8 + (4 * i) + 3] << 24);
            }
            return subAuthorities;
        }

        internal static string NormalizeString(object value)
        {
            // A null or non-string value gives an empty string, and a string is trimmed, so " x "
            // becomes "x".
            string result = value as string;
            return result == null ? String.Empty : result.Trim();
        }
    }
}
