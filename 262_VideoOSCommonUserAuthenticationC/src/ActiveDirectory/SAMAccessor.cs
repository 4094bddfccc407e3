/*
 * Looks up a local machine account or group through the ADSI WinNT provider and turns it into an
 * Identity. IdentityAccessor.GetAccessor picks this accessor when the resolved domain equals the
 * machine name or the SID is BUILTIN (authority 5, first sub-authority 32). QueryIdentity binds
 * the entry by the stored account name and maps its schema class to a type. It then reads the
 * name, SID, full name and description, and, for groups when asked, expands the members into SID
 * strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.DirectoryServices;
using System.Linq;
using System.Security.Principal;

namespace VideoOS.Common.UserAuthenticationCache.ActiveDirectory
{
    /// <summary>
    /// Provides a identity lookup accessor for SAM database.
    /// </summary>
    internal class SAMAccessor : IdentityAccessor
    {
        public SAMAccessor(string sid, string domain, string userName, VideoOS.Common.UserAuthenticationCache.Interop.NativeMethods.AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        /// <summary>
        /// Query SAM database for user and provides identity structure
        /// </summary>
        /// <param name="includeMembers">Include group membership in return identity object</param>
        /// <returns>Instance of an identity which was found by SID</returns>
        public override VideoOS.Management.Common.Identity QueryIdentity(bool includeMembers)
        {
            VideoOS.Management.Common.Identity identity = new VideoOS.Management.Common.Identity();
            // $WinNT://./{userName}/ -> Implies a local account
            using (DirectoryEntry entity = new DirectoryEntry($"{WinNTToken}./{_userName}"))
            {
                // The path always uses '.' for the local machine, so _domain plays no part in the
                // binding. The class names 'user' and 'group' match case-insensitively, and any
                // other class becomes UnknownIdentityType.
                string schemaName = entity.SchemaClassName;
                if (schemaName.Equals("user", StringComparison.OrdinalIgnoreCase))
                {
                    identity.Type = VideoOS.Management.Common.IdentityType.WindowsUser;
                }
                else if (schemaName.Equals("group", StringComparison.OrdinalIgnoreCase))
                {
                    identity.Type = VideoOS.Management.Common.IdentityType.WindowsGroup;
                }
                else
                {
                    identity.Type = VideoOS.Management.Common.IdentityType.UnknownIdentityType;
                }

                identity.AccountName = (string)entity.Properties["name"].Value;
                if (string.IsNullOrEmpty(identity.AccountName))
                {
                    // SAM database does not have a property like user principle name in active directory.
                    identity.AccountName = entity.Name;
                }

                // The SID is read from the bound entry's objectSid rather than taken from the
                // constructor's _sid.
                identity.Sid = GetSidFromBinarySid(entity.Properties["objectSid"].Value);
                // Returning null inside the using block still disposes the entry, and
                // ReadIdentityFromSource hands this null back as no account found.
                if (string.IsNullOrEmpty(identity.Sid) || string.IsNullOrEmpty(identity.AccountName))
                {
                    return null;
                }

                if (entity.Properties.Contains("fullName"))
                {
                    // NormalizeString trims the value and turns a null into an empty string, so an
                    // empty full name still triggers the display-name fallback below.
                    identity.DisplayName = NormalizeString((string)entity.Properties["fullName"].Value);
                }

                if (entity.Properties.Contains("description"))
                {
                    identity.Description = NormalizeString((string)entity.Properties["description"].Value);
                }

                identity.DistinguishedName = $"{LocalToken}{identity.AccountName}";
                identity.Domain = _domain;

                if (includeMembers && identity.Type == VideoOS.Management.Common.IdentityType.WindowsGroup)
                {
                    List<string> members = new List<string>();
                    // The ADSI group 'members' method lists the members. Each returned native
                    // object is wrapped in its own DirectoryEntry, which is disposed once its
                    // objectSid has been read, and members without objectSid are skipped.
                    foreach (var member in entity.Invoke("members", null) as System.Collections.IEnumerable)
                    {
                        using (DirectoryEntry memberEntry = new DirectoryEntry(member))
                        {
                            if (memberEntry.Properties.Contains("objectSid"))
                            {
                                string sid = GetSidFromBinarySid(memberEntry.Properties["objectSid"].Value);
                                if (!string.IsNullOrEmpty(sid))
                                {
                                    members.Add(sid);
                                }
                            }
                        }
                    }

                    // Members is assigned only for groups queried with includeMembers; otherwise
                    // it keeps the value the new Identity starts with.
                    identity.Members = new string[members.Count];
                    members.CopyTo(identity.Members);
                }

                if (string.IsNullOrEmpty(identity.DisplayName))
                {
                    // SAM database does not have a property that is a good display name like full name, would be `user name`.
                    identity.DisplayName = identity.AccountName;
                }
            }

            return identity;
        }
    }
}
