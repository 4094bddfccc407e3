using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Globalization;
using System.Xml.Serialization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// MeltaLioVMSIdentity according to the SOAP object model defined by the Authorization service.
    /// </summary>
    /// <remarks>
    /// This will be a data transfer object (or DTO) as well as an I/O object.
    /// </remarks>
    [Serializable]
    [DataContract]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSAuthorization")]
    public class Identity
    {
        string _sid;
        IdentityType _identityType;
        string _accountName;
        string _displayName;
        string _domain;
        string _distinguishedName;
        bool _deleted;
        string _description;
        string[] _memberOf;
        string[] _members;

        /// <summary>
        /// Creates an invalid Identity object.  This object need some initialization to be used.
        /// </summary>
        public Identity()
        {
            // Every string starts as empty and every array as zero-length rather than null, so
            // ToString and MemberOfRoles work on a new instance. The setters still accept null.
            _identityType = IdentityType.InvalidIdentity;
            _sid = string.Empty;
            _accountName = string.Empty;
            _displayName = string.Empty;
            _domain = string.Empty;
            _distinguishedName = string.Empty;
            _deleted = false;
            _description = string.Empty;
            _memberOf = new string[0];
            _members = new string[0];
        }

        /// <summary>
        /// Sets or returns the Sid.  This property is user defined unlike other properties that are Server defined.
        /// </summary>
        [DataMember]
        public string Sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// Sets or returns identity type
        /// </summary>
        [DataMember]
        public IdentityType Type
        {
            get { return _identityType; }
            set { _identityType = value; }
        }

        /// <summary>
        /// Sets or returns AccountName on server
        /// </summary>
        [DataMember]
        public string AccountName
        {
            get { return _accountName; }
            set { _accountName = value; }
        }

        /// <summary>
        /// Sets or returns DisplayName on server
        /// </summary>
        [DataMember]
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        /// <summary>
        /// Sets or returns Domain on server
        /// </summary>
        [DataMember]
        public string Domain
        {
            get { return _domain; }
            set { _domain = value; }
        }

        /// <summary>
        /// Convenience method to return Domain AccountName
        /// </summary>
        public string DomainAccountName
        {
            get
            {
                // A null domain or account formats as an empty string, so an empty domain gives a
                // leading backslash, for example "\name".
                return string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", this._domain, this._accountName);
            }
        }
        /// <summary>
        /// Full configuration path of object
        /// </summary>
        [DataMember]
        public string DistinguishedName
        {
            get { return _distinguishedName; }
            set { _distinguishedName = value; }
        }

        /// <summary>
        /// Set or returns if the identity is marked as deleted.  The server may decide to
        /// remove such object at some point, leave the object in the configuration for historical
        /// reasons, or just mark it as deleted until the object is stable/inactive and will then
        /// remove it.
        /// </summary>
        [DataMember]
        public bool Deleted
        {
            get { return _deleted; }
            set { _deleted = value; }
        }

        /// <summary>
        /// Identity description
        /// </summary>
        [DataMember]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The identity's description without the characters that XML cannot hold (a directory description may hold
        /// control characters, and identities are stored and sent as XML); null when it has none.
        /// </summary>
        public static string GetFilteredDescription(Identity identity)
        {
            string description = identity?.Description;
            return description == null ? null : new string(description.Where(c => System.Xml.XmlConvert.IsXmlChar(c) || char.IsSurrogate(c)).ToArray());
        }

        /// <summary>
        /// Groups and Roles Identity belongs to
        /// NT AccountNames and Guids is used in this array
        /// </summary>
        [DataMember]
        public string[] MemberOf
        {
            get { return _memberOf; }
            set { _memberOf = value; }
        }

        /// <summary>
        /// Returns the Roles this identity belongs to.  The roles are returned as a list of Guids.
        /// If the member list is null then an empty array is returned.
        /// </summary>
        public Guid[] MemberOfRoles
        {
            get
            {
                // A null list is replaced with an empty one as a side effect of this getter, so
                // reading the property changes the stored state.
                if (_memberOf == null)
                {
                    _memberOf = new string[0];
                    return new Guid[0];
                }
                else
                    return _memberOf.Where(i => i.IsGuid()).Select(i => Guid.Parse(i)).ToArray();
            }
        }

        /// <summary>
        /// Groups or Roles this Identity consists of
        /// NT AccountNames and Guids is used in this array
        /// </summary>
        [DataMember]
        public string[] Members
        {
            get { return _members; }
            set { _members = value; }
        }

        /// <summary>
        /// Override ToString to provide a formatted string dump of the Identity instance.
        /// </summary>
        /// <returns>A string formatted dump of the Identity profile instance</returns>
        public override string ToString()
        {
            var strBuilder = new System.Text.StringBuilder();

            // The SID prefix is written before the type check, but an invalid type returns
            // "(invalid)" and drops the builder, so the SID never appears for it.
            if (_sid != null) { strBuilder.Append("["); strBuilder.Append(_sid); strBuilder.Append("] "); }

            switch (_identityType)
            {
                case IdentityType.InvalidIdentity:
                    return "(invalid)";
                case IdentityType.UnknownIdentityType:
                    strBuilder.Append("Unknown: "); strBuilder.Append(_domain); strBuilder.Append("\\"); strBuilder.Append(_accountName); strBuilder.Append(" ("); strBuilder.Append(_displayName); strBuilder.Append(")");
                    break;
                case IdentityType.WindowsUser:
                    strBuilder.Append("User: "); strBuilder.Append(_domain); strBuilder.Append("\\"); strBuilder.Append(_accountName); strBuilder.Append(" ("); strBuilder.Append(_displayName); strBuilder.Append(")"); 
                    if (_memberOf != null) { strBuilder.Append(" MemberOf: "); strBuilder.Append(_memberOf.Length.ToString(CultureInfo.InvariantCulture)); }
                    break;

                case IdentityType.WindowsGroup:
                    strBuilder.Append("Group: "); strBuilder.Append(_domain); strBuilder.Append("\\"); strBuilder.Append(_accountName); strBuilder.Append(" ("); strBuilder.Append(_displayName); strBuilder.Append(")"); 
                    if (_members != null) { strBuilder.Append(" Members: "); strBuilder.Append(_members.Length.ToString(CultureInfo.InvariantCulture)); }
                    if (_memberOf != null) { strBuilder.Append(" MemberOf: "); strBuilder.Append(_memberOf.Length.ToString(CultureInfo.InvariantCulture)); }
                    break;

                case IdentityType.Role:
                    // A role shows only its display name, and MemberOf is never listed for roles.
                    strBuilder.Append("Role: "); strBuilder.Append(_displayName);
                    if (_members != null) { strBuilder.Append(" Members: "); strBuilder.Append(_members.Length.ToString(CultureInfo.InvariantCulture)); }
                    break;
            }

            // Any type value not listed above yields only the SID prefix, or an empty string.
            return strBuilder.ToString();
        }
    }
}
