using System;
using System.Xml.Serialization;

namespace VideoOS.Common
{
    /// <summary>
    /// The Identity complex type represents an entity either a user or a group. It is uniquely identified by a Sid, but some additional
    /// information is supplied. This include the Name, the Domain and the type of Identity, or related identities. The related identities
    /// are the identities of families, in this case groups.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSAuthorization")]
    public class Identity
    {
        /// <summary>
        /// Sid starts as null and has no default, so an Identity created without one has no unique
        /// key.
        /// </summary>
        private string _sid;
        /// <summary>
        /// Left unset this is InvalidIdentity, the member with value 0.
        /// </summary>
        private IdentityType _identityType;
        /// <summary>
        /// The name fields start as empty strings rather than null, so a fresh instance only yields
        /// null here if a setter assigns null.
        /// </summary>
        private string _accountName = string.Empty;
        private string _displayName = string.Empty;
        private string _domain = string.Empty;
        private string _distinguishedName = string.Empty;

        /// <summary>
        /// The deprecated members default to false and null. MemberOf and Members are null, not
        /// empty arrays, so callers must check before iterating.
        /// </summary>
        private bool _deleted = false;
        private string _description = null;
        private string[] _memberOf = null;
        private string[] _members = null;

        /// <summary>
        /// The unique Sids of this Identity
        /// </summary>
        public string Sid { 
            set { _sid = value; }
            get { return _sid;} 
        }

        /// <summary>
        /// Identity Type of current identity
        /// </summary>
        public IdentityType Type { 
            set { _identityType = value; }
            get { return _identityType;} 
        }

        /// <summary>
        /// The AccountName that specifies the unique None Domain Qualified name of this domain. This is primarilly used
        /// when only one domain is present. In such a case the DomainQualifiedAccountName Domain/AccountName.
        /// </summary>
        public string AccountName { 
            set { _accountName = value; }
            get { return _accountName;} 
        }

        /// <summary>
        /// The Name of the Identity as it is stored in the Directory.
        /// </summary>
        public string DisplayName { 
            set { _displayName = value; }
            get { return _displayName;} 
        }

        /// <summary>
        /// The Domain of the Identity. If more than one domain exists, the account name will be Domain Qualified.
        /// </summary>
        public string Domain { 
            set { _domain = value; }
            get { return _domain;} 
        }

        /// <summary>
        /// A convenient property that formats a full account name including the domain.
        /// </summary>
        public string DomainAccountName
        {
            // This joins with a forward slash: Domain "CORP" and AccountName "user1" give
            // "CORP/user1". With no domain set, the result starts with "/".
            get { return string.Format("{0}/{1}", _domain, _accountName);}
        }

        /// <summary>
        /// The idempotent identifier of the store, equal to other identifier in other stores within the entire directory
        /// that does not use the Sid.
        /// </summary>
        public string DistinguishedName { 
            set { _distinguishedName = value; }
            get { return _distinguishedName;} 
        }

        /// <summary>
        /// Deprecated Property that might be removed. v1.2.
        /// </summary>
        public bool Deleted { 
            set { _deleted = value; }
            get { return _deleted;} 
        }

        /// <summary>
        /// Deprecated Property that might be removed. v1.2.
        /// </summary>
        public string Description { 
            set { _description = value; }
            get { return _description; } 
        }

        /// <summary>
        /// Deprecated Property that might be removed. v1.2.
        /// </summary>
        public string[] MemberOf { 
            // The array is handed out and stored by reference, so changing its elements changes
            // this identity.
            set { _memberOf = value; }
            get { return _memberOf;} 
        }

        /// <summary>
        /// Deprecated Property that might be removed. v1.2.
        /// </summary>
        public string[] Members { 
            set { _members = value; }
            get { return _members;} 
        }
    }
}
