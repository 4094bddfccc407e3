/*
 * Builds an Identity for a SID from its Active Directory entry and, for a group, collects the SIDs
 * of its members. QueryIdentity loads the domain's DomainProperties, points _identityEntry at the
 * SID's ADSI path and maps that entry's attributes into a new Identity. For a group it then runs
 * two searches: one for entries whose memberOf holds the group's distinguished name, and one for
 * entries whose PrimaryGroupID matches the SID's RID. Each member found is passed to a callback;
 * the default callback fills _memberSids, whose values become Identity.Members. The instance
 * fields are overwritten by each query, while the global catalog search root is cached in static
 * fields shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Security.Authentication;
using System.Text;

using VideoOS.Common.Integration;
using VideoOS.Management.Common;

namespace VideoOS.Server
{
	internal class ActiveDirectoryAccessor : IdentityAccessor
	{
		#region Private fields

		/// <summary>
		/// Helper storage of members
		/// </summary>
		private Dictionary<string,string> _memberSids;

		/// <summary>
		/// Entry used to query properties.
		/// </summary>
		private DirectoryEntry _identityEntry;

		/// <summary>
		/// Used as a buffer while querying members.
		/// </summary>
		private Identity _identity;

		/// <summary>
		/// Set at the start of each attempt in QueryIdentity and reused by QueryGroupMemberPrimary
		/// to reach the domain's root entry.
		/// </summary>
		private DomainProperties _domainProperties;
		private static object _searchRootLock = new Object ();
		/// <summary>
		/// Once a lookup has been tried, _searchRootInit is set to true even if the lookup failed,
		/// so a failure leaves _searchRoot null and the lookup is not repeated.
		/// </summary>
		private static bool _searchRootInit = false;
		private static DirectoryEntry _searchRoot = null;

		/// <summary>
		/// Attributes to read from a super directory entry.
		/// </summary>
		private string[] _identityAttributes = new[] { "objectClass","objectSid","displayName","description","sAMAccountName","distinguishedName" };

		#endregion

		#region Delegates

		/// <summary>
		/// Callback shape for testing whether a distinguished name is already known;
		/// IdentityInDictionary matches it.
		/// </summary>
		public delegate bool IdentityFound(string distinguishedName);
		/// <summary>
		/// Callback that receives each typed member found by the group searches;
		/// AddIdentityToDictionary is the default.
		/// </summary>
		public delegate void IdentityToProcess(Identity identity);

		#endregion

		#region Constructor

		public ActiveDirectoryAccessor(string sid, string domain, string userName, AccountType accountType)
			: base(sid, domain, userName, accountType)
		{
		}

		#endregion

		#region Identity Query Methods

		/// <summary>
		/// Runs the full query with the dictionary-backed callbacks, so found members end up in
		/// Identity.Members.
		/// </summary>
		public override Identity QueryIdentity(bool includeMembers)
		{
			return QueryIdentity(includeMembers, IdentityInDictionary, AddIdentityToDictionary);
		}

		#endregion

		#region Internal Identity Query Methods

		/// <summary>
		/// Makes up to three attempts. An attempt returns null when no directory object exists at
		/// the SID's ADSI path, and otherwise returns the mapped Identity. On
		/// AuthenticationException it records ActiveDirectoryAccessException and calls
		/// ClearDomainProperties without a domain. Any other exception is logged, recorded, and
		/// clears the properties for _domain. OutOfMemoryException propagates at once. After three
		/// failed attempts the last recorded exception is thrown.
		/// </summary>
		public Identity QueryIdentity(bool includeMembers, IdentityFound identityFound, IdentityToProcess identityToProcess)
		{
			Exception exception = null;
			for (int attempt = 0; attempt < 3; attempt++)
			{
				// Fetched inside the loop so that a retry picks up properties rebuilt after a
				// catch block below has cleared the cache.
				_domainProperties = DomainProperties.GetDomainProperties(_domain);
				try
				{
					string path = _domainProperties.ADSIPathFromSID(_sid);

					if (!DirectoryEntry.Exists(path))
						return null;

					// The entry from the domain properties is disposed when this block ends; its
					// Path is moved to the SID's object before any attribute is read.
					using (_identityEntry = _domainProperties.DirectoryEntry)
					{
						_identityEntry.Path = path;
						_identity = GetIdentityFromDirectoryEntry(_identityEntry);
						// Only a group gets members; a user, or an entry whose type stays unknown,
						// is returned without Members.
						if (includeMembers && _identity != null && _identity.Type == IdentityType.WindowsGroup)
						{
							_memberSids = new Dictionary<string, string>();
							GetGroupMembers(identityToProcess);
							// Members are copied in the dictionary's enumeration order, so their
							// order carries no meaning.
							_identity.Members = new string[_memberSids.Count];
							_memberSids.Values.CopyTo(_identity.Members, 0);
						}

						return _identity;
					}
				}
				catch (AuthenticationException)
				{
					// Automation accounts may not have access to read AD with their service logon accounts
					// Ignore the exception, but keep track of it in case there is a successful retry
					exception = new ActiveDirectoryAccessException();
					DomainProperties.ClearDomainProperties();
				}
#pragma warning disable S2221 // Not a problem with just catching exceptions
				catch (OutOfMemoryException) // Practically impossible to check for before getting into this state.
				{
					throw;
				}
				catch (Exception ex)
				{
					Server.Instance.Logger.LogError ("Error retrieving Identity from Active Directory.\nException: {0}", ex);
					exception = ex;
					DomainProperties.ClearDomainProperties(_domain);
				}
#pragma warning restore S2221
			}

			throw exception;
		}

		/// <summary>
		/// The memberOf search runs first, then the primary-group search, because Active Directory
		/// does not list primary-group membership in memberOf. Each search catches and logs its own
		/// errors, so a failure in the first does not stop the second.
		/// </summary>
		public void GetGroupMembers(IdentityToProcess identityToProcess)
		{
			QueryGroupMembersAD(identityToProcess);
			QueryGroupMemberPrimary(identityToProcess);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Maps a DirectoryEntry to an Identity. Before any attributes are read, a contact with a
		/// source object, or a foreignSecurityPrincipal with a SID, has its Path moved to the
		/// object it stands for. This happens only if that object exists, so the attributes come
		/// from the real account.
		/// </summary>
		private static Identity GetIdentityFromDirectoryEntry(DirectoryEntry directoryEntry)
		{
			Identity identity = new Identity();

			// if this is a 'contact', see if there is a source associated with it
			if (directoryEntry.SchemaClassName.Equals ("contact", StringComparison.OrdinalIgnoreCase) 
				&& directoryEntry.Properties.Contains ("msDS-SourceObjectDN"))
			{
				string path = directoryEntry.Properties ["msDS-SourceObjectDN"].Value.ToString ();
				// Slashes inside the distinguished name are escaped because ADSI treats '/' as a
				// path separator.
				path = _LDAPToken + path.Replace ("/", "\\/");
				if (DirectoryEntry.Exists (path)) directoryEntry.Path = path;
			}

			// if foreignSecurityPrincipal, get the SID and use that to get the effective path
			// In particular, this is needed to query for an 'email' attribute from AD
			if (directoryEntry.SchemaClassName.Equals ("foreignSecurityPrincipal", StringComparison.OrdinalIgnoreCase)
				&& directoryEntry.Properties.Contains ("objectSid"))
			{
				byte[] objectSid = directoryEntry.Properties ["objectSid"].Value as byte[];
				if (objectSid != null)
				{
					byte[] domainSid = GetDomainSid (objectSid);
					DomainProperties domainProperties = DomainProperties.GetDomainProperties (domainSid);
					string path = domainProperties.ADSIPathFromSID (objectSid);
					if (DirectoryEntry.Exists (path)) directoryEntry.Path = path;
				}
			}

			if (directoryEntry.Properties.Contains("objectClass"))
			{
				PropertyValueCollection propertyValues = directoryEntry.Properties["objectClass"];
				// objectClass lists the class chain from general to specific. Scanning from the
				// end finds the most specific class first and stops at the first user or group.
				// For example, top, person, organizationalPerson, user, computer yields
				// WindowsUser.
				for (int i = propertyValues.Count - 1; i >= 0; i--)
				{
					string propertyValue = propertyValues[i] as string;
					if (!String.IsNullOrEmpty(propertyValue))
					{
						if (propertyValue.Equals("user", StringComparison.OrdinalIgnoreCase))
						{
							identity.Type = IdentityType.WindowsUser;
							break;
						}

						if (propertyValue.Equals("group", StringComparison.OrdinalIgnoreCase))
						{
							identity.Type = IdentityType.WindowsGroup;
							break;
						}
					}
				}
			}

			if (directoryEntry.Properties.Contains("objectSid"))
			{
				QuerySidAndDomain(directoryEntry.Properties["objectSid"].Value, out var sid, out var domain);
				identity.Sid = sid;
				identity.Domain = domain;
			}

			if (directoryEntry.Properties.Contains("displayName"))
			{
				identity.DisplayName = NormalizeString(directoryEntry.Properties["displayName"].Value);
			}

			if (directoryEntry.Properties.Contains("description"))
			{
				identity.Description = NormalizeString(directoryEntry.Properties["description"].Value);
			}

			if (directoryEntry.Properties.Contains("sAMAccountName"))
			{
				identity.AccountName = NormalizeString(directoryEntry.Properties["sAMAccountName"].Value);
			}

			if (directoryEntry.Properties.Contains("distinguishedName"))
			{
				identity.DistinguishedName = NormalizeString(directoryEntry.Properties["distinguishedName"].Value);
			}

			// An entry missing its SID, distinguished name or domain is marked unknown; the member
			// searches use that mark to drop it.
			if (String.IsNullOrEmpty(identity.Sid)
				|| String.IsNullOrEmpty(identity.DistinguishedName)
				|| String.IsNullOrEmpty(identity.Domain))
			{
				identity.Type = IdentityType.UnknownIdentityType;
			}

			if (String.IsNullOrEmpty(identity.DisplayName))
			{
				// Display name falls back to the account name, then to the SID.
				identity.DisplayName = (identity.AccountName.Length == 0) ? identity.Sid : identity.AccountName;
			}

			return identity;
		}

		/// <summary>
		/// Same mapping as GetIdentityFromDirectoryEntry, but over a search result and taking the
		/// first value of each attribute. Contacts and foreign security principals are not
		/// redirected here.
		/// </summary>
		private static Identity GetIdentityFromSearchResult(SearchResult searchResult)
		{
			Identity identity = new Identity();

			if (searchResult.Properties.Contains("objectClass"))
			{
				ResultPropertyValueCollection propertyValues = searchResult.Properties["objectClass"];
				for (int i = propertyValues.Count - 1; i >= 0; i--)
				{
					string propertyValue = propertyValues[i] as string;
					if (!String.IsNullOrEmpty(propertyValue))
					{
						if (propertyValue.Equals("user", StringComparison.OrdinalIgnoreCase))
						{
							identity.Type = IdentityType.WindowsUser;
							break;
						}

						if (propertyValue.Equals("group", StringComparison.OrdinalIgnoreCase))
						{
							identity.Type = IdentityType.WindowsGroup;
							break;
						}
					}
				}
			}
			if (searchResult.Properties.Contains("objectSid"))
			{
				QuerySidAndDomain(searchResult.Properties["objectSid"][0], out var sid, out var domain);
				identity.Sid = sid;
				identity.Domain = domain;
			}

			if (searchResult.Properties.Contains("displayName"))
			{
				identity.DisplayName = NormalizeString(searchResult.Properties["displayName"][0]);
			}

			if (searchResult.Properties.Contains("description"))
			{
				identity.Description = NormalizeString(searchResult.Properties["description"][0]);
			}

			if (searchResult.Properties.Contains("sAMAccountName"))
			{
				identity.AccountName = NormalizeString(searchResult.Properties["sAMAccountName"][0]);
			}

			if (searchResult.Properties.Contains("distinguishedName"))
			{
				identity.DistinguishedName = NormalizeString(searchResult.Properties["distinguishedName"][0]);
			}

			if (String.IsNullOrEmpty(identity.Sid)
				|| String.IsNullOrEmpty(identity.DistinguishedName)
				|| String.IsNullOrEmpty(identity.Domain))
			{
				identity.Type = IdentityType.UnknownIdentityType;
			}

			if (String.IsNullOrEmpty(identity.DisplayName))
			{
				identity.DisplayName = (identity.AccountName.Length == 0) ? identity.Sid : identity.AccountName;
			}

			return identity;
		}


		/// <summary>
		/// Searches the subtree under the global catalog root for entries whose memberOf holds this
		/// group's distinguished name. Each result that is typed as a user or group goes to the
		/// callback. Errors are logged rather than thrown, so members already passed on stay
		/// recorded.
		/// </summary>
		private void QueryGroupMembersAD(IdentityToProcess identityToProcess)
		{
			try
			{
				var entry = GetDirectorySearchRoot();

				// Escaping keeps characters in the name from changing the filter; for example,
				// CN=Sales (EU) becomes CN=Sales \28EU\29 inside (memberOf=...).
				var queryMembers = string.Format(CultureInfo.InvariantCulture, "(memberOf={0})", EscapeLdapFilterValue(_identity.DistinguishedName));
				using (var directorySearcher = new DirectorySearcher(entry, queryMembers, _identityAttributes, SearchScope.Subtree))
				{
					// Setting a page size makes the searcher fetch results in pages of 100, so
					// large groups are not cut off at the server's size limit.
					directorySearcher.PageSize = 100;
					using (var searchResults = directorySearcher.FindAll())
					{
						foreach (SearchResult searchResult in searchResults)
						{
							Server.Instance.Logger.LogDebug("QueryGroupMembersAD found member " + searchResult.Path);
							var member = GetIdentityFromSearchResult(searchResult);
							if (member != null && member.Type != IdentityType.UnknownIdentityType)
							{
								identityToProcess(member);
							}
						}
					}
				}
			}
#pragma warning disable S2221 // Not a problem with just catching exceptions
			catch (OutOfMemoryException) // Practically impossible to check for before getting into this state.
			{
				throw;
			}
			catch (Exception reason)
			{
				Server.Instance.Logger.LogError(string.Format(CultureInfo.InvariantCulture, "Error in QueryGroupMembersAD for {0}. Error: {1}", _identity.DistinguishedName, reason.Message));
			}
#pragma warning restore S2221
		}

		/// <summary>
		/// Looks for accounts whose PrimaryGroupID equals the RID of _sid. The search runs under
		/// the domain's root entry rather than the global catalog. It is skipped when GetSidRID
		/// returns 0.
		/// </summary>
		private void QueryGroupMemberPrimary(IdentityToProcess identityToProcess)
		{
			try
			{
				var rid = GetSidRID(_sid);
				if (rid != 0)
				{
					var entry = _domainProperties.DomainDirectoryEntry;
					var queryMembers = string.Format(CultureInfo.InvariantCulture, "(PrimaryGroupID={0})", rid);
					using (var directorySearcher = new DirectorySearcher(entry, queryMembers, _identityAttributes, SearchScope.Subtree))
					{
						directorySearcher.PageSize = 100;
						using (var searchResults = directorySearcher.FindAll())
						{
							foreach (SearchResult searchResult in searchResults)
							{
								Server.Instance.Logger.LogDebug("QueryGroupMembersPrimary found member " + searchResult.Path);
								var member = GetIdentityFromSearchResult(searchResult);
								if (member != null && member.Type != IdentityType.UnknownIdentityType)
								{
									identityToProcess(member);
								}
							}
						}
					}
				}
			}
#pragma warning disable S2221 // Not a problem with just catching exceptions
			catch (OutOfMemoryException) // Practically impossible to check for before getting into this state.
			{
				throw;
			}
			catch (Exception reason)
			{
				Server.Instance.Logger.LogError("Error in QueryGroupMembersPrimary for {0}. Error: {1}", _identity.DistinguishedName, reason.Message);
			}
#pragma warning restore S2221
		}

		/// <summary>
		/// Escapes the characters that have a special meaning in an LDAP search filter.
		/// </summary>
		private static string EscapeLdapFilterValue(string value)
		{
			// A null or empty value is returned unchanged.
			if (string.IsNullOrEmpty(value))
				return value;

			var builder = new StringBuilder(value.Length);
			// Each special character becomes a backslash plus its two-digit hex code, as LDAP
			// filter syntax requires; for example, a*b becomes a\2ab.
			foreach (char character in value)
			{
				switch (character)
				{
					case '\\':
						builder.Append("\\5c");
						break;
					case '*':
						builder.Append("\\2a");
						break;
					case '(':
						builder.Append("\\28");
						break;
					case ')':
						builder.Append("\\29");
						break;
					case '\0':
						builder.Append("\\00");
						break;
					default:
						builder.Append(character);
						break;
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// Get the search root to start the directory search from
		/// </summary>
		private static DirectoryEntry GetDirectorySearchRoot()
		{
			if (!_searchRootInit)
			{
				lock (_searchRootLock)
				{
					if (!_searchRootInit)
					{
						try
						{
							// Enumerating "GC:" yields the global catalog root of the forest; its
							// first child becomes the search root.
							var root = new DirectoryEntry("GC:");
							var enumerator = root.Children.GetEnumerator();
							enumerator.MoveNext();
							_searchRoot = (DirectoryEntry)enumerator.Current;
						}
						catch (DirectoryServicesCOMException e)
						{
							Server.Instance.Logger.LogError("Error getting Active Directory search root: {0}", e.Message);
							_searchRoot = null;
						}
					}
				}
				_searchRootInit = true;
			}
			return _searchRoot;
		}

		/// <summary>
		/// Produces the string SID and the owning domain's name. The domain is looked up through
		/// DomainProperties using the domain part of the SID.
		/// </summary>
		private static void QuerySidAndDomain(object objectSid, out string sid, out string domain)
		{
			sid = GetSidFromBinarySid(objectSid);
			// The objectSid only contains a method to get the domain sid.  The objectSid itself is part of the domain sid.
			byte[] binarySID = objectSid as byte[];
			byte[] domainSid = GetDomainSid(binarySID);
			DomainProperties domainProperties = DomainProperties.GetDomainProperties(domainSid);
			domain = domainProperties.DomainName;
		}

		/// <summary>
		/// Reports whether a member with this distinguished name is already stored.
		/// </summary>
		private bool IdentityInDictionary(string distinguishedName)
		{
			return _memberSids.ContainsKey(distinguishedName);
		}

		private void AddIdentityToDictionary(Identity member)
		{
			// Indexer assignment, so a repeated distinguished name overwrites the stored value
			// instead of throwing.
			_memberSids[member.DistinguishedName] = member.Sid;
		}
		#endregion
	}
}
