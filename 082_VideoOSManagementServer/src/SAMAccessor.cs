using System;
using System.Collections.Generic;
using System.Collections;
using System.DirectoryServices;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Handles retrieving identity information from the SAM
    /// </summary>
    internal class SAMAccessor : IdentityAccessor
    {
        const string _members = "members";
        /// <summary>
        /// Object constructor for SecurityIdentifier
        /// </summary>
        public SAMAccessor(string sid, string domain, string userName, AccountType accountType)
            : base(sid, domain, userName, accountType)
        { }

        /// <summary>
        /// Query for the local identity
        /// </summary>
        public override Identity QueryIdentity(IGeminiRequestContext requestContext, bool includeMembers)
        {
            Identity id = new Identity();

            // "./" binds to the local machine's account store by account name.
            using (DirectoryEntry de = new DirectoryEntry(_WinNTToken + "./" + _userName))
            {
                //Get object class
                string className = de.SchemaClassName;

                //Determine if this object is a user or a group
                if (className.Equals("user", StringComparison.OrdinalIgnoreCase))
                    id.Type = IdentityType.WindowsUser;
                else if (className.Equals("group", StringComparison.OrdinalIgnoreCase))
                    id.Type = IdentityType.WindowsGroup;
                else
                    id.Type = IdentityType.UnknownIdentityType;

                //Retrieve the account name
                id.AccountName = (string) de.Properties["name"].Value;
                // Falls back to the entry's own name when the "name" property is empty.
                if (String.IsNullOrEmpty(id.AccountName))
                {
                    //Object does not appear to be a user or a group ... but not much we can do about it.
                    id.AccountName = de.Name;
                }

                //Retrieve the SID
                id.Sid = GetSidFromBinarySid(de.Properties["objectSid"].Value);
                // Entries without a readable SID or name are dropped by returning null.
                if (String.IsNullOrEmpty(id.Sid) || String.IsNullOrEmpty(id.AccountName))
                    return null;

                //Retrieve the common name
                if (de.Properties.Contains("fullName"))
                    id.DisplayName = NormalizeString((string)de.Properties["fullName"].Value);

                //Retrieve the description
                if (de.Properties.Contains("description"))
                    id.Description = NormalizeString((string)de.Properties["description"].Value);

                //Determine the distinguished name for this object
                id.DistinguishedName = _LocalToken + id.AccountName;

                //Determine the domain name
                id.Domain = _domain;

                //Determine if we should query for the members of this group
                if (includeMembers && id.Type == IdentityType.WindowsGroup)
                {
                    List<string> members = new List<string>(); 
                    // WinNT groups expose members only through the "members" method, which yields
                    // ADSI objects wrapped into DirectoryEntry instances.
                    foreach (object objSid in de.Invoke(_members, null) as IEnumerable)
                    {
                        using (DirectoryEntry memberEntry = new DirectoryEntry(objSid))
                        {
                            if (memberEntry.Properties.Contains("objectSid"))
                            {
                                string sid = GetSidFromBinarySid(memberEntry.Properties["objectSid"].Value);
                                // Members whose SID cannot be read are left out instead of failing
                                // the whole query.
                                if (!String.IsNullOrEmpty(sid))
                                {
                                    members.Add(sid);
                                }
                            }
                        }
                    }

                    id.Members = new string[members.Count];
                    members.CopyTo(id.Members);
                }
                // This fallback runs after the member query, so the display name is always filled
                // in.
                if (String.IsNullOrEmpty(id.DisplayName))
                    id.DisplayName = id.AccountName;
            }

            return id;
        }
    }
}
