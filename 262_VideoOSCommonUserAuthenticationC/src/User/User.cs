/*
 * Holds one user's identity and normalizes it as it is stored: names go to lower case, and SIDs
 * and group entries go to upper case, both with the invariant culture, so later comparisons need
 * no case folding. MemberOf mixes two kinds of entry, and AllSids and Roles split it apart,
 * treating entries that parse as GUIDs as role ids and all others as SIDs. Equality and hashing
 * use Sid alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Common.UserAuthenticationCache.User
{
    /// <summary>
    /// The basic object used for identifying a user within VMS.
    /// </summary>
    [Serializable]
    public class User : IUser
    {
        string _name, _sid, _localSid;
        string[] _memberOf, _members;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // A null assignment is ignored and the old name is kept, so Name is never null
                // after construction and AccountName and Domain can index into it without a check.
                if (value != null)
                    _name = value.ToLower(CultureInfo.InvariantCulture);
            }
        }
        public string Sid
        {
            get
            {
                return _sid;
            }
            set
            {
                // Unlike Name, null is stored as null here; upper-casing lets SIDs from different
                // sources compare equal with ==, which Equals and AllSids depend on.
                _sid = value != null ? value.ToUpper(CultureInfo.InvariantCulture) : null;
            }
        }
        public string LocalSid
        {
            get
            {
                return _localSid;
            }
            set
            {
                _localSid = value != null ? value.ToUpper(CultureInfo.InvariantCulture) : null;
            }
        }

        /// <summary>
        /// All available SIDs that contains the LocalSid, Sid and references to role ids.
        /// </summary>
        public string[] AllSids
        {
            get
            {
                // Example: LocalSid "S-1", Sid "S-1" and MemberOf ["S-9", a GUID] give ["S-1",
                // "S-9"]; Sid is skipped because it equals LocalSid, and the GUID is left to
                // Roles.
                List<string> sids = new List<string>();
                if (!string.IsNullOrEmpty(LocalSid))
                {
                    sids.Add(LocalSid);
                }
                if (!string.IsNullOrEmpty(Sid) && Sid != LocalSid)
                {
                    sids.Add(Sid);
                }
                if (MemberOf != null)
                {
                    foreach (string memberOf in MemberOf)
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
        /// A list of id's for the roles that the User-object is a member of.
        /// </summary>
        public IReadOnlyCollection<Guid> Roles
        {
            get
            {
                List<Guid> roles = new List<Guid>();
                if (MemberOf != null)
                {
                    foreach (string memberOf in MemberOf)
                    {
                        // Guid.TryParse accepts the upper-cased text the MemberOf setter stores,
                        // so role ids survive the normalization.
                        if (Guid.TryParse(memberOf, out Guid roleId))
                        {
                            roles.Add(roleId);
                        }
                    }
                }

                // A new list is built on each read, so the result is a snapshot and later changes
                // to MemberOf do not show up in it.
                return roles;
            }
        }

        public string Location { get; set; }
        public bool Deleted { get; set; }
        public string Description { get; set; }
        public string DisplayName { get; set; }
        public string DistinguishedName { get; set; }
        public string[] MemberOf
        {
            get
            {
                return _memberOf;
            }
            set
            {
                // The passed array is upper-cased in place, so the caller's own array changes too,
                // and a null element throws NullReferenceException.
                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
                    }
                }
                _memberOf = value;
            }
        }
        public string[] Members
        {
            get
            {
                return _members;
            }
            set
            {
                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
                    }
                }
                _members = value;
            }
        }
        public UserType Type { get; set; }

        /// <summary>
        /// Name only. No domain name if present.
        /// When running as SYSTEM user e.g. AccountName is reported as "VMSServer$"
        /// </summary>
        public string AccountName
        {
            get
            {
                // Only the first '\' or '/' counts: "dom\bob" gives "bob", and "a/b/c" gives
                // "b/c".
                int sep = Name.IndexOfAny(new[] { '\\', '/' });
                if (sep < 0)
                {
                    return Name;
                }

                return Name.Substring(sep + 1);
            }
        }

        /// <summary>
        /// Domain name with no trailing '\\' name separator characters.
        /// When running in SYSTEM security/local service domain name is reported as "NT AUTHORITY"
        /// </summary>
        public string Domain
        {
            get
            {
                int sep = Name.IndexOfAny(new[] { '\\', '/' });
                if (sep < 0)
                {
                    return string.Empty;
                }

                // The text before the first separator is trimmed, so "dom \bob" gives "dom";
                // AccountName does no trimming.
                return Name.Substring(0, sep).Trim();
            }
        }

        public Guid Guid { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public Guid SystemId { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null) {
                return false;
            }

            var actualObject = obj as User;
            if (actualObject == null) {
                return false;
            }

            // Only Sid is compared, so users with the same Sid but different names or LocalSid are
            // equal, two users with a null Sid are equal, and an object that is not a User never
            // is.
            return Sid == actualObject.Sid;
        }

        public override int GetHashCode()
        {
            // Hashes the same normalized Sid that Equals compares, which keeps the two consistent;
            // a null Sid hashes to 0.
            return Sid?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Every string starts empty rather than null and Type starts as UnknownIdentityType, so a
        /// new User's AllSids is an empty array and its Roles an empty list.
        /// </summary>
        public User()
        {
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
}
