/*
 * Reads a local machine account through the ADSI WinNT provider and turns it into an Identity,
 * resolving a group's members to SID strings when asked. It returns null when the account's SID or
 * name comes back empty.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

using VideoOS.Management.Common;

namespace VideoOS.Server.Admin.Utilities
{
    class SAMAccessor : IdentityAccessor
    {
        public SAMAccessor(string sid, string domain, string userName, AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        public override Identity QueryIdentity(bool includeMembers)
        {
            Identity identity = new Identity();

            using (DirectoryEntry objectEntry = new DirectoryEntry(_WinNTToken + "./" + _userName))
            {
                if (objectEntry.SchemaClassName.Equals("user", StringComparison.OrdinalIgnoreCase))
                {
                    identity.Type = IdentityType.WindowsUser;
                }
                else if (objectEntry.SchemaClassName.Equals("group", StringComparison.OrdinalIgnoreCase))
                {
                    identity.Type = IdentityType.WindowsGroup;
                }
                else
                {
                    identity.Type = IdentityType.UnknownIdentityType;
                }

                // The name property is preferred; when it is empty, the entry's own Name is used
                // instead.
                identity.AccountName = (string)objectEntry.Properties["name"].Value;
                if (string.IsNullOrEmpty(identity.AccountName))
                {
                    identity.AccountName = objectEntry.Name;
                }

                // GetSidFromBinarySid throws FormatException when objectSid is not a byte array,
                // so an entry with no SID throws rather than reaching the null return below.
                identity.Sid = GetSidFromBinarySid(objectEntry.Properties["objectSid"].Value);
                if (String.IsNullOrEmpty(identity.Sid) ||
                        String.IsNullOrEmpty(identity.AccountName))
                {
                    return null;
                }

                if (objectEntry.Properties.Contains("fullName"))
                {
                    // NormalizeString turns a null value into an empty string and trims spaces, so
                    // a blank fullName still triggers the account-name fallback at the end.
                    identity.DisplayName = NormalizeString((string)objectEntry.Properties["fullName"].Value);
                }

                if (objectEntry.Properties.Contains("description"))
                {
                    identity.Description = NormalizeString((string)objectEntry.Properties["description"].Value);
                }

                identity.DistinguishedName = _LocalToken + identity.AccountName;
                identity.Domain = _domain;

                if (includeMembers && identity.Type == IdentityType.WindowsGroup)
                {
                    List<string> sids = new List<string>();

                    // members is the ADSI group method. Each native object it yields is wrapped in
                    // a DirectoryEntry that is disposed after each iteration, and members without
                    // objectSid are skipped.
                    System.Collections.IEnumerable members =
                        objectEntry.Invoke("members", null) as System.Collections.IEnumerable;

                    foreach (object member in members)
                    {
                        using (DirectoryEntry entry = new DirectoryEntry(member))
                        {
                            if (entry.Properties.Contains("objectSid"))
                            {
                                // Handle null case
                                string memberSid = GetSidFromBinarySid(entry.Properties["objectSid"].Value);
                                if (!String.IsNullOrEmpty(memberSid))
                                {
                                    sids.Add(memberSid);
                                }
                            }
                        }
                    }
                    identity.Members = new string[sids.Count];
                    sids.CopyTo(identity.Members);
                }
                // This runs after the members are collected, for users and groups alike, so a
                // missing or blank fullName falls back to the account name.
                if (String.IsNullOrEmpty(identity.DisplayName))
                {
                    identity.DisplayName = identity.AccountName;
                }
            }
            return identity;
        }
    }
}
