/*
 * Builds an Identity for a SID by binding to its Active Directory object and, for groups, gathers
 * the group's members. QueryIdentity fetches the cached DomainProperties for the accessor's domain
 * and binds to the object by SID. It converts the entry through GetIdentityFromDirectoryEntry. For
 * a group, GetGroupMembers runs a global-catalog memberOf search and then a primary-group search,
 * passing each valid member to a callback. The default callback stores members in _memberSids,
 * whose values become Identity.Members. _identity, _domainProperties and _memberSids are per-call
 * state, so the member queries rely on QueryIdentity having set them first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Globalization;
using System.Security.Authentication;
using System.Security.Principal;
using System.Text;

using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.ActiveDirectory;
using NativeMethods = VideoOS.EventServer.Common.Infrastructure.ActiveDirectory.NativeMethods;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.ActiveDirectory
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Looks up Windows identities through LDAP against the domain that DomainProperties resolves
    /// for the accessor's domain name.
    /// </summary>
    internal class ActiveDirectoryAccessor : IdentityAccessor
    {
        public delegate bool IdentityFound(string distinguishedName);

        /// <summary>
        /// Callback that receives each valid member found by the group searches; QueryIdentity's
        /// default is AddIdentityToDictionary.
        /// </summary>
        public delegate void IdentityToProcess(Identity identity);

        /// <summary>
        /// Guards the one-time, process-wide setup of _searchRoot, which every instance shares.
        /// </summary>
        private static object _searchRootLock = new object();
        /// <summary>
        /// Attributes requested by both group searches; they match the properties
        /// GetIdentityFromSearchResult reads, so a search result holds everything needed to build a
        /// member Identity.
        /// </summary>
        private readonly string[] _identityAttributes = { "objectClass", "objectSid", "displayName", "description", "sAMAccountName", "distinguishedName" };
        /// <summary>
        /// Maps a member's distinguished name to its SID, so a member returned by both group
        /// searches is stored only once; only AddIdentityToDictionary writes to it.
        /// </summary>
        private Dictionary<string, string> _memberSids;
        private DirectoryEntry _identityEntry;
        private Identity _identity;
        private DomainProperties _domainProperties;
        private static bool _searchRootInit = false;
        private static DirectoryEntry _searchRoot = null;

        public ActiveDirectoryAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        /// <summary>
        /// Uses AddIdentityToDictionary as the callback, so found members end up in
        /// Identity.Members.
        /// </summary>
        public override Identity QueryIdentity(bool includeMembers)
        {
            return QueryIdentity(includeMembers, AddIdentityToDictionary);
        }

        /// <summary>
        /// With a custom callback, _memberSids is still created but nothing fills it unless that
        /// callback does, so the returned group gets an empty Members array.
        /// </summary>
        public Identity QueryIdentity(bool includeMembers, IdentityToProcess identityToProcess)
        {
            Exception exception = null;

            // Makes up to three attempts; each failure drops cached domain data so the next
            // attempt reconnects, and the last exception is thrown once all three fail.
            for (int retry = 0; retry < 3; retry++)
            {
                // Fetched on every attempt because a failed attempt removes this domain (or every
                // domain) from the cache, so this call builds a new DomainProperties.
                _domainProperties = DomainProperties.GetDomainProperties(_domain);

                try
                {
                    string filter = _domainProperties.ADSIPathFromSID(_sid);

                    // A SID with no directory object yields null immediately and is not retried.
                    if(!DirectoryEntry.Exists(filter))
                        return null;

                    // The DirectoryEntry property returns a new entry on each call, so disposing
                    // it here leaves the cached domain connection open.
                    using (_identityEntry = _domainProperties.DirectoryEntry)
                    {
                        _identityEntry.Path = filter;

                        _identity = GetIdentityFromDirectoryEntry(_identityEntry);
                        if (includeMembers && _identity != null && _identity.Type == IdentityType.WindowsGroup)
                        {
                            _memberSids = new Dictionary<string, string>();
                            GetGroupMembers(identityToProcess);

                            // Members holds only the SIDs (dictionary values); the
                            // distinguished-name keys were used only to drop duplicates.
                            _identity.Members = new string[_memberSids.Count];
                            _memberSids.Values.CopyTo(_identity.Members, 0);
                        }

                        return _identity;
                    }
                }
                catch (AuthenticationException)
                {
                    // An authentication failure clears the whole domain cache rather than just
                    // this domain, and it is not logged here.
                    exception = new Exception("Authentication error retrieving identity from active directory");
                    DomainProperties.ClearDomainProperties();
                }
                catch (Exception ex)
                {
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error retrieving Identity from Active Directory: {0}", ex.Message), ex);
                    exception = ex;
                    // Other failures are logged and evict only this domain's cached properties
                    // before the next attempt.
                    DomainProperties.ClearDomainProperties(_domain);
                }
            }
            // Reached only after three failed attempts, so exception holds the last failure.
            throw exception;
        }

        /// <summary>
        /// Runs the memberOf search before the primary-group search. Each search catches and logs
        /// its own errors, so a failure in one still lets the other report members. It needs
        /// _identity and _domainProperties set by QueryIdentity.
        /// </summary>
        public void GetGroupMembers(IdentityToProcess identityToProcess)
        {
            QueryGroupMembersAD(identityToProcess);
            QueryGroupMemberPrimary(identityToProcess);
        }

        private Identity GetIdentityFromDirectoryEntry(DirectoryEntry directoryEntry)
        {
            Identity identity = new Identity();


            // A contact that mirrors an object elsewhere is rebound to that source object so the
            // real account's SID and class are read; if the source path does not exist, the
            // contact itself is used.
            if (directoryEntry.SchemaClassName.Equals("contact", StringComparison.OrdinalIgnoreCase) && directoryEntry.Properties.Contains("msDS-SourceObjectDN"))
            {
                string destinguishedName = directoryEntry.Properties["msDS-SourceObjectDN"].Value.ToString();
                // Slashes are escaped because ADSI paths use '/' as a separator, e.g. CN=A/B,DC=x
                // becomes CN=A\/B,DC=x after the LDAP prefix.
                destinguishedName = IdentityAccessor._LDAPToken + destinguishedName.Replace("/", "\\/");
                if (DirectoryEntry.Exists(destinguishedName))
                    directoryEntry.Path = destinguishedName;
            }

            // A foreign security principal only stands in for an account from another domain, so
            // the entry is rebound to that account in its home domain, found through the domain of
            // its SID.
            if (directoryEntry.SchemaClassName.Equals("foreignSecurityPrincipal", StringComparison.OrdinalIgnoreCase) && directoryEntry.Properties.Contains("objectSid"))
            {
                byte[] sPSid = directoryEntry.Properties["objectSid"].Value as byte[];
                if (sPSid != null)
                {
                    string path = DomainProperties.GetDomainProperties(GetDomainSid(sPSid)).ADSIPathFromSID(sPSid);
                    if (DirectoryEntry.Exists(path))
                        directoryEntry.Path = path;
                }
            }

            if (directoryEntry.Properties.Contains("objectClass"))
            {
                PropertyValueCollection objectClasses = directoryEntry.Properties["objectClass"];

                // Scans the class values from last to first and stops at the first user or group.
                // For top, person, organizationalPerson, user, computer it skips computer and
                // stops at user, giving WindowsUser. If neither class appears, Type keeps its
                // default.
                for (int i = objectClasses.Count - 1; i >= 0; i--)
                {
                    string objectClass = objectClasses[i] as string;

                    if (!string.IsNullOrEmpty(objectClass))
                    {
                        if (objectClass.Equals("user", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsUser;
                            break;
                        }
                        if (objectClass.Equals("group", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsGroup;
                            break;
                        }
                    }
                }
            }

            if (directoryEntry.Properties.Contains("objectSid"))
            {
                string sid;
                string domain;
                QuerySidAndDomain(directoryEntry.Properties["objectSid"].Value, out sid, out domain);
                identity.Sid = sid;
                identity.Domain = domain;
            }

            if (directoryEntry.Properties.Contains("displayName"))
                identity.DisplayName = NormalizeString(directoryEntry.Properties["displayName"].Value);

            if (directoryEntry.Properties.Contains("description"))
                identity.Description = NormalizeString(directoryEntry.Properties["description"].Value);

            if (directoryEntry.Properties.Contains("sAMAccountName"))
                identity.AccountName = NormalizeString(directoryEntry.Properties["sAMAccountName"].Value);

            if (directoryEntry.Properties.Contains("distinguishedName"))
                identity.DistinguishedName = NormalizeString(directoryEntry.Properties["distinguishedName"].Value);

            // An identity lacking a SID, distinguished name or domain is marked invalid; member
            // searches skip such entries.
            if (String.IsNullOrEmpty(identity.Sid) || String.IsNullOrEmpty(identity.DistinguishedName) || String.IsNullOrEmpty(identity.Domain))
                identity.Type = IdentityType.InvalidIdentity;

            // Display name falls back to the account name, or to the SID when the account name is
            // empty.
            if (string.IsNullOrEmpty(identity.DisplayName))
                identity.DisplayName = identity.AccountName.Length == 0 ? identity.Sid : identity.AccountName;

            return identity;
        }

        /// <summary>
        /// Same mapping as GetIdentityFromDirectoryEntry, but for search results. It reads only the
        /// first value of each attribute and does no contact or foreign-principal rebinding.
        /// </summary>
        private Identity GetIdentityFromSearchResult(SearchResult searchResult)
        {
            Identity identity = new Identity();

            if (searchResult.Properties.Contains("objectClass"))
            {
                ResultPropertyValueCollection objectClasses = searchResult.Properties["objectClass"];

                for (int i = objectClasses.Count - 1; i >= 0; i--)
                {
                    string objectClass = objectClasses[i] as string;

                    if (!string.IsNullOrEmpty(objectClass))
                    {
                        if (objectClass.Equals("user", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsUser;
                            break;
                        }
                        if (objectClass.Equals("group", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsGroup;
                            break;
                        }
                    }
                }
            }

            if (searchResult.Properties.Contains("objectSid"))
            {
                string sid;
                string domain;
                // Search results expose each attribute as a collection, so the binary SID is its
                // first element.
                QuerySidAndDomain(searchResult.Properties["objectSid"][0], out sid, out domain);
                identity.Sid = sid;
                identity.Domain = domain;
            }

            if (searchResult.Properties.Contains("displayName"))
                identity.DisplayName = NormalizeString(searchResult.Properties["displayName"][0]);

            if (searchResult.Properties.Contains("description"))
                identity.Description = NormalizeString(searchResult.Properties["description"][0]);

            if (searchResult.Properties.Contains("sAMAccountName"))
                identity.AccountName = NormalizeString(searchResult.Properties["sAMAccountName"][0]);

            if (searchResult.Properties.Contains("distinguishedName"))
                identity.DistinguishedName = NormalizeString(searchResult.Properties["distinguishedName"][0]);

            if (String.IsNullOrEmpty(identity.Sid) || String.IsNullOrEmpty(identity.DistinguishedName) || String.IsNullOrEmpty(identity.Domain))
                identity.Type = IdentityType.InvalidIdentity;

            if (string.IsNullOrEmpty(identity.DisplayName))
                identity.DisplayName = identity.AccountName.Length == 0 ? identity.Sid : identity.AccountName;

            return identity;
        }

        private void QueryGroupMembersAD(IdentityToProcess identityToProcess)
        {
            try
            {
                DirectoryEntry searchRoot = GetDirectorySearchRoot();
                // Finds objects whose memberOf holds this group's DN. The search runs from the
                // global catalog root, so members from other domains in the forest are included.
                // The DN is escaped so characters like parentheses cannot break the filter.
                string filter = string.Format(CultureInfo.InvariantCulture, "(memberOf={0})", EscapeLdapFilterValue(_identity.DistinguishedName));

                using (DirectorySearcher search = new DirectorySearcher(searchRoot, filter, _identityAttributes, SearchScope.Subtree))
                {
                    // A nonzero page size makes the searcher page through results, so groups with
                    // more members than one server response allows are still fully read.
                    search.PageSize = 100;
                    using (SearchResultCollection results = search.FindAll())
                    {
                        foreach (SearchResult result in results)
                        {
                            Log.Debug("ActiveDirectoryAccessor", string.Format(CultureInfo.InvariantCulture, "QueryGroupMembersAD found member: {0}", result.Path));
                            Identity member;

                            member = GetIdentityFromSearchResult(result);
                            // Results that map to InvalidIdentity are not passed to the callback.
                            if (member != null && member.Type != IdentityType.InvalidIdentity)
                            {
                                identityToProcess(member);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in QueryGroupMembersAD for {0}. Error: {1}", _identity.DistinguishedName, ex.Message), ex);
            }
        }

        private void QueryGroupMemberPrimary(IdentityToProcess identityToProcess)
        {
            try
            {
                // Primary-group membership is stored on the member as PrimaryGroupID, not in the
                // group's member list, so the memberOf search misses it. This query matches that
                // attribute against the relative ID at the end of the group's SID, and an ID of 0
                // skips it.
                uint rid = GetSidRID(_sid);

                if (rid != 0)
                {
                    // use the domain for the primary group
                    DirectoryEntry searchRoot = _domainProperties.DomainDirectoryEntry;
                    // Unlike the memberOf search, this filter runs against the group's own domain
                    // and not the global catalog.
                    string filter = string.Format(CultureInfo.InvariantCulture, "(PrimaryGroupID={0})", rid);

                    using (DirectorySearcher search = new DirectorySearcher(searchRoot, filter, _identityAttributes, SearchScope.Subtree))
                    {
                        search.PageSize = 100;
                        using (SearchResultCollection results = search.FindAll())
                        {
                            foreach (SearchResult result in results)
                            {
                                Log.Debug("ActiveDirectoryAccessor", string.Format(CultureInfo.InvariantCulture, "QueryGroupMembersPrimary found member: {0} ", result.Path));
                                Identity member = GetIdentityFromSearchResult(result);
                                if (member != null && member.Type != IdentityType.InvalidIdentity)
                                {
                                    identityToProcess(member);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in QueryGroupMembersPrimary for {0}. Error: {1}", _identity.DistinguishedName, ex.Message), ex);
            }
        }

        /// <summary>
        /// Lazily resolves the global catalog root with double-checked locking. The result,
        /// including null after a COM failure, is cached for every instance for the rest of the
        /// process's life, and setup is not attempted again.
        /// </summary>
        private DirectoryEntry GetDirectorySearchRoot()
        {
            if (!_searchRootInit)
            {
                lock (_searchRootLock)
                {
                    if (!_searchRootInit)
                    {
                        try
                        {
                            // Binding to GC: enumerates the global catalogs; the first child is
                            // used as the forest-wide search root.
                            DirectoryEntry globalCatalog = new DirectoryEntry("GC:");
                            IEnumerator enumerator = globalCatalog.Children.GetEnumerator();
                            enumerator.MoveNext();
                            _searchRoot = (DirectoryEntry)enumerator.Current;
                        }
                        catch (DirectoryServicesCOMException ex)
                        {
                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error getting Active Directory search root: {0}", ex.Message), ex);
                            _searchRoot = null;
                        }
                    }
                }
                _searchRootInit = true;
            }
            return _searchRoot;
        }

        /// <summary>
        /// Converts a binary SID to its string form and names its domain through the domain cache.
        /// That may contact a domain controller the first time a domain is seen.
        /// </summary>
        private static void QuerySidAndDomain(object objectSid, out string sid, out string domain)
        {
            sid = GetSidFromBinarySid(objectSid);
            DomainProperties domainProperties = DomainProperties.GetDomainProperties(GetDomainSid(objectSid as byte[]));
            domain = domainProperties.DomainName;
        }

        private void AddIdentityToDictionary(Identity member)
        {
            // Indexing by distinguished name makes a repeat member overwrite its earlier entry
            // instead of throwing.
            _memberSids[member.DistinguishedName] = member.Sid;
        }

        /// <summary>
        /// Replaces backslash, asterisk, parentheses and NUL with a backslash and two hex digits,
        /// checking one character at a time so nothing is escaped twice. For example, CN=Sales
        /// (EU),DC=x becomes CN=Sales \28EU\29,DC=x, and an existing backslash becomes \5c. Null or
        /// empty input comes back unchanged.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }
    }
}
