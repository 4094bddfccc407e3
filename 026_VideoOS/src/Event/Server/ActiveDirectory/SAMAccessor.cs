/*
 * Reads an identity from the local machine's account database through a WinNT path built from the
 * user name. The schema class decides user, group or unknown. The name comes from the name
 * property, falling back to the entry name. The distinguished name is built from a local prefix
 * and the account name, since local accounts have none. Null is returned when the SID or name is
 * missing. For groups with includeMembers, ADSI's members method lists each member, and only the
 * SIDs are collected.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

using VideoOS.EventServer.Common.Infrastructure;
using System.Collections;
using VideoOS.EventServer.Common.Infrastructure.ActiveDirectory;
using NativeMethods = VideoOS.EventServer.Common.Infrastructure.ActiveDirectory.NativeMethods;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.ActiveDirectory
{
    internal class SAMAccessor : IdentityAccessor
    {
        public SAMAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        public override Identity QueryIdentity(bool includeMembers)
        {
            Identity identity = new Identity();

            // The path uses ./ for the local machine, so the domain passed to the constructor is
            // copied onto the result but not used in the lookup.
            using (DirectoryEntry entry = new DirectoryEntry(_WinNTToken + "./" + _userName))
            {
                string schemaClassName = entry.SchemaClassName;

                if (schemaClassName.Equals("user", StringComparison.OrdinalIgnoreCase))
                    identity.Type = IdentityType.WindowsUser;
                else if (schemaClassName.Equals("group", StringComparison.OrdinalIgnoreCase))
                    identity.Type = IdentityType.WindowsGroup;
                else
                    identity.Type = IdentityType.UnknownIdentityType;

                identity.AccountName = (string)entry.Properties["name"].Value;

                if (string.IsNullOrEmpty(identity.AccountName))
                    identity.AccountName = entry.Name;

                identity.Sid = GetSidFromBinarySid(entry.Properties["objectSid"].Value);

                // Null here signals an unusable local account, the same way
                // ActiveDirectoryAccessor returns null for a missing object.
                if (string.IsNullOrEmpty(identity.Sid) || string.IsNullOrEmpty(identity.AccountName))
                    return null;

                if (entry.Properties.Contains("fullName"))
                    identity.DisplayName = NormalizeString((string)entry.Properties["fullName"].Value);

                if (entry.Properties.Contains("description"))
                    identity.Description = NormalizeString((string)entry.Properties["description"].Value);

                identity.DistinguishedName = _LocalToken + identity.AccountName;

                identity.Domain = _domain;

                if (includeMembers && identity.Type == IdentityType.WindowsGroup)
                {
                    List<string> members = new List<string>();

                    // Invokes the native members method; each returned object is wrapped in a
                    // DirectoryEntry to read its SID, and members without a readable SID are
                    // skipped.
                    IEnumerable e = entry.Invoke("members", null) as IEnumerable;
                    foreach (object obj in e)
                    {
                        using (DirectoryEntry user = new DirectoryEntry(obj))
                        {
                            if (user.Properties.Contains("objectSid"))
                            {
                                string sid = GetSidFromBinarySid(user.Properties["objectSid"].Value);
                                if (!string.IsNullOrEmpty(sid))
                                    members.Add(sid);
                            }
                        }
                    }
                    identity.Members = new string[members.Count];
                    members.CopyTo(identity.Members);
                }

                if (string.IsNullOrEmpty(identity.DisplayName))
                    identity.DisplayName = identity.AccountName;
            }
            return identity;
        }
    }
}
