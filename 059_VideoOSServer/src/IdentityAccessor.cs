/*
 * Resolves Windows security identifiers (SIDs) to account information, and account names or
 * directory paths back to SIDs. GetAccessor parses a SID, looks up its name, domain and account
 * type, and picks a subclass by where the account lives: RoleAccessor for strings not starting
 * with "S", SAMAccessor for the local machine or built-in accounts, ActiveDirectoryAccessor for
 * domain accounts, and GenericIdentityAccessor for everything else. ReadIdentityFromSource then
 * asks the chosen subclass for the identity including members. The static helpers decode and
 * encode the binary SID layout by hand, so they can test the identifier authority and the first
 * sub-authority and extract the trailing RID.
 */
using System;
using System.ComponentModel;
using System.DirectoryServices;
using System.Diagnostics;
using System.Globalization;
using System.Security.Principal;
using System.Security.AccessControl;
using VideoOS.Common.Integration;
using VideoOS.Server;
using VideoOS.Management.Common;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server
{
    internal abstract class IdentityAccessor
    {

        internal static readonly string _LDAPToken = "LDAP://";
        internal static readonly string _WinNTToken = "WinNT://";
        internal static readonly string _LocalToken = "LOCAL://";

        /// <summary>
        /// Win32 error code that GetAccessor treats as a SID with no account behind it.
        /// </summary>
        private const int ERROR_NONE_MAPPED = 1332;

        /// <summary>
        /// These fields are filled from the SID lookup in GetAccessor; the domain can be empty when
        /// the lookup failed or returned none.
        /// </summary>
        protected string _sid;
        protected string _domain;
        protected string _userName;
        protected AccountType _accountType;

        public string DomainUserName
        {
            get { return _domain + "\\" + _userName; }
        }

        public IdentityAccessor(string sid, string domain, string userName, AccountType accountType)
        {
            _sid = sid;
            _domain = domain;
            _userName = userName;
            _accountType = accountType;
        }

        // Reads the identity information based on the given sid directly from its source..
        internal static Identity ReadIdentityFromSource(string sid)
        {
            // Stays null when GetAccessor returns null, which happens after an unmapped SID has
            // been purged from the cache.
            Identity identity = null;

            IdentityAccessor accessor = GetAccessor(sid);
            if (accessor != null)
            {
                identity = accessor.QueryIdentity(true);
            }

            return identity;
        }

        internal static IdentityAccessor GetAccessor(string sid)
        {
            // Null and any string not starting with "S" count as role identities and skip the
            // Windows lookup entirely.
            if (IsRoleIdentity(sid))
            {
                return new RoleAccessor(sid);
            }

            string domain = String.Empty;
            string username = String.Empty;
            AccountType type = AccountType.SidTypeInvalid;
            try
            {
                // A string that SecurityIdentifier cannot parse throws here and is not caught,
                // since only Win32Exception is handled below.
                SecurityIdentifier secIdentifier = new SecurityIdentifier(sid);
                byte[] sidByte = new byte[secIdentifier.BinaryLength];
                secIdentifier.GetBinaryForm(sidByte, 0);
                username = NativeMethods.SidToName(sidByte, out domain, out type);
            }
            catch (Win32Exception e)
            {
                // An unmapped SID is deleted from the identity cache table and the in-memory cache
                // is cleared so the stale entry is not served again, and no accessor is returned.
                // Other Win32 error codes are swallowed and fall through with an empty domain,
                // which ends in GenericIdentityAccessor.
                if (e.NativeErrorCode == ERROR_NONE_MAPPED)
                {
                    using (IdentityCacheComponent component = new IdentityCacheComponent(ServerConfig.Instance.DatabaseConnectionString))
                    {
                        component.DeleteIdentity(sid);
                        IdentityCache.ClearMemoryCache();
                        return null;
                    }
                }
            }

            if (String.IsNullOrEmpty(domain))
            {
                return new GenericIdentityAccessor(sid, domain, username, type);
            }

            // Order matters here. The local-machine and built-in checks run before IsNTAccount, so
            // a domain-style SID whose domain equals this machine's name goes to SAMAccessor and
            // not ActiveDirectoryAccessor.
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

        internal static string GetSidBySearchFactor(SearchFactor factor, string factorValue)
        {
            switch (factor)
            {
                case SearchFactor.Sid:
                    if (String.IsNullOrEmpty(factorValue))
                    {
                        return null;
                    }

                    try
                    {
                        // Parsing and reading Value turns the text into the canonical SID string;
                        // empty or unparsable input returns null instead of throwing.
                        SecurityIdentifier sid = new SecurityIdentifier(factorValue);

                        return sid.Value;
                    }
                    catch (ArgumentException)
                    {
                        return null;
                    }
                case SearchFactor.AccountName:
                    return GetSidFromAccountName(factorValue);
                case SearchFactor.DistinguishedName:
                    return GetSidFromDistinguishedName(factorValue);
                default:
                    // Only the three listed factors are supported; any other enum value is an
                    // argument error.
                    throw new InvalidEnumArgumentException("SearchFactor out of range");

            }
        }

        internal static string GetSidFromBinarySid(object sidBytes)
        {
            // The directory hands objectSid over as object; anything other than a byte array is
            // reported as an ActiveDirectoryAccessException.
            byte[] binarySid = sidBytes as byte[];
            if (binarySid == null)
            {
                throw new ActiveDirectoryAccessException(Properties.Resources.VmoGetSidException);
            }

            SecurityIdentifier secIdentifier = new SecurityIdentifier(binarySid, 0);

            return secIdentifier.ToString();
        }

        internal static string GetSidFromAccountName(string name)
        {
            string domain = null;
            string user = null;

            VmoSecurityManager.ParseIdentityName(name, out domain, out user);

            try
            {
                NTAccount account;
                // For this machine, the bare user name is translated, so the local account is
                // found without a machine prefix.
                if (IsLocalDomain(domain))
                {
                    account = new NTAccount(user);
                }
                else
                {
                    account = new NTAccount(String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", domain, user));
                }

                IdentityReference secIdentifier = account.Translate(typeof(SecurityIdentifier));

                return (secIdentifier.Value);
            }
            //Catch the Argument Exceptions(NTAccount Constructor)- NTAccount Constructor throws this exception
            //when it parses Unicode with special characters like "&",".",">" and "<"
            //Without this exception catch, Cluster box constantly throws fatal Exception in the Recorder logs
            //until the user changes the full name somewhere to remove Unicode special characters.
            catch (ArgumentException)//ArgumentException is base class for NTAccount FormatException
            {
                Trace.WriteLine(
                    String.Format(CultureInfo.InvariantCulture, "Lookup account name '{0}' failed with ArgumentNullException or ArgumentException", name),
                    "GetSidFromAccountName");

                return null;
            }
            catch (IdentityNotMappedException)
            {
                // An account that cannot be mapped is traced and falls through to the final return
                // null.
                Trace.WriteLine(
                    String.Format(CultureInfo.InvariantCulture, "Lookup account name '{0}' failed with IdentityNotMappedException", name),
                    "GetSidFromAccountName");
            }
            // Can't exception filter due to premier requirements
            catch (OutOfMemoryException)
            {
                // Rethrown unwrapped so that memory exhaustion is not reported as a lookup
                // failure. This handler has to stay above the SystemException handler because
                // OutOfMemoryException is one.
                throw;
            }
            // Can't exception filter due to premier requirements
            catch (SystemException e)
            {
                // Every other SystemException from the lookup is wrapped together with the account
                // name. The ArgumentException and IdentityNotMappedException handlers come before
                // this one because both are SystemExceptions too.
                throw new ActiveDirectoryAccessException(
                    String.Format(CultureInfo.InvariantCulture, Properties.Resources.LookupSidException, name), e);

            }
            return null;
        }

        internal static string GetSidFromDistinguishedName(string distinguishedName)
        {

            // A null or empty path returns null without touching the directory.
            if (String.IsNullOrEmpty(distinguishedName))
            {
                return null;
            }
            DirectoryEntry entry = null;

            // could either be a LDAP://, LOCAL:// or a WinNT:// path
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
                // Unlink when using the LDAP provider, which tries to abstract account & mail enabled GROUPS away from the underlying details,
                // QUERIING tries to contacts will fail, instead returning the distinguishedName of the user that was configured against the contact.
                // E.g. querying (LDAP://CN=admin,OU=group,DC=dom,DC=com) -> objectSid exception, SchemaClassName=contact
                if (entry != null && entry.SchemaClassName.Equals("contact") && entry.Properties["msDS-SourceObjectDN"] != null)
                {
                    // The contact is replaced by the object that its msDS-SourceObjectDN names,
                    // and the SID is read from that object.
                    distinguishedName = entry.Properties["msDS-SourceObjectDN"].Value.ToString();
                    entry = new DirectoryEntry(string.Format(CultureInfo.InvariantCulture, "LDAP://{0}", distinguishedName.Replace(@"/", @"\/")));
                }
            }

            string sid = null;
            if (entry != null && entry.Properties["objectSid"] != null)
            {
                // Converts the binary objectSid into its string form; a non-binary value throws.
                sid = GetSidFromBinarySid(entry.Properties["objectSid"].Value);
            }
            if (entry != null) { entry.Dispose(); }

            return sid;
        }

        internal static uint GetSidRID(string sid)
        {
            SecurityIdentifier secIdentifier = new SecurityIdentifier(sid);
            byte[] binarySid = new byte[secIdentifier.BinaryLength];
            secIdentifier.GetBinaryForm(binarySid, 0);

            int revision;
            ulong authority;
            uint[] tokens = DecodeSid(binarySid, out revision, out authority);

            // Additional specs @ http://support.microsoft.com/kb/243330
            // ----------------------------------------------------------
            // Revision 1 decodes to "1-5-21-452658058-1072753041-162436173-1003"
            // {revision}-{authority}-{sub-authority 1-4}-{rid}
            // {1}-{5}-{21-U32[0]-LSA[0]-LSA[1]-LSA[2]}-{LSA[3]}

            if (authority != 5)
            {
                // Only NT-authority SIDs (authority 5) have a RID here; any other authority
                // returns 0.
                return 0;
            }

            // Exactly five sub-authorities are required, the domain-relative form 21-x-y-z-RID.
            // For example, "S-1-5-21-10-20-30-1003" returns 1003, while "S-1-5-32-544" has two
            // sub-authorities and returns 0.
            if (tokens.Length != 5)
            {
                return 0;
            }

            return tokens[4];
        }

        /// <summary>
        /// Needs at least four sub-authorities, otherwise indexing throws. It keeps the first four
        /// and re-encodes them under the same authority, so S-1-5-21-10-20-30-1003 becomes
        /// S-1-5-21-10-20-30, always with revision 1.
        /// </summary>
        internal static byte[] GetDomainSid(byte[] binarySid)
        {
            int revision;
            ulong authority;
            uint[] tokens = DecodeSid(binarySid, out revision, out authority);

            // drop the RID & Revision, re-encode the domain SID and return it
            uint[] domainTokens = new uint[] { tokens[0], tokens[1], tokens[2], tokens[3] };

            byte[] domainSid = EncodeSid(authority, domainTokens);

            return (domainSid);
        }

        internal static bool IsLocalDomain(string domainName)
        {
            // Case-insensitive comparison against the machine name captured when the type was
            // initialized.
            return (_localMachineName.Equals(domainName, StringComparison.OrdinalIgnoreCase));
        }

        internal static bool IsBuiltinAccount(string sid)
        {
            SecurityIdentifier secIdentifier = new SecurityIdentifier(sid);
            byte[] binarySid = new byte[secIdentifier.BinaryLength];
            secIdentifier.GetBinaryForm(binarySid, 0);
            int revision;
            ulong authority;
            uint[] tokens = DecodeSid(binarySid, out revision, out authority);
            if (authority != 5)
            {
                return false;
            }

            // Built-in accounts have NT authority and first sub-authority 32, as in
            // "S-1-5-32-544".
            bool result = (tokens.Length > 0 && tokens[0] == 32);

            return result;
        }

        // http://www.ntua.ntua.gr/Greek-Noc-eduroam-Dec2010/WindowsNTSecurityModel.pdf
        //   The most common SIDs are those which identify a domain-relative account. These take the form:
        //    SID::={revision=1}-{SubAuthorityCount=5}-{IdentifierAuthority=5}-{SubAuthority0=21}-{SubAuthority1}-
        //    {SubAuthority2}-{SubAuthority3}-{RelativeIdentifier (RID)}
        // When comparing we need to drop the RID
        internal static bool IsNTAccount(string sid)
        {
            SecurityIdentifier secIdentifier = new SecurityIdentifier(sid);
            byte[] binarySid = new byte[secIdentifier.BinaryLength];
            secIdentifier.GetBinaryForm(binarySid, 0);

            int revision;
            ulong authority;
            uint[] tokens = DecodeSid(binarySid, out revision, out authority);
            if (authority != 5)
            {
                return false;
            }
            // Domain and machine accounts have NT authority and first sub-authority 21;
            // IsLocalDomain is what separates machine accounts in GetAccessor.
            bool result = (tokens.Length > 0 && tokens[0] == 21);

            return result;
        }

        internal static bool IsRoleIdentity(string sid)
        {
            //if this sid starts with S, then it's a actual user/group sid; the next way to identify XPCO sid is:
            //xpco sid always starts with some some fixed string indicating claim type
            //including S-....... for ad base tokens;
            //LOCAL -...... for SAM user/group;
            //LDAP-.......
            //ROLE-.........
            //U-.........
            //G-.........
            //CL-........
            if (sid != null && sid.StartsWith("S", StringComparison.OrdinalIgnoreCase))
            {
                // The test is case-insensitive and looks only at the first character, so
                // "s-1-5-18" also counts as a real SID.
                return false;
            }

            //as for unknown sid and null sid, they are all considered xpco roles
            return true;
        }

        internal static byte[] EncodeSid(ulong authority, uint[] subAuthorities)
        {
            // Layout: byte 0 holds the revision, byte 1 the sub-authority count, bytes 2 to 7 the
            // 48-bit authority with the most significant byte first, then four bytes per
            // sub-authority. Four sub-authorities give 8 + 16 = 24 bytes.
            byte[] bytes = new byte[8 + (subAuthorities.Length * 4)];
            bytes[0] = 1; // revision only ever has a value of 1
            bytes[1] = (byte)subAuthorities.Length;

            for (int i = 0; i < 6; i++)
            {
                // With i = 0 the loop takes bits 40 to 47 and with i = 5 the low byte, so
                // authority 5 becomes the bytes 0,0,0,0,0,5.
                bytes[2 + i] = (byte)(((authority >> (8 * (5 - i))) & 0xff));
            }

            // need to encod the sub-authortiies backwards to they end up in the correct ordinals
            for (int i = 0; i < subAuthorities.Length; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Each sub-authority is written least significant byte first; for example, 21
                    // becomes 21,0,0,0.
                    bytes[8 + (4 * i) + j] = (byte)((subAuthorities[i] >> (8 * j)) & 0xff);
                }
            }

            return (bytes);
        }

        internal static uint[] DecodeSid(byte[] binarySid, out int revision, out ulong authority)
        {
            // Trusts the count in byte 1, so the array must hold at least 8 + 4 × count bytes.
            revision = (int)binarySid[0];
            int count = (int)binarySid[1];
            // For the NT authority bytes 0,0,0,0,0,5 this sum is 5, the value the callers test
            // for.
            authority = (ulong)((binarySid[2] << 8) + binarySid[3] + (binarySid[4] << 24) + (binarySid[5] << 16) + (binarySid[6] << 8) + binarySid[7]);

            uint[] subAuthorities = new uint[count];
            // Reverses EncodeSid's little-endian packing; the bytes 21,0,0,0 decode back to 21.
            for (int i = 0; i < count; ++i)
            {
                // need to decode the sub-authorities backwards to put the model back together
                subAuthorities[i] = (uint)binarySid[8 + (4 * i) + 0] +
                                    (uint)(binarySid[8 + (4 * i) + 1] << 8) +
                                    (uint)(binarySid[8 + (4 * i) + 2] << 16) +
                                    (uint)(binarySid[8 + (4 * i) + 3] << 24);
            }

            return (subAuthorities);
        }

        internal static string NormalizeString(object value)
        {
            string result = value as string;
            // Null and non-string values become an empty string; strings lose their surrounding
            // whitespace.
            result = (result == null) ? String.Empty : result.Trim();
            return result;
        }

        /// <summary>
        /// Read once at type initialization, so a later machine rename is not seen by
        /// IsLocalDomain.
        /// </summary>
        private static string _localMachineName = System.Environment.MachineName;
        /// <summary>
        /// ReadIdentityFromSource passes true to get group members as well.
        /// </summary>
        public abstract Identity QueryIdentity(bool includeMembers);
    }
}
