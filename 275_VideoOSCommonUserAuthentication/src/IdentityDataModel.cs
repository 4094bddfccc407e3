namespace VideoOS.Common.UserAuthentication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// A class containing authentication details for a server or a user.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class User : IUser
    {
        private static readonly char[] BackOrFrontSlash = new[] { '\\', '/' };

        /// <summary>
        /// Membership of this role id makes IsAdministrator true, which PermissionLookup treats as
        /// every permission granted.
        /// </summary>
        private static readonly Guid AdministratorsRole = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

        internal string DebuggerDisplay => FormattableString.Invariant($"{Type}: {DisplayName ?? ""}. ({Sid ?? "<null>"})");

        private string _name;
        private string _sid;
        private string _localSid;
        private string[] _memberOf;
        private string[] _members;

        /// <summary>
        /// Gets or sets name containing the symbolic name of the user; for example 'Corp\JohnSmith'.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                // A null assignment is ignored, so the previous name is kept rather than cleared.
                if (value != null)
                {
                    // Since Windows logins are case insensitive, the name needs to be lowered so we can
                    // still do dictionary lookups using this string as key.
                    _name = value.ToLower(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets or sets a string containing the SID that identifies the user or server in the current domain.
        /// </summary>
        public string Sid
        {
            get => _sid;
            // SIDs are stored upper case so that equality, hashing and cache keys do not depend on
            // casing.
            set => _sid = value?.ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets or sets a string containing the SID that identifies the user or server on the system itself (not just in the domain).
        /// </summary>
        public string LocalSid
        {
            get => _localSid;
            set => _localSid = value?.ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets a string array containing all possible SIDs for this user. These are SID, SIDHistory, and GUIDs of special groups.
        /// This is made to be similar to the "tokenGroups" attribute in AD, which only allows for the retrieval of SIDs and special GUIDs.
        /// </summary>
        public string[] AllSids
        {
            get
            {
                var sids = new List<string>();
                // The primary SID comes first; group entries that parse as GUIDs are roles and are
                // left out, so only SID-like strings remain.
                if (!string.IsNullOrEmpty(Sid))
                {
                    sids.Add(Sid);
                }

                if (MemberOf != null)
                {
                    foreach (var memberOf in MemberOf)
                    {
                        if (!Guid.TryParse(memberOf, out _))
                        {
                            sids.Add(memberOf.ToUpper(CultureInfo.InvariantCulture));
                        }
                    }
                }

                return sids.ToArray();
            }
        }

        /// <summary>
        /// Gets a collection of GUIDs that identify roles.
        /// </summary>
        public IReadOnlyCollection<Guid> Roles
        {
            get
            {
                // Entries in MemberOf that parse as GUIDs are taken as role ids; everything else
                // is ignored here.
                var roles = new List<Guid>();
                if (MemberOf != null)
                {
                    foreach (var memberOf in MemberOf)
                    {
                        if (Guid.TryParse(memberOf, out var roleId))
                        {
                            roles.Add(roleId);
                        }
                    }
                }

                return roles;
            }
        }

        /// <summary>
        /// Gets or sets the location where the user was verified.
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets a boolean value that indicate if the user has been deleted.
        /// </summary>
        public bool Deleted { get; set; }

        /// <summary>
        /// Gets or sets a string containing the description of the user or server.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a string containing the display name of the user or server.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets a string containing the distinguished name of the user or server.
        /// </summary>
        public string DistinguishedName { get; set; }

        /// <summary>
        /// Gets or sets a string array containing the groups this user or server is a member of.
        /// </summary>
        public string[] MemberOf
        {
            get => _memberOf;
            set
            {
                // The array passed in is upper-cased in place, so the caller's own array changes
                // too.
                if (value != null)
                {
                    // To avoid different casing in identifiers all characters are changed to upper case
                    for (var i = 0; i < value.Length; i++)
                    {
                        value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
                    }
                }

                _memberOf = value;
            }
        }

        /// <summary>
        /// Gets or sets a string array containing this group, if it is a role, contains all users and
        /// groups that has been assigned this role.
        /// </summary>
        public string[] Members
        {
            get => _members;
            set
            {
                // Upper-cased in place like MemberOf; the caller's array is modified.
                if (value != null)
                {
                    // To avoid different casing in identifiers all characters are changed to upper case
                    for (var i = 0; i < value.Length; i++)
                    {
                        value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
                    }
                }

                _members = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of this user.
        /// </summary>
        public UserType Type { get; set; }

        /// <summary>
        /// Gets just the account name, i.e 'JohnSmith' in the case of 'Corp\JohnSmith'.
        /// </summary>
        public string AccountName
        {
            get
            {
                // Both separators count, so 'Corp/JohnSmith' and 'Corp\JohnSmith' both give
                // 'johnsmith' because the name is already lower case.
                var seperatorIndex = Name.IndexOfAny(BackOrFrontSlash);
                if (seperatorIndex < 0)
                {
                    return Name;
                }

                return Name.Substring(seperatorIndex + 1);
            }
        }

        /// <summary>
        /// Gets just the domain name part, i.e 'Corp' in the case of 'Corp\JohnSmith'.
        /// </summary>
        public string Domain
        {
            get
            {
                var seperatorIndex = Name.IndexOfAny(BackOrFrontSlash);
                if (seperatorIndex < 0)
                {
                    return string.Empty;
                }

                // Only the domain part is trimmed; 'corp \johnsmith' gives 'corp'.
                return Name.Substring(0, seperatorIndex).Trim();
            }
        }

        /// <summary>
        /// Gets or sets system GUID.
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// Gets or sets username.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Gets or sets password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets system ID.
        /// </summary>
        public Guid SystemId { get; set; }

        /// <summary>
        /// Gets a value indicating whether whether user is Administrator.
        /// </summary>
        /// <remarks>This property is a temporary solution based on 'Roles' property
        /// until permission check will be implemented.</remarks>
        public bool IsAdministrator => Roles != null && Roles.Contains(AdministratorsRole);

        /// <summary>
        /// Implements <see cref="Object.Equals(Object)"/> method.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            var user = obj as User;
            if (user == null)
            {
                return false;
            }

            // Identity is the upper-cased Sid alone; two users with equal Sid but different names
            // are equal, and GetHashCode uses the same field.
            return Sid == user.Sid;
        }

        /// <summary>
        /// Implements <see cref="Object.GetHashCode"/> method.
        /// </summary>
        public override int GetHashCode() => Sid?.GetHashCode() ?? 0;

        /// <summary>Initializes a new instance of the <see cref="User" /> class.</summary>
        public User()
        {
            // Starts every string as empty rather than null; Name and AccountName rely on Name
            // never being null.
            Name = string.Empty;
            Sid = string.Empty;
            LocalSid = string.Empty;
            Location = string.Empty;
            Deleted = false;
            Description = string.Empty;
            DisplayName = string.Empty;
            DistinguishedName = string.Empty;
            MemberOf = null;
            Members = null;
            Type = UserType.UnknownIdentityType;
            Guid = Guid.Empty;
            Username = string.Empty;
            Password = string.Empty;
            SystemId = Guid.Empty;
        }
    }

    /// <summary>
    /// User event args.
    /// </summary>
    public class UserEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserEventArgs"/> class.
        /// </summary>
        /// <param name="user">User.</param>
        public UserEventArgs(IUser user)
        {
            User = user;
        }

        /// <summary>
        /// User.
        /// </summary>
        public IUser User { get; set; }
    }
}
