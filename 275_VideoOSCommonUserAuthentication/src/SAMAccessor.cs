using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using VideoOS.Management.Common;

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Retrieves identities from the local SAM (Security Account Manager).
    /// </summary>
    internal class SAMAccessor : IdentityAccessor
    {
        public SAMAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        /// <summary>
        /// Queries for the wanted identity.
        /// </summary>
        /// <returns>Identity if found, null otherwise</returns>
        public override Identity QueryIdentity(bool includeMembers)
        {
            var identity = new Identity();
            // Binds to the account by name on the local machine through the WinNT provider. The
            // SID is not used for the lookup.
            using (DirectoryEntry machine = new DirectoryEntry(WinNtToken + "./" + UserName))
            {
                /* Use the SchemaClassName property to distinguish between Users
                 * and groups
                 */
                var schemaClass = machine.SchemaClassName;
                if (schemaClass.Equals("user", StringComparison.OrdinalIgnoreCase))
                {
                    identity.Type = IdentityType.User;
                }
                else if (schemaClass.Equals("group", StringComparison.OrdinalIgnoreCase))
                {
                    identity.Type = IdentityType.Group;
                }
                else
                {
                    identity.Type = IdentityType.Unknown;
                }

                // The directory name is the fallback when the name property is empty.
                identity.AccountName = (string)machine.Properties["name"].Value;
                if (string.IsNullOrEmpty(identity.AccountName))
                {
                    identity.AccountName = machine.Name;
                }
                identity.Sid = GetSidFromBinarySid(machine.Properties["objectSid"].Value);

                // Something is wrong with the account, this identity is no good to us.
                if (string.IsNullOrEmpty(identity.Sid) || string.IsNullOrEmpty(identity.AccountName))
                {
                    // null means that no usable identity exists for this account.
                    return null;
                }
                if(machine.Properties.Contains("fullName"))
                {
                    identity.DisplayName = NormalizeString((string)machine.Properties["fullName"].Value);
                }
                if(machine.Properties.Contains("description"))
                {
                    identity.Description = NormalizeString((string)machine.Properties["description"].Value);
                }
                // A local account has no LDAP distinguished name, so one is made from the local
                // token and the account name.
                identity.DistinguishedName = LocalToken + identity.AccountName;
                identity.Domain = Domain;

                if (includeMembers && identity.Type == IdentityType.Group)
                {
                    var groupMembers = new List<string>();

                    // Get the list of members from the IADsGroup interface.
                    foreach (object membersEntry in machine.Invoke("members", null) as IEnumerable)
                    {
                        using (System.DirectoryServices.DirectoryEntry group =
                            new System.DirectoryServices.DirectoryEntry(membersEntry))
                        {
                            // Add members that have sid, they won't have for instance empty groups (no members).
                            if (group.Properties.Contains("objectSid"))
                            {
                                string sid =
                                    GetSidFromBinarySid(group.Properties["objectSid"].Value);
                                if (!string.IsNullOrEmpty(sid))
                                {
                                    groupMembers.Add(sid);
                                }
                            }
                        }
                    }
                    // Add members to the identity.
                    identity.Members = new string[groupMembers.Count];
                    groupMembers.CopyTo(identity.Members);
                }

                /* Give name to members of a role. At least the Administrator
                 * role has members without names. */
                if (string.IsNullOrEmpty(identity.DisplayName))
                {
                    // Falls back to the account name, which is never empty at this point because
                    // of the check above.
                    identity.DisplayName = identity.AccountName;
                }
            }
            return identity;
        }
    }
}
