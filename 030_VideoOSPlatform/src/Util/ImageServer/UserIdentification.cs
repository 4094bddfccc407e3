using System;
using System.Collections.Generic;
using System.Globalization;
namespace VideoOS.Platform.Util.ImageServer
{
    /// <summary>
    /// User or Group Identification
    /// </summary>
    public class UserIdentification
    {
        /// <summary>
        /// Stored lower-cased with the invariant culture, never null once set through Name;
        /// AccountName and Domain rely on that.
        /// </summary>
        private string _name;
        private string _sid;
        private string[] _memberOf;
        private string[] _members;
        private string _domainNameExtra;

        /// <summary>
        /// Name of the user or group (UPN format).
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value != null)
                {
                    // Invariant culture keeps the result independent of the machine's locale, so
                    // the same name always maps to the same key.
                    _name = value.ToLower(CultureInfo.InvariantCulture);
                }
                else
                {
                    // Null becomes empty so IndexOfAny in AccountName and Domain never meets a
                    // null.
                    _name = "";
                }
            }
        }
        /// <summary>
        /// SID value, this may be null or empty in early implementations.
        /// </summary>
        public string Sid
        {
            get
            {
                return _sid;
            }
            set
            {
                // Null stays null, unlike Name; AllSids skips both null and empty.
                _sid = (value == null) ? null : value.ToUpper(CultureInfo.InvariantCulture);
            }
        }
        /// <summary>
        /// Returns all SIDs this user or group can be matched by, including group names from MemberOf.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sids")]
        public string[] AllSids
        {
            get
            {
                // The own Sid comes first, then each MemberOf entry that parses as a Guid,
                // upper-cased.
                List<string> sids = new List<string>();
                if (!string.IsNullOrEmpty(Sid))
                    sids.Add(Sid);
                if (MemberOf != null)
                    foreach (string s in MemberOf)
                    {
                        try
                        {
                            // Only the parse result matters; any entry that is not Guid-shaped
                            // throws and is skipped, so plain group names never reach the result.
                            new Guid(s); // test to see if it is a valid SID
                            sids.Add(s.ToUpper(CultureInfo.InvariantCulture));
                        }
                        catch (Exception)
                        {
                        }
                        // ignore badly formed/stored SIDs
                    }
                // An entry may appear twice; nothing here removes duplicates.
                return sids.ToArray();
            }
        }
        /// <summary>
        /// Location within Active Directory or other user and group provider locating it.
        /// </summary>
        public string Location { get; set; }
        /// <summary>
        /// The user or group is deleted, memberships may still work.
        /// </summary>
        public bool Deleted { get; set; }
        /// <summary>
        /// Description aside from the name of the user or group. May be empty.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Display name is the common name, reverts to name - or empty without access to external directory.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// DistinguishedName is an X500 alternative to the UPN formatted name - not used yet.
        /// </summary>
        public string DistinguishedName { get; set; }
        /// <summary>
        /// Email contact information for the user - may be empty or null
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// Names of all the groups this user or group is a member of. Returns empty list if not a member of any group. 
        /// Use IsMemberOf to validate if indirect membership is relevant.
        /// Names are converted to uppercase as a short form of case insensitive matching.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public string[] MemberOf
        {
            get
            {
                return _memberOf;
            }
            set
            {
                if (value != null)
                {
                    // The caller's array is changed in place and then kept by reference, so later
                    // edits to it show through MemberOf.
                    for (int i = 0; i < value.Length; i++)
                    {
                        value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
                    }
                    _memberOf = value;
                }
                else
                {
                    // Null becomes an empty array, so after the constructors MemberOf is never
                    // null.
                    _memberOf = new string[0];
                }
            }
        }
        /// <summary>
        /// Gets an array of all the members in the group specified by this user identification
        /// Will return null if this is not a group. For the Everyone group null is a valid result
        /// as there is not a real group to represent everyone. Members are converted to uppercase to
        /// make matching case insensitive.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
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
                        // Upper-cased in place like MemberOf, but null is kept as null because it
                        // marks a non-group.
                        value[i] = value[i].ToUpper(CultureInfo.InvariantCulture);
                    }
                }
                _members = value;
            }
        }
        /// <summary>
        /// Type of ID: user or group.
        /// </summary>
        public UserIdType.UserIDType Type { get; set; }

        /// <summary>
        /// Returns the name of a user without the domain name part.
        /// This will split the Name by '\' or '/' and return the second part, or the 
        /// full name if the first part is empty
        /// </summary>
        public string AccountName
        {
            get
            {
                // The first '\' or '/' splits the name; for "dom\\bob" this gives "bob", and with
                // no separator the whole name.
                int i = Name.IndexOfAny(new char[] { '\\', '/' });
                if (i < 0)
                {
                    return Name;
                }
                return Name.Substring(i + 1);
            }
        }
        /// <summary>
        /// Returns the domain name of a user without the account part.
        /// This will split the Account ID by '\' or '/' and return the first part, or empty if
        /// there are no parts specifying a domain name.
        /// </summary>
        public string Domain
        {
            get
            {
                // A value set through Domain overrides the part parsed from Name, even when it is
                // empty.
                if (_domainNameExtra != null)
                {
                    return _domainNameExtra;
                }
                int i = Name.IndexOfAny(new char[] { '\\', '/' });
                if (i < 0)
                {
                    return "";
                }
                // For "dom \\bob" this gives "dom", trimmed; unlike AccountName, which keeps its
                // spacing.
                return Name.Substring(0, i).Trim();
            }
            set
            {
                _domainNameExtra = value;
            }
        }
        /// <summary>
        /// Constructor of empty user or group identification, name and description set to empty strings.
        /// </summary>
        public UserIdentification()
        {
            // Fields are set directly, so Sid starts as "" rather than null; MemberOf and Members
            // go through their setters.
            _name = "";
            _sid = "";
            Location = "";
            Deleted = false;
            Description = "";
            DisplayName = "";
            DistinguishedName = "";
            MemberOf = null;
            Members = null;
            Type = VideoOS.Platform.Util.ImageServer.UserIdType.UserIDType.UnknownIdentityType;
            Email = "";
        }
        /// <summary>
        /// Constructor with identity, description and meta data
        /// </summary>
        /// <param name="name">Unique (domain) name of user or group</param>
        /// <param name="sid">Unique identifier associated with this user or group</param>
        /// <param name="description">Optional description of login id</param>
        /// <param name="location">Optional string containing location of user or group</param>
        /// <param name="deleted">Set to true if the user or group has been deleted, memberships may still work</param>
        /// <param name="displayName">Display name is the common name, may be empty</param>
        /// <param name="distinguishedName">DistinguishedName is an X500 alternative to the UPN formatted name - not used yet</param>
        /// <param name="memberOf">Names of all the groups this user or group is a member of</param>
        /// <param name="members">Names of all the members of this user's group if this is a group, null otherwise</param>
        /// <param name="userIdType">Type of user or group id.</param>
        public UserIdentification(string name, string sid, string location, bool deleted, string description, string displayName, string distinguishedName, string[] memberOf, string[] members, UserIdType.UserIDType userIdType)
        {
            // Through the setters, so a null name becomes "" and the group arrays get normalized.
            Name = name;
            Sid = sid;
            Location = location;
            Deleted = deleted;
            Description = description;
            DisplayName = displayName;
            DistinguishedName = distinguishedName;
            MemberOf = memberOf;
            Members = members;
            Type = userIdType;
        }
        /// <summary>
        /// Static method to get the currently logged in user's Windows Identity and name,
        /// this will pass through Windows Authorization for named identity binding to names in the user source.
        /// </summary>
        /// <returns>Currently logged in user identity information</returns>
        public static UserIdentification GetCurrentWindowsIdentityUserID()
        {
            System.Security.Principal.WindowsIdentity windowsId = System.Security.Principal.WindowsIdentity.GetCurrent();
            UserIdentification userId = new UserIdentification();
            // Name is lower-cased by its setter, Sid upper-cased by its own.
            userId.Name = windowsId.Name;
            // User can be null for some identities; the Sid then stays "".
            if (windowsId.User != null)
            {
                userId.Sid = windowsId.User.ToString();
            }
            return userId;
        }
    }
}
