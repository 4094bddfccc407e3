/*
 * Defines XML-serializable data shapes for directory identities in the authorization namespace: an
 * IdentityType enum, a SearchFactor enum of lookup keys, and the Identity class holding one
 * account's names, SID, type, deletion flag and group links. Identity is a plain property bag, and
 * every setter stores its value as given without checks.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace VideoOS.Common
{
    /// <summary>
    /// Type of an identity.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSAuthorization")]
    public enum IdentityType 
    {
        /// <summary>
        /// First member, so it is the default value 0 and therefore the Type of a newly created
        /// Identity.
        /// </summary>
        InvalidIdentity,

        UnknownIdentityType,

        WindowsUser,

        WindowsGroup
    }

    /// <summary>
    /// SearchFactor enum
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSAuthorization")]
    public enum SearchFactor
    {
        Sid,

        AccountName,

        DistinguishedName,

        Token
    }

    /// <summary>
    /// Contains information about a user.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSAuthorization")]
    public class Identity
    {
        /// <summary>
        /// The four name fields start as empty strings, while _sid, _description and both arrays
        /// start as null, so readers must allow null there.
        /// </summary>
        string _accountName = string.Empty;
        string _displayName = string.Empty;
        string _domain = string.Empty;
        string _distinguishedName = string.Empty;
        string _sid;
        IdentityType _identityType;
        bool _deleted;
        string _description;
        string[] _memberOf;
        string[] _members;

        public string Sid { get { return _sid; } set { _sid = value; } }
        public IdentityType Type { get { return _identityType; } set { _identityType = value; } }
        public string AccountName { get { return _accountName; } set { _accountName = value; } }
        public string DisplayName { get { return _displayName; } set { _displayName = value; } }
        public string Domain { get { return _domain; } set { _domain = value; } }
        /// <summary>
        /// Joins domain and account with a forward slash, e.g. Domain "dom" and AccountName "user"
        /// give "dom/user"; having no setter, it is left out by XML serialization.
        /// </summary>
        public string DomainAccountName { get { return string.Format("{0}/{1}", _domain, _accountName); } }
        public string DistinguishedName { get { return _distinguishedName; } set { _distinguishedName = value; } }
        public bool Deleted { get { return _deleted; } set { _deleted = value; } }
        public string Description { get { return _description; } set { _description = value; } }
        /// <summary>
        /// The getters return the stored arrays themselves, so edits to their elements show in this
        /// Identity.
        /// </summary>
        public string[] MemberOf { get { return _memberOf; } set { _memberOf = value; } }
        public string[] Members { get { return _members; } set { _members = value; } }

    }
}
