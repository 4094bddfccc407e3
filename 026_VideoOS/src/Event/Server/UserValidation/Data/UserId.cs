/*
 * Describes a user, group or role identity by name, SIDs, memberships and descriptive fields, and
 * normalises text as it is assigned: the name is lower-cased, while SIDs and membership entries
 * are upper-cased with the invariant culture. MemberOf holds group SIDs and role GUIDs in one
 * list; AllSids and Roles split it by whether an entry parses as a GUID. Equality and hashing rest
 * on Sid alone. Static factories build an identity from the Windows account of the current WCF
 * call or of the running process, and the explicit IUser members expose the same data through the
 * shared authentication interface.
 */
using System;
using System.Globalization;
using System.Security.Principal;
using System.Net;
using System.ServiceModel;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Event.Server.UserValidation.Data
{
    [Serializable]
    public class UserId : VideoOS.Common.UserAuthentication.IUser
    {
        private string _name;
        private string _sid;
        private string _localSid;
        private string[] _memberOf;
        private string[] _members;

        public virtual string Name
        {
            get { return _name; }
            // Unlike the SID setters there is no null check, so assigning null throws
            // NullReferenceException; this keeps Name non-null for AccountName and Domain.
            set { _name = value.ToLower(CultureInfo.InvariantCulture); }
        }

        public virtual string Sid
        {
            get { return _sid; }
            // Null is kept as null instead of normalised, which CurrentServiceIdentityUserId
            // relies on to leave Sid unset.
            set { _sid = value != null ? value.ToUpper(CultureInfo.InvariantCulture) : null; }
        }

        public virtual string LocalSid
        {
            get { return _localSid; }
            set { _localSid = value != null ? value.ToUpper(CultureInfo.InvariantCulture) : null; }
        }

        /// <summary>
        /// Gets all the Sid's for this User, including every group the user is a member of.
        /// </summary>
        public virtual string[] AllSids
        {
            get
            {
                // A new array is built on every read: the own Sid first, skipped when null or
                // empty, then each MemberOf entry that is not a GUID. Example: Sid "S-1" with
                // MemberOf {"S-2", a GUID string} gives {"S-1", "S-2"}.
                List<string> allSids = new List<string>();
                // Add my own Sid
                if (!string.IsNullOrEmpty(Sid))
                {
                    allSids.Add(Sid);
                }

                // Then all the ones in MemberOf, that are not Guids (i.e. Roles)
                if (MemberOf != null)
                {
                    foreach (string memberOf in MemberOf)
                    {
                        Guid g;
                        if (!Guid.TryParse(memberOf, out g))
                        {
                            // The MemberOf setter already upper-cased entries, but it stores the
                            // caller's array by reference, so this also normalises entries changed
                            // in that array afterwards.
                            allSids.Add(memberOf.ToUpper(CultureInfo.InvariantCulture));
                        }
                    }
                }
                return allSids.ToArray();
            }
        }

        public System.Collections.Generic.IReadOnlyCollection<Guid> Roles
        {
            get
            {
                // This is the complement of AllSids: only entries that parse as GUIDs. The result
                // is empty, never null, when MemberOf is null.
                List<Guid> roles = new List<Guid>();
                // All the ones in MemberOf that are Guids (i.e. Roles)
                if (MemberOf != null)
                {
                    foreach (string memberOf in MemberOf)
                    {
                        Guid g;
                        if (Guid.TryParse(memberOf, out g))
                        {
                            roles.Add(g);
                        }
                    }
                }
                return roles;
            }
        }

        public virtual string Location { get; set; }

        public virtual bool Deleted { get; set; }

        public virtual string Description { get; set; }

        public virtual string DisplayName { get; set; }

        public virtual string DistinguishedName { get; set; }

        public virtual string[] MemberOf
        {
            get { return _memberOf; }
            set
            {
                if (value != null)
                {
                    // The caller's array is upper-cased in place and then stored by reference, so
                    // the caller sees the change, and later edits to that array reach this object
                    // without normalisation.
                    for (int i = 0; i < value.Length; i++)
                    {
                        value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
                    }
                }
                _memberOf = value;
            }
        }

        public virtual string[] Members
        {
            get { return _members; }
            set
            {
                if (value != null)
                {
                    // Same in-place upper-casing and by-reference storage as MemberOf.
                    for (int i = 0; i < value.Length; i++)
                    {
                        value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
                    }
                }
                _members = value;
            }
        }

        public virtual UserIdType Type { get; set; }

        /// <summary>
        /// Returns the Name without Domain information (if any - otherwise same as Name
        /// </summary>
        public virtual string AccountName
        {
            get
            {
                int index = Name.IndexOfAny(new char[] {'\\', '/'});
                if (index < 0)
                {
                    return Name;
                }
                else
                {
                    return Name.Substring(index + 1);
                }
            }
        }

        /// <summary>
        /// Returns the Domain or empty string, if not supplied
        /// </summary>
        public virtual string Domain
        {
            get
            {
                int index = Name.IndexOfAny(new char[] { '\\', '/' });
                if (index < 0)
                {
                    return string.Empty;
                }
                else
                {
                    return Name.Substring(0, index).Trim();
                }
            }
        }

        public virtual Guid Guid { get; set; }

        /// <summary>
        /// Deprecated username for basic users
        /// </summary>
        public virtual string UserName { get; set; }

        /// <summary>
        /// Deprecated password for basic users
        /// </summary>
        public virtual string Password { get; set; }

        public virtual Guid SystemId { get; set; }

        // The same identity as the split libraries' IUser (275), which they take where this server hands its users on
        VideoOS.Common.UserAuthentication.UserType VideoOS.Common.UserAuthentication.IUser.Type { get { return (VideoOS.Common.UserAuthentication.UserType)Type; } set { Type = (UserIdType)value; } }

        /// <summary>
        /// The interface's Username maps to the basic-user UserName, not to Name.
        /// </summary>
        string VideoOS.Common.UserAuthentication.IUser.Username { get { return UserName; } set { UserName = value; } }

        /// <summary>
        /// True when the administrator role GUID is among the MemberOf entries that parse as GUIDs.
        /// Roles rebuilds its list on each call.
        /// </summary>
        bool VideoOS.Common.UserAuthentication.IUser.IsAdministrator => Roles.Contains(VideoOS.Platform.Util.SecurityAccess.AdministratorRoleId);

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var compObject = obj as UserId;
            if (compObject == null) return false;
            // Only the upper-cased Sid is compared, so identities with different names but the
            // same Sid are equal. Two instances with null Sid, as from
            // CurrentServiceIdentityUserId, are also equal.
            return (Sid == compObject.Sid);
        }

        public override int GetHashCode()
        {
            // Agrees with Equals: the hash of the normalised Sid, or 0 for null so that equal
            // null-Sid instances share a hash.
            return Sid != null ? Sid.GetHashCode() : 0;
        }
        public UserId()
        {
            // Strings start empty rather than null, so AccountName and Domain work at once, and
            // AllSids skips the empty Sid.
            Name = string.Empty;
            Sid = string.Empty;
            LocalSid = string.Empty;
            Location = string.Empty;
            Deleted = false;
            Description = string.Empty;
            DisplayName = string.Empty;
            DistinguishedName = string.Empty;
            // Memberships stay null; AllSids and Roles treat null as having no memberships.
            MemberOf = null;
            Members = null;
            Type = UserIdType.UnknownIdentityType;
            Guid = Guid.Empty;
            UserName = string.Empty;
            Password = string.Empty;
            SystemId = Guid.Empty;
        }

        /// <summary>
        /// Full open constructor, so technically you can forge the thing - use with caution...
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sid"></param>
        /// <param name="location"></param>
        /// <param name="deleted"></param>
        /// <param name="description"></param>
        /// <param name="displayName"></param>
        /// <param name="distinguishedName"></param>
        /// <param name="memberOf"></param>
        /// <param name="members"></param>
        /// <param name="userIdType"></param>
        /// <param name="guid"></param>
        public UserId(string name, string sid, string location, bool deleted, string description, string displayName,
            string distinguishedName, string[] memberOf, string[] members, UserIdType userIdType, Guid guid)
        {
            // Assignments go through the property setters, so the same normalisation applies and a
            // null name throws. LocalSid is filled from the same sid argument.
            Name = name;
            Sid = sid;
            LocalSid = sid;
            Location = location;
            Deleted = deleted;
            Description = description;
            DisplayName = displayName;
            DistinguishedName = distinguishedName;
            MemberOf = memberOf;
            Members = members;
            Type = userIdType;
            Guid = guid;
            // Basic-user credentials and SystemId are not parameters and always start empty here.
            UserName = string.Empty;
            Password = string.Empty;
            SystemId = Guid.Empty;
        }

        /// <summary>
        /// Create a user id representing the account running the server
        /// </summary>
        public static UserId CurrentServiceIdentityUserId
        {
            // Reads the Windows identity of the current WCF operation, so this only works inside a
            // call that has a security context; ServiceSecurityContext.Current is null elsewhere.
            get
            {
                // Get the current account
                WindowsIdentity currentUser = ServiceSecurityContext.Current.WindowsIdentity;

                var result = new UserId();
                result.Name = currentUser.Name;
                // Sid is deliberately null and only LocalSid carries the account SID, so AllSids
                // reports no own SID. Type stays UnknownIdentityType from the default constructor.
                result.Sid = null;
                // User.ToString gives the SID in string form, which the LocalSid setter
                // upper-cases.
                result.LocalSid = currentUser.User.ToString();
                return result;
            }
        }

        /// <summary>
        /// Create a user id representing the account running the client
        /// </summary>
        public static UserId CurrentWindowsIdentityUserId
        {
            get
            {
                // Get the current account
                WindowsIdentity currentWindowsUser = WindowsIdentity.GetCurrent();

                // Uses the process's own Windows account rather than a call context, and fills
                // both Sid and LocalSid with its SID.
                var result = new UserId();
                result.Name = currentWindowsUser.Name;
                result.Sid = currentWindowsUser.User.ToString();
                result.LocalSid = result.Sid;
                // Resolving "LocalHost" through DNS is a network lookup, which can block and
                // throws SocketException when resolution fails.
                result.Location = Dns.GetHostEntry("LocalHost").HostName;

                // Unlike the service identity, this one is typed as a Windows user; memberships
                // stay null, so Roles is empty.
                result.Type = UserIdType.WindowsUser;

                return result;
            }
        }


    }
}
