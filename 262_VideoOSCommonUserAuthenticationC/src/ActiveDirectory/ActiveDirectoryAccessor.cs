using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Security.Authentication;
using System.Text;
using VideoOS.Common.UserAuthenticationCache.Interop;
using VideoOS.Management.Common;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.UserAuthenticationCache.ActiveDirectory
{
    // Purpose: Queries User/Group member information 

    internal class ActiveDirectoryAccessor : IdentityAccessor
    {
        //-----------------------------------------------------------
        //--------------Static------------------
        static readonly object _searchRootLock = new object();
        /// <summary>
        /// Shared by all instances; once set it is never reset, so a failed lookup leaves the
        /// search root null for the life of the process.
        /// </summary>
        static bool _searchRootInit;
        static DirectoryEntry _searchRoot;

        //-----------------------------------------------------------
        //--------------Instance Variables------------------

        //---------Common---------------
        readonly string[] _identityAttributes =
        {
            "objectClass", "objectSid",
            "displayName", "description",
            "sAMAccountName", "distinguishedName"
        };
        private readonly ILog _logger;

        //---------Group---------------

        //
        // Purpose: Save all members of a group so we can just return a member list as opposed to recursively
        //  querying for group members. This is used in case where we query each member and we want to collapse
        //  a nested group into its members
        //
        Dictionary<string, string> _memberSids;
        /// <summary>
        /// Shared instance state used by GetGroupMembers, so one accessor must not run two queries
        /// at the same time.
        /// </summary>
        DirectoryEntry _identityEntry;
        Management.Common.Identity _identity;
        //---------Generic---------------
        DomainProperties _domainProperties;

        //-----------------------------------------------------------

        public delegate void IdentityToProcess(Management.Common.Identity identity);

        /// <summary>
        /// Receives each member found during group expansion, in the order the directory returns
        /// them.
        /// </summary>
        public delegate bool IdentityFound(string distinguishedName);

        //-----------------------------------------------------------
        //--------------Static Functions------------------
        public ActiveDirectoryAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType, ILog logger)
            : base(sid, domain, userName, accountType)
        {
            _logger = logger;
        }

        public override Management.Common.Identity QueryIdentity(bool includeMembers)
        {
            // With the default callback, members are gathered into _memberSids, keyed by
            // distinguished name, with the SID as the value.
            return QueryIdentity(includeMembers, AddIdentityToDictionary);
        }

        /// <summary>
        /// Makes up to three attempts. Each attempt fetches domain properties again, so after a
        /// failure the cache is cleared and a new domain controller can be chosen.
        /// </summary>
        public Management.Common.Identity QueryIdentity(bool includeMembers, IdentityToProcess identityToProcess)
        {
            Exception exception = null;
            //
            // Note: On occasion, LDAP exceptions have been observed. We can reasonably bet they are due to a domain controller
            //       momentarily losing connectivity (we've observed first hand ourselves). The practice with these connectivity/
            //       communication issues is to retry the opreation. Retry the operation 3 times
            //       NOTE: When retrying each time, the DomainProperties instance gets blown away and recreated in case the
            //       domain controller failed and another, randomly selected, domain controller will be returned. This allows
            //       for a new connection to be made that has a chance to succeed
            //
            for (var retry = 0; retry < 3; retry++)
            {
                // This call can itself throw outside the try block, which ends the retries at
                // once.
                _domainProperties = DomainProperties.GetDomainProperties(_domain);

                try
                {
                    //
                    // Query the identity
                    //
                    var adsiPath = _domainProperties.ADSIPathFromSID(_sid);
                    // A SID that is missing from the directory returns null immediately instead of
                    // retrying.
                    if (!DirectoryEntry.Exists(adsiPath))
                        return null;
                    // The property returns a new entry each time, so disposing it here leaves the
                    // cached domain entry open.
                    using (_identityEntry = _domainProperties.DirectoryEntry)
                    {
                        _identityEntry.Path = adsiPath;

                        _identity = GetIdentityFromDirectoryEntry(_identityEntry);
                        //
                        // NOTE: This is leveraged by the expansion that is occurring on the Management Server
                        //
                        if (includeMembers && _identity != null && _identity.Type == IdentityType.WindowsGroup)
                        {
                            // The dictionary is rebuilt for every group, so members from an
                            // earlier query never leak into this one.
                            _memberSids = new Dictionary<string, string>();

                            GetGroupMembers(identityToProcess);

                            // Members keeps only the SIDs; the same distinguished name found by
                            // both searches is counted once.
                            _identity.Members = new string[_memberSids.Count];
                            _memberSids.Values.CopyTo(_identity.Members, 0);
                        }

                        return _identity;
                    }
                }
                catch (AuthenticationException)
                {
                    // On an authentication failure every domain is flushed, not just this one,
                    // because the credentials may be bad on all of them.
                    exception = new Exception("Authentication error retrieving identity from active directory");
                    DomainProperties.ClearDomainProperties();
                }
                catch (Exception ex)
                {
                    _logger.LogError(this.GetPrefixedLogFormat("Error retrieving Identity from Active Directory: {0}", "QueryIdentity"), ex.Message);
                    exception = ex;
                    // Any other failure flushes only this domain, so the next attempt binds to a
                    // freshly chosen controller.
                    DomainProperties.ClearDomainProperties(_domain);

                }
            }
            // This is reached only after three failed attempts and rethrows the last error, which
            // loses its original stack trace.
            throw exception;
        }

        //Populates member in the context; search errors are logged and passed on to the caller
        public void GetGroupMembers(IdentityToProcess identityToProcess)
        {
            // Members found through memberOf are processed first, then members whose primary group
            // is this one. Primary-group membership does not appear in memberOf, so both searches
            // are needed.
            QueryGroupMembersAD(identityToProcess);
            QueryGroupMemberPrimary(identityToProcess);
        }

        /// <summary>
        /// Builds an Identity from a bound entry and may move the entry's Path to a source or
        /// foreign object first, so the caller's entry is changed.
        /// </summary>
        Management.Common.Identity GetIdentityFromDirectoryEntry(DirectoryEntry directoryEntry)
        {
            var identity = new Management.Common.Identity();

            //
            // If the identity is inactive, the DirectoryEntry will be a Contact referencing the source account. Update
            // this identity to be the source identity.
            //
            if (directoryEntry.SchemaClassName.Equals("contact", StringComparison.OrdinalIgnoreCase) &&
                directoryEntry.Properties.Contains("msDS-SourceObjectDN"))
            {
                var sourceADsPath = directoryEntry.Properties["msDS-SourceObjectDN"].Value.ToString();

                // Forward slashes are escaped because in an ADsPath they would otherwise be read
                // as path separators.
                sourceADsPath = LDAPToken + sourceADsPath.Replace("/", "\\/");
                if (DirectoryEntry.Exists(sourceADsPath))
                {
                    directoryEntry.Path = sourceADsPath;
                }
            }

            //
            // If the identity is a member of a foreign domain, there will be a ForeignSecurityPrincipal object
            // in the current domain's Active Directory that references the actual user. In this case, set the
            // directkory entry to be based on the objectSID property in the current entry and set the broker
            // instance domain accordingly
            //
            if (directoryEntry.SchemaClassName.Equals("foreignSecurityPrincipal", StringComparison.OrdinalIgnoreCase) &&
                directoryEntry.Properties.Contains("objectSid"))
            {
                var sid = directoryEntry.Properties["objectSid"].Value as byte[];
                if (sid != null)
                {
                    // A foreign security principal's own SID identifies its home domain, so that
                    // domain's properties are looked up, and created if needed, to bind to the
                    // real object.
                    var foreignProperties = DomainProperties.GetDomainProperties(GetDomainSid(sid));
                    var adsiPath = foreignProperties.ADSIPathFromSID(sid);
                    if (DirectoryEntry.Exists(adsiPath))
                    {
                        directoryEntry.Path = adsiPath;
                    }
                }
            }

            if (directoryEntry.Properties.Contains("objectClass"))
            {
                var objectClasses = directoryEntry.Properties["objectClass"];
                // The scan runs from the end because the most specific class is stored last; for
                // example top, person, organizationalPerson, user resolves to User at the first
                // step.
                for (var classNum = objectClasses.Count - 1; classNum >= 0; classNum--)
                {
                    var objectClass = objectClasses[classNum] as String;
                    if (string.IsNullOrEmpty(objectClass))
                        continue;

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

            if (directoryEntry.Properties.Contains("objectSid"))
            {
                string sid;
                string domain;
                QuerySidAndDomain(directoryEntry.Properties["objectSid"].Value, out sid, out domain);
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

            // If the SID, distinguished name or domain is missing, the identity is marked Deleted,
            // and member expansion skips it.
            if (string.IsNullOrEmpty(identity.Sid) || string.IsNullOrEmpty(identity.DistinguishedName) ||
                string.IsNullOrEmpty(identity.Domain))
            {
                identity.Deleted = true;
            }

            if (string.IsNullOrEmpty(identity.DisplayName))
            {
                // If there is no display name, the account name is used, and the SID when that is
                // empty too. AccountName must not be null at this point.
                identity.DisplayName = identity.AccountName.Length == 0 ? identity.Sid : identity.AccountName;
            }

            return identity;
        }

        /// <summary>
        /// Uses the same mapping rules as GetIdentityFromDirectoryEntry, but reads the first value
        /// of each search result property and does not follow contacts or foreign principals.
        /// </summary>
        Management.Common.Identity GetIdentityFromSearchResult(SearchResult searchResult)
        {
            var identity = new Management.Common.Identity();

            if (searchResult.Properties.Contains("objectClass"))
            {
                var objectClasses = searchResult.Properties["objectClass"];
                for (var classNum = objectClasses.Count - 1; classNum >= 0; classNum--)
                {
                    var objectClass = objectClasses[classNum] as String;
                    if (string.IsNullOrEmpty(objectClass))
                        continue;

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

            if (searchResult.Properties.Contains("objectSid"))
            {
                string sid;
                string domain;
                QuerySidAndDomain(searchResult.Properties["objectSid"][0], out sid, out domain);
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

            if (string.IsNullOrEmpty(identity.Sid) || string.IsNullOrEmpty(identity.DistinguishedName) ||
                string.IsNullOrEmpty(identity.Domain))
            {
                identity.Deleted = true;
            }

            if (string.IsNullOrEmpty(identity.DisplayName))
            {
                identity.DisplayName = identity.AccountName.Length == 0 ? identity.Sid : identity.AccountName;
            }

            return identity;
        }

        void QueryGroupMembersAD(IdentityToProcess identityToProcess)
        {
            //
            // Query for the members of the group that directly have this group as member-of. Nested groups will be expanded as well
            //
            try
            {
                // Searches the global catalog so that members from other domains in the forest are
                // found too; this may be null if the catalog lookup failed.
                var domainEntry = GetDirectorySearchRoot();

                //
                // Special characters in the distinguished name must be escaped, otherwise the query fails
                //
                var filter = string.Format(CultureInfo.InvariantCulture, "(memberOf={0})",
                    EscapeFilterValue(_identity.DistinguishedName));
                // With PageSize set, results are paged 100 at a time, so groups larger than the
                // server's size limit are still returned in full.
                using (
                    var searcher = new DirectorySearcher(domainEntry, filter, _identityAttributes, SearchScope.Subtree) {PageSize = 100 }
                    )
                {
                    // Enumerate all members
                    using (var members = searcher.FindAll())
                    {
                        // Enumerate through entries
                        foreach (SearchResult member in members)
                        {
                            _logger.LogDebug(this.GetPrefixedLogFormat("QueryGroupMembersAD found member: {0}", "QueryGroupMembersAD"), member.Path);

                            var identity = GetIdentityFromSearchResult(member);

                            // Null or deleted identities are not passed on, so they never reach
                            // the member list.
                            if ((identity != null) && (!identity.Deleted))
                                identityToProcess(identity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and rethrown, so the caller can retry rather than keep a
                // partial member list.
                _logger.LogError(this.GetPrefixedLogFormat("Error in QueryGroupMembersAD for {0}. Error: {1}", "QueryGroupMembersAD"), _identity.DistinguishedName, ex.Message);
                throw;
            }
        }

        void QueryGroupMemberPrimary(IdentityToProcess identityToProcess)
        {
            try
            {
                // This takes the RID of the accessor's own SID; a RID of 0 skips the search.
                var rid = GetSidRID(_sid);
                if (rid != 0)
                {
                    var domainEntry = _domainProperties.DomainDirectoryEntry;
                    // Primary-group membership is stored as the group's RID in each member's
                    // primaryGroupID; for example a RID of 513 finds every account whose primary
                    // group has that RID.
                    var filter = string.Format(CultureInfo.InvariantCulture, "(PrimaryGroupID={0})", rid);
                    using (var searcher = new DirectorySearcher(domainEntry, filter, _identityAttributes, SearchScope.Subtree){PageSize = 100})
                    {
                        // Enumerate all members
                        using (var members = searcher.FindAll())
                        {
                            // Enumerate through entries
                            foreach (SearchResult member in members)
                            {
                                _logger.LogDebug(this.GetPrefixedLogFormat("Found member: {0} ", "QueryGroupMemberPrimary"), member.Path);

                                var identity = GetIdentityFromSearchResult(member);

                                if ((identity != null) && (!identity.Deleted))
                                    identityToProcess(identity);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(this.GetPrefixedLogFormat("Error querying {0}. Error: {1}", "QueryGroupMemberPrimary"), _identity.DistinguishedName, ex.Message);
                throw;
            }
        }

        /// <summary>
        ///  Retrieves the ADSI path of the child domain controller
        /// </summary>
        /// <returns></returns>
        DirectoryEntry GetDirectorySearchRoot()
        {
            // Double-checked initialization: the flag is read without the lock, then checked again
            // inside it.
            if (!_searchRootInit)
            {
                lock (_searchRootLock)
                {
                    if (!_searchRootInit)
                    {
                        try
                        {
                            // Enumerate the child domain controllers
                            var gc = new DirectoryEntry("GC:");
                            var enumerator = gc.Children.GetEnumerator();

                            // movenext required
                            enumerator.MoveNext();

                            // Takes only the first child of the global catalog; if there are no
                            // children, Current throws an exception that this catch does not
                            // handle.
                            _searchRoot = (DirectoryEntry)enumerator.Current;
                        }
                        catch (DirectoryServicesCOMException e)
                        {
                            _logger.LogError(this.GetPrefixedLogFormat("Error getting Active Directory search root: {0}", "GetDirectorySearchRoot"), e.Message);
                            _searchRoot = null;
                        }
                    }
                }
                // The flag is set outside the lock and even after a failed lookup, so the first
                // outcome, null included, is kept for good.
                _searchRootInit = true;
            }
            return _searchRoot;
        }

        static void QuerySidAndDomain(object objectSid, out string sid, out string domain)
        {
            sid = GetSidFromBinarySid(objectSid);
            // Finds or creates the domain properties for the domain named by the SID's domain
            // part.
            var properties = DomainProperties.GetDomainProperties(GetDomainSid(objectSid as byte[]));
            domain = properties.DomainName;
        }

        // Escapes a value for use inside an LDAP search filter
        static string EscapeFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var escaped = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                switch (c)
                {
                    // The backslash is escaped as an ordinary character here, so a distinguished
                    // name that contains one is matched exactly as written.
                    case '\\': escaped.Append(@"\5c"); break;
                    case '*': escaped.Append(@"\2a"); break;
                    case '(': escaped.Append(@"\28"); break;
                    case ')': escaped.Append(@"\29"); break;
                    case '\0': escaped.Append(@"\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

       // Adds the member to our member directory
        void AddIdentityToDictionary(Management.Common.Identity member)
        {
            // Later entries with the same distinguished name overwrite earlier ones, so each
            // member appears once.
            _memberSids[member.DistinguishedName] = member.Sid;
        }
    }
}
