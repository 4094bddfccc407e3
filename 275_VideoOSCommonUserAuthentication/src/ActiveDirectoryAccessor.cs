using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Security.Authentication;
using System.Security.Principal;
using System.Text;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Retrieves identities from Active Directory.
    /// </summary>
    internal class ActiveDirectoryAccessor : IdentityAccessor
    {
        private readonly ILog _logger;
        /// <summary>
        /// Guards the one-time lookup of the global catalog search root, which is shared by every
        /// accessor in the process.
        /// </summary>
        private static readonly object _searchRootLock = new object();
        /// <summary>
        /// Set to true even when the lookup failed, so a failed lookup is not retried and the root
        /// stays null for the life of the process.
        /// </summary>
        private static bool _searchRootInit = false;
        private static DirectoryEntry _searchRoot = null;
        /// <summary>
        /// Delegate implemented by either AD or non AD. They maintain their lists of distinguished name to SIDs in
        /// different objects.
        /// </summary>
        public delegate bool IdentityFound(string distinguishedName);

        /// <summary>
        /// Delegate used by QueryIdentity to handle a found identity.
        /// </summary>
        /// <param name="identity"></param>
        public delegate void IdentityToProcess(Identity identity);

        /// <summary>
        /// Attributes loaded for each search result. GetIdentityFromSearchResult reads only these,
        /// so any attribute it needs must be listed here.
        /// </summary>
        private readonly string[] _identityAttributes =
        {
            "objectClass", "objectSid", "displayName", "description",
            "sAMAccountName", "distinguishedName"
        };
        /// <summary>
        /// Maps a member's distinguished name to its SID. A member found by both the memberOf
        /// search and the primary group search is stored once.
        /// </summary>
        private Dictionary<string, string> _memberSids;
        /// <summary>
        /// These fields hold per-call state, so one instance must not run two queries at the same
        /// time.
        /// </summary>
        private DirectoryEntry _identityEntry;
        private Identity _identity;
        private DomainProperties _domainProperties;

        /// <summary>
        /// Retrieves identities from Active Directory.
        /// </summary>
        /// <param name="sid">Sid of the account to retrieve identity from.</param>
        /// <param name="domain">Domain of the account to retrieve identity from.</param>
        /// <param name="userName">Account name of the identity.</param>
        /// <param name="accountType">Account type retrieved for the account.</param>
        /// <param name="logger">Client's logger</param>
        public ActiveDirectoryAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType, ILog logger)
            : base(sid, domain, userName, accountType)
        {
            _logger = logger;
        }

        /// <summary>
        /// Queries Active Directory for the identity.
        /// </summary>
        /// <param name="includeMembers">If true will retrieve members for identity (distinguished names).</param>
        /// <returns>
        /// Identity or null if no identity found.
        /// </returns>
        public override Identity QueryIdentity(bool includeMembers)
        {
            // By default, found members are collected into _memberSids, which becomes
            // Identity.Members.
            return QueryIdentity(includeMembers, AddIdentityToDictionary);
        }
        
        /// <summary>
        /// Queries Active Directory for the identity.
        /// </summary>
        /// <param name="includeMembers">If true will retrieve members for group identities (distinguished names).</param>
        /// <param name="identityToProcess">For each member identity this delegate is called.</param>
        /// <returns>
        /// Identity or null if no identity found.
        /// </returns>
        public Identity QueryIdentity(bool includeMembers, IdentityToProcess identityToProcess)
        {
            Exception exception = null;
            var tries = 0;

            // Up to three attempts. After each failure the domain cache is cleared, so the next
            // attempt rebuilds the domain controller connection.
            while (tries < 3)
            {
                // Get domain properties
                _domainProperties =
                    DomainProperties.GetDomainProperties(Domain);

                try
                {
                    // Binds by SID on the cached domain controller instead of searching, so the
                    // lookup does not depend on where the object sits in the tree.
                    var identityEntryPath = _domainProperties.ADSIPathFromSID(Sid);
                    if (!DirectoryEntry.Exists(identityEntryPath))
                    {
                        // A missing object is a normal result, returns null and is not retried.
                        return null;
                    }
                    
                    // DirectoryEntry returns a new entry for each call, so disposing it here
                    // leaves the cached DomainProperties entry untouched.
                    using (_identityEntry = _domainProperties.DirectoryEntry)
                    {
                        // The path is set before any property is read, so the bind uses the SID
                        // path and not the bare controller path.
                        _identityEntry.Path = identityEntryPath;

                        // Get basic information about the identity
                        _identity =
                            GetIdentityFromDirectoryEntry(_identityEntry);
                        if (includeMembers && _identity != null &&
                            _identity.Type == IdentityType.Group)
                        {
                            // Created fresh for each query, so members from an earlier call never
                            // leak into this group.
                            _memberSids = new Dictionary<string, string>();
                            GetGroupMembers(identityToProcess);
                            // Members hold SIDs, taken from the dictionary values, and come in no
                            // set order.
                            _identity.Members = new string[_memberSids.Count];
                            _memberSids.Values.CopyTo(_identity.Members, 0);
                        }
                    }
                    return _identity;
                }
                catch (AuthenticationException)
                {
                    // The original authentication exception is replaced. Only this message reaches
                    // the caller after the last attempt.
                    exception = new Exception(
                        "Authentication error retrieving identity from active directory");
                    // Something wrong with credential cache for domain-controller
                    DomainProperties.ClearDomainProperties();
                }
                catch (Exception e)
                {
                    _logger.LogError(ObjectExtensions.GetPrefixedLogFormat(this,
                        "Error retrieving Identity from Active Directory: {0}"),
                        e.Message);
                    exception = e;
                    // Clear domain properties for the domain in case something
                    // is wrong with the name.
                    DomainProperties.ClearDomainProperties(Domain);
                }
                tries++;
            }
            // Rethrown from the last failed attempt, which resets the stack trace to this line.
            throw exception;
        }

        /// <summary>
        /// To process a user or group will use this method to get the other identities that are
        /// part of the group. This method will call <see cref="QueryGroupMembersAD(IdentityToProcess)"/> and
        /// <see cref="QueryGroupMemberPrimary(IdentityToProcess)"/> to utilize different active directory
        /// queries. This method is thread safe for different AD accessor objects but not for the same object.
        /// </summary>
        /// <param name="identityToProcess">For each member identity this delegate is called.</param>
        public void GetGroupMembers(IdentityToProcess identityToProcess)
        {
            // First get group members with LDAP memberOf attribute
            QueryGroupMembersAD(identityToProcess);
            // Secondly get group members with primary group SID.
            QueryGroupMemberPrimary(identityToProcess);
        }

        /// <summary>
        /// Gets Identity from the passed DirectoryEntry.
        /// </summary>
        /// <param name="directoryEntry">Active Directory DirectoryEntry</param>
        /// <returns>Identity</returns>
        private Identity GetIdentityFromDirectoryEntry(DirectoryEntry directoryEntry)
        {
            var identity = new Identity();
            if (directoryEntry.SchemaClassName.Equals("contact", StringComparison.OrdinalIgnoreCase) &&
                directoryEntry.Properties.Contains("msDS-SourceObjectDN"))
            {
                // The SID query resulted in a contact named "SYSTEM". This is because
                // Active Directory uses a "reference" to the "real" object which also
                // has the SID we want. So it gave shortcuts.
                var normalDN = directoryEntry.Properties["msDS-SourceObjectDN"].Value.ToString();
                // A forward slash is a separator in an ADSI path, so slashes in the distinguished
                // name are escaped before it is appended.
                normalDN = LdapToken + normalDN.Replace("/", "\\/");
                // If the source object cannot be reached, the contact itself is kept and read.
                if (DirectoryEntry.Exists(normalDN))
                {
                    directoryEntry.Path = normalDN;
                }
            }
            // Checked after the contact step, so a contact that resolved to a foreign security
            // principal is handled too.
            if (directoryEntry.SchemaClassName.Equals("foreignSecurityPrincipal", StringComparison.OrdinalIgnoreCase) && 
                     directoryEntry.Properties.Contains("objectSid"))
            {
                // Well know identities (for instance NETWORK SERVICE)  are referenced in foreign domains (from the
                // perspective of active directory) . This foreign domain is empty (1-1-5) no domain sid. So we actually need to
                // ignore this domain sample it (S-1-5-2) and not the whole domain. In that way we can grab the sid and the name
                // without querying other domains. 
                var foreignSid = directoryEntry.Properties["objectSid"].Value as byte[];
                if (foreignSid != null)
                {
                    // Takes the domain part of the SID so the matching cached domain can build the
                    // path.
                    var domain = GetDomainSid(foreignSid);
                    var wellKnownSid = DomainProperties.GetDomainProperties(domain).ADSIPathFromSID(foreignSid);
                    if (DirectoryEntry.Exists(wellKnownSid))
                    {
                        directoryEntry.Path = wellKnownSid;
                    }
                }
            }

            // Get objectClass attribute.
            if (directoryEntry.Properties.Contains("objectClass"))
            {
                PropertyValueCollection objectClass = directoryEntry.Properties["objectClass"];

                // Active Directory objects sometimes has inhereted classes, we need to start searching
                // from the end of the collection.
                for (var i = objectClass.Count - 1; i >= 0; i--)
                {
                    var objectClassValue = objectClass[i] as string;

                    if (!string.IsNullOrEmpty(objectClassValue))
                    {
                        if (objectClassValue.Equals("user", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.User;
                            break;
                        }

                        if (objectClassValue.Equals("group", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.Group;
                            break;
                        }
                    }
                }
            }

            // objectSid
            if (directoryEntry.Properties.Contains("objectSid"))
            {
                // Looking up the domain can build and cache a new DomainProperties, so this call
                // may throw if no domain controller is found.
                QuerySidAndDomain(directoryEntry.Properties["objectSid"].Value, out var sid,
                    out var domain);
                identity.Sid = sid;
                identity.Domain = domain;
            }

            // displayName
            if (directoryEntry.Properties.Contains("displayName"))
            {
                identity.DisplayName =
                    NormalizeString(directoryEntry.Properties["displayName"].Value);
            }

            // description
            if (directoryEntry.Properties.Contains("description"))
            {
                identity.Description =
                    NormalizeString(directoryEntry.Properties["description"].Value);
            }

            // sAMAccountName
            if (directoryEntry.Properties.Contains("sAMAccountName"))
            {
                identity.AccountName =
                    NormalizeString(directoryEntry.Properties["sAMAccountName"].Value);
            }

            // distinguishedName
            if (directoryEntry.Properties.Contains("distinguishedName"))
            {
                identity.DistinguishedName = NormalizeString(
                    directoryEntry.Properties["distinguishedName"].Value);
            }

            // Check that essential information is there, or the identity has no meaning for us.
            if (string.IsNullOrEmpty(identity.Sid) ||
                string.IsNullOrEmpty(identity.DistinguishedName) ||
                string.IsNullOrEmpty(identity.Domain))
            {
                identity.Type = IdentityType.Invalid;
            }

            // Give name to members of a role. At least the Administrator role has members without names.
            if (string.IsNullOrEmpty(identity.DisplayName))
            {
                // An entry with no sAMAccountName and no display name falls back to the SID.
                identity.DisplayName = string.IsNullOrEmpty(identity.AccountName) ? identity.Sid : identity.AccountName;
            }
            return identity;
        }

        /// <summary>
        /// Gets Identity from the passed SearchResult.
        /// </summary>
        /// <param name="searchResult">Active Directory SearchResult</param>
        /// <returns>Identity</returns>
        private Identity GetIdentityFromSearchResult(SearchResult searchResult)
        {
            var identity = new Identity();

            // Get objectClass attribute.
            if (searchResult.Properties.Contains("objectClass"))
            {
                ResultPropertyValueCollection objectClass = searchResult.Properties["objectClass"];

                // Active Directory objects sometimes has inhereted classes, we need to start searching
                // from the end of the collection.
                for (var i = objectClass.Count - 1; i >= 0; i--)
                {
                    var objectClassValue = objectClass[i] as string;

                    if (!string.IsNullOrEmpty(objectClassValue))
                    {
                        if (objectClassValue.Equals("user", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.User;
                            break;
                        }

                        if (objectClassValue.Equals("group", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.Group;
                            break;
                        }
                    }
                }
            }

            // objectSid
            if (searchResult.Properties.Contains("objectSid"))
            {
                // Search results hold every attribute as a collection, so only the first value is
                // read.
                QuerySidAndDomain(searchResult.Properties["objectSid"][0], out var sid,
                    out var domain);
                identity.Sid = sid;
                identity.Domain = domain;
            }

            // displayName
            if (searchResult.Properties.Contains("displayName"))
            {
                identity.DisplayName =
                    NormalizeString(searchResult.Properties["displayName"][0]);
            }

            // description
            if (searchResult.Properties.Contains("description"))
            {
                identity.Description =
                    NormalizeString(searchResult.Properties["description"][0]);
            }

            // sAMAccountName
            if (searchResult.Properties.Contains("sAMAccountName"))
            {
                identity.AccountName =
                    NormalizeString(searchResult.Properties["sAMAccountName"][0]);
            }

            // distinguishedName
            if (searchResult.Properties.Contains("distinguishedName"))
            {
                identity.DistinguishedName = NormalizeString(
                    searchResult.Properties["distinguishedName"][0]);
            }

            // Check that essential information is there, or the identity has no meaning for us.
            if (string.IsNullOrEmpty(identity.Sid) ||
                string.IsNullOrEmpty(identity.DistinguishedName) ||
                string.IsNullOrEmpty(identity.Domain))
            {
                identity.Type = IdentityType.Invalid;
            }

            // Give name to members of a role. At least the Administrator role has members without names.
            if (string.IsNullOrEmpty(identity.DisplayName))
            {
                // Same fallback as for directory entries. A missing AccountName falls back to the
                // SID.
                identity.DisplayName = string.IsNullOrEmpty(identity.AccountName) ? identity.Sid : identity.AccountName;
            }
            return identity;
        }


        /// <summary>
        /// Query Active Directory for group members and gives these to processIdentity delegate.
        /// Filter: (memberOf = [target])
        /// </summary>
        /// <param name="identityToProcess">Processes the identity</param>
        private void QueryGroupMembersAD(IdentityToProcess identityToProcess)
        {
            try
            {
                // query for identies that are member of the target group.
                var searchRoot = GetDirectorySearchRoot();
                var filter = string.Format(CultureInfo.InvariantCulture,
                    "(memberOf={0})", EscapeLdapFilterValue(_identity.DistinguishedName));
                using var ds = new DirectorySearcher(searchRoot, filter, _identityAttributes,
                    SearchScope.Subtree)
                {
                    PageSize = 100
                };
                using SearchResultCollection src = ds.FindAll();
                foreach (SearchResult sr in src)
                {
                    _logger.LogDebug(ObjectExtensions.GetPrefixedLogFormat(this,
                            "QueryGroupMembersAD found member: {0}"), sr.Path);
                    var identity = GetIdentityFromSearchResult(sr);
                    // Do not add identities without type.
                    if (identity != null && identity.Type != IdentityType.Invalid)
                    {
                        // Add identity
                        identityToProcess(identity);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown, so the caller can retry rather than keep a
                // partial member list.
                _logger.LogError(ObjectExtensions.GetPrefixedLogFormat(this,
                        "Error in QueryGroupMembersAD for {0}. Error: {1}"), _identity.DistinguishedName, e.Message);
                throw;
            }
        }

        /// <summary>
        /// This method is used to query Active Directory for identities that are part of
        /// this group using primary group SID.
        /// Should only be called if the identity is a group.
        /// Filter: (PrimaryGroupID=513)
        /// </summary>
        /// <param name="identityToProcess">Processes the identity</param>
        private void QueryGroupMemberPrimary(IdentityToProcess identityToProcess)
        {
            try
            {
                // Uses the accessor's Sid, which is the group being queried. A RID of 0 means none
                // could be read, and the search is skipped.
                var rid = GetSidRid(Sid);
                if (rid != 0)
                {
                    // Primary group IDs only apply within one domain, so this search is rooted at
                    // the group's own domain and not at the global catalog.
                    var searchRoot = _domainProperties.DomainDirectoryEntry;

                    var filter = string.Format(CultureInfo.InvariantCulture,
                        "(PrimaryGroupID={0})", rid);
                    using var ds = new DirectorySearcher(searchRoot, filter, _identityAttributes,
                        SearchScope.Subtree)
                    {
                        PageSize = 100
                    };
                    using SearchResultCollection src = ds.FindAll();
                    foreach (SearchResult sr in src)
                    {
                        _logger.LogDebug(ObjectExtensions.GetPrefixedLogFormat(this,
                                "Found member: {0} "), sr.Path);
                        var identity = GetIdentityFromSearchResult(sr);
                        // Do not add identities without type.
                        if (identity != null && identity.Type != IdentityType.Invalid)
                        {
                            // Add identity
                            identityToProcess(identity);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged and rethrown like the memberOf search.
                _logger.LogError(ObjectExtensions.GetPrefixedLogFormat(this,
                        "Error querying {0}. Error: {1}"),
                    _identity.DistinguishedName, e.Message);
                throw;
            }
        }

        /// <summary>
        /// Gets the search root directory entry.
        /// </summary>
        /// <returns>Search root</returns>
        private DirectoryEntry GetDirectorySearchRoot()
        {
            if (!_searchRootInit)
            {
                lock (_searchRootLock)
                {
                    if (!_searchRootInit)
                    {
                        // Get the root directory
                        try
                        {
                            // The children of the GC: root are the global catalogs. The first one
                            // found becomes the forest-wide search root.
                            DirectoryEntry root = new DirectoryEntry("GC:");
                            System.Collections.IEnumerator ie = root.Children.GetEnumerator();
                            ie.MoveNext();
                            _searchRoot = (DirectoryEntry)ie.Current;
                        }
                        catch (DirectoryServicesCOMException e)
                        {
                            _logger.LogError(ObjectExtensions.GetPrefixedLogFormat(this,
                                    "Error getting Active Directory search root: {0}"),
                                e.Message);
                            _searchRoot = null;
                        }
                    }
                }
                // Written outside the lock but only after the root has been assigned, so a reader
                // that sees true also sees the root.
                _searchRootInit = true;
            }
            return _searchRoot;
        }

        private static void QuerySidAndDomain(object objectSid, out string sid, out string domain)
        {
            sid = GetSidFromBinarySid(objectSid);
            var domainProperties =
                DomainProperties.GetDomainProperties(GetDomainSid(objectSid as byte[]));
            domain = domainProperties.DomainName;
        }

        private void AddIdentityToDictionary(Identity member)
        {
            // The indexer overwrites, so a duplicate distinguished name keeps the last SID and
            // does not throw.
            _memberSids[member.DistinguishedName] = member.Sid;
        }

        /// <summary>
        /// Escapes the characters that have a special meaning in an LDAP search filter.
        /// </summary>
        /// <param name="value">Value to put in a filter</param>
        /// <returns>Escaped value</returns>
        private static string EscapeLdapFilterValue(string value)
        {
            // Null and empty values are returned as they are.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Per the LDAP filter rule, each special character becomes a backslash followed by two
            // hex digits, for example "a(b)" becomes "a\28b\29".
            var escaped = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                switch (c)
                {
                    case '\\':
                        escaped.Append("\\5c");
                        break;
                    case '*':
                        escaped.Append("\\2a");
                        break;
                    case '(':
                        escaped.Append("\\28");
                        break;
                    case ')':
                        escaped.Append("\\29");
                        break;
                    case '\0':
                        escaped.Append("\\00");
                        break;
                    default:
                        escaped.Append(c);
                        break;
                }
            }
            return escaped.ToString();
        }
    }
}
