using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Principal;

using VideoOS.Management.Common;

namespace VideoOS.Server.Admin.Utilities
{
    internal abstract class IdentityAccessor
    {
        internal static readonly string _LDAPToken = "LDAP://";
        internal static readonly string _WinNTToken = "WinNT://";
        internal static readonly string _LocalToken = "LOCAL://";

        private static string _localMachineName = Environment.MachineName;

        protected string _sid;
        protected string _domain;
        protected string _userName;
        protected AccountType _accountType;

        public abstract Identity QueryIdentity(bool includeMembers);

        public IdentityAccessor(string sid, string domain, string userName, AccountType accountType)
        {
            _sid = sid;
            _domain = domain;
            _userName = userName;
            _accountType = accountType;
        }

        /// <summary>
        /// Returns null when the SID cannot be resolved to an account; otherwise the identity
        /// includes its members.
        /// </summary>
        public static Identity ReadIdentityFromSource(string sid, Role role, string[] members)
        {
            
            Identity identity = null;
            IdentityAccessor accessor = GetAccessor(sid, role, members);
            if (accessor != null)
            {
                identity = accessor.QueryIdentity(true);
            }
            return identity;
        }

        /// <summary>
        /// The order of checks matters: role identifiers are not Windows SIDs and must be caught
        /// before SecurityIdentifier parses them.
        /// </summary>
        internal static IdentityAccessor GetAccessor(string sid, Role role, string[] members)
        {
            if (SidUtility.IsRoleIdentity(sid))
            {
                return new RoleAccessor(sid, role, members);
            }

            string domain = string.Empty;
            string accountName = String.Empty;
            AccountType accountType = AccountType.SidTypeInvalid;
            try
            {
                SecurityIdentifier si = new SecurityIdentifier(sid);
                byte[] binarySid = new byte[si.BinaryLength];
                si.GetBinaryForm(binarySid, 0);

                // Gets two strings representing domain name and user account name 
                // that the sid given as the argument belongs to. Also gets the value
                // that indicates the type of the account and stores it into 
                // the accountType variable.
                accountName = (NativeMethods.SidToName(binarySid, out domain, out accountType));
            }
            catch (Win32Exception)
            {
                // A SID that cannot be resolved yields no accessor rather than an exception.
                return null;
            }

            // No domain means the account cannot be looked up in any directory, so only the
            // resolved name and type are used.
            if (String.IsNullOrEmpty(domain))
            {
                return new GenericIdentityAccessor(sid, domain, accountName, accountType);
            }
            // Local machine and builtin accounts are read through the local account database
            // rather than Active Directory.
            if (IsLocalDomain(domain) || SidUtility.IsBuiltinAccount(sid))
            {
                return new SAMAccessor(sid, domain, accountName, accountType);
            }
            // Only NT authority SIDs starting with sub-authority 21 go to Active Directory; other
            // SIDs fall through to the generic accessor.
            if (SidUtility.IsNTAccount(sid))
            {
                return new ActiveDirectoryAccessor(sid, domain, accountName, accountType);
            }
            return new GenericIdentityAccessor(sid, domain, accountName, accountType);
        }

        /// <summary>
        /// Converts SID value from byte array to string representation.
        /// </summary>
        /// <param name="sidBytes">SID value as an array of bytes</param>
        internal static string GetSidFromBinarySid(object sidBytes)
        {
            // Throws FormatException for null or any value that is not a byte array.
            byte[] sidAsBytes = sidBytes as byte[];
            if (!(sidBytes is byte[]))
            {
                throw new FormatException();
            }

            return new SecurityIdentifier(sidAsBytes, 0).ToString();
        }

        /// <summary>
        /// Given a name seperated by the domain seperator, this method returns the domain and account name.
        /// If no domain exists identityName is returned as the accountName,
        /// For example DefaultDomain/User results in DefaultDomain and User, but User results in null and User
        /// Names with brackets (i.e. [Administrators] are considered roles)
        /// This method could report a name such as Administrator or -1-5-21-xxxxx-Admin as a name within a machine
        /// </summary>
        internal static void ParseIdentityName(string name, out string domain, out string accountName, out bool isRole)
        {
            domain = null;
            accountName = null;
            isRole = false;

            // Splits at the first backslash or forward slash, so "A\B/C" gives domain "A" and
            // account "B/C".
            int slashIndex = name.IndexOfAny(new char[] { '\\', '/' });
            if (slashIndex < 0)
            {
                accountName = name;
                return;
            }

            // The domain is trimmed but the account name is not.
            domain = name.Substring(0, slashIndex).Trim();
            accountName = name.Substring(slashIndex + 1);

            // "[x]" counts as a role, but "[]" does not, because it needs at least one character
            // between the brackets.
            if (domain.Length > 2 && domain[0] == '[' && domain[domain.Length - 1] == ']')
            {
                isRole = true;
            }
        }

        internal static bool IsLocalDomain(string domainName)
        {
            // Compares case-insensitively with the machine name captured once when the class
            // loads.
            return String.Equals(_localMachineName, domainName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Non-strings and null both become an empty string.
        /// </summary>
        internal static string NormalizeString(object value)
        {
            string s = value as string;
            s = (s == null) ? String.Empty : s.Trim();
            return s;
        }
    }

    class RoleAccessor : IdentityAccessor
    {
        private string[] _members;
        private Role _role;

        /// <summary>
        /// A role has no domain, account name or Windows account type, so those are left null or
        /// unknown.
        /// </summary>
        public RoleAccessor(string sid, Role role, string[] members) : base(sid, null, null, AccountType.SidTypeUnknown)
        {
            _role = role;
            _members = members;
        }

        public override Identity QueryIdentity(bool includeMembers)
        {
            string s = _sid;

            Identity identity = new Identity();
            identity.Type = IdentityType.Role;
            identity.Sid = s.ToString();  // we need to serialize this
            identity.AccountName = string.Empty;
            identity.DisplayName = _role.Name;
            identity.Domain = string.Empty;
            identity.DistinguishedName = string.Empty;
            identity.Description = _role.Description;

            if (includeMembers)
            {
                // Copies the members into a new array, so the identity does not share the array
                // held by the accessor.
                identity.Members = new string[_members.Length];
                _members.CopyTo(identity.Members, 0);
            }

            return identity;
        }
    }
}
