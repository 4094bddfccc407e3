/*
 * Builds an Identity for a local account through the WinNT provider, binding to the entry by user
 * name. The schema class sets the type, and the name and objectSid properties supply the account
 * name and SID. For a group, the members call supplies each member's SID. Returns null when either
 * the SID or the account name is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;

using VideoOS.Management.Common;

namespace VideoOS.Server
{
	internal class SAMAccessor : IdentityAccessor
	{
		public SAMAccessor(string sid, string domain, string userName, AccountType accountType)
			: base(sid, domain, userName, accountType)
		{
		}

		#region Identity Query Methods

		public override Identity QueryIdentity(bool includeMembers)
		{
			Identity identity = new Identity();

			using (DirectoryEntry samEntry = new DirectoryEntry(_WinNTToken + "./" + _userName))
			{
				string schemaClassName = samEntry.SchemaClassName;
				if (schemaClassName.Equals("user", StringComparison.OrdinalIgnoreCase))
				{
					identity.Type = IdentityType.WindowsUser;
				}
				else if (schemaClassName.Equals("group", StringComparison.OrdinalIgnoreCase))
				{
					identity.Type = IdentityType.WindowsGroup;
				}
				else
				{
					identity.Type = IdentityType.UnknownIdentityType;
				}

				identity.AccountName = (string)samEntry.Properties["name"].Value;
				if (string.IsNullOrEmpty(identity.AccountName))
				{
					identity.AccountName = samEntry.Name;
				}

				identity.Sid = GetSidFromBinarySid(samEntry.Properties["objectSid"].Value);
				if (string.IsNullOrEmpty(identity.Sid) || string.IsNullOrEmpty(identity.AccountName))
				{
					return null;
				}

				if (samEntry.Properties.Contains("fullName"))
				{
					identity.DisplayName = NormalizeString((string)samEntry.Properties["fullName"].Value);
				}

				if (samEntry.Properties.Contains("description"))
				{
					identity.Description = NormalizeString((string)samEntry.Properties["description"].Value);
				}

				// A SAM account has no LDAP distinguished name, so one is built from the local
				// prefix and the account name.
				identity.DistinguishedName = _LocalToken + identity.AccountName;
				identity.Domain = _domain;
				if (includeMembers && identity.Type == IdentityType.WindowsGroup)
				{
					List<string> members = new List<string>();
					// The ADSI "members" call yields COM objects, which are wrapped in
					// DirectoryEntry to read each member's objectSid. Members without a readable
					// SID are skipped.
					foreach (object member in samEntry.Invoke("members", null) as IEnumerable)
					{
						using (DirectoryEntry memberSamEntry = new DirectoryEntry(member))
						{
							if (memberSamEntry.Properties.Contains("objectSid"))
							{
								string sid = GetSidFromBinarySid(memberSamEntry.Properties["objectSid"].Value);
								if (!string.IsNullOrEmpty(sid))
								{
									members.Add(sid);
								}
							}
						}
					}

					identity.Members = new string[members.Count];
					members.CopyTo(identity.Members);
				}

				// The SID is never needed as a fallback here, because an empty account name has
				// already returned null.
				if (string.IsNullOrEmpty(identity.DisplayName))
				{
					identity.DisplayName = identity.AccountName;
				}
			}

			return identity;
		}

		#endregion
	}
}
