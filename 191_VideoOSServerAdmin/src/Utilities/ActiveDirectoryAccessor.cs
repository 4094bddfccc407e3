using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.Security.Authentication;
using System.Security.Principal;

using VideoOS.Management.Common;


namespace VideoOS.Server.Admin.Utilities
{
    internal class ActiveDirectoryAccessor : IdentityAccessor
    {
        // delegate to allow callers to determine if identity has been processed
        public delegate bool IdentityFound(string distinguishedName);

        // delegate to process identity
        public delegate void IdentityToProcess(Identity identity);
        // the properties to read for an identity
        // note: these properties are read off of all AD entry types.  do not include properties that may not apply to all AD entry types (i.e. groups, users, non-users like computers, et al.)
        //          do not EVER set _identityAttributes to null.  it's used in some places to cause all attributes to be read.
        private string[] _identityAttributes = { "objectClass", "objectSid", "displayName", "description", "sAMAccountName", "distinguishedName" };

        private Dictionary<string, string> _memberSids;
        private DirectoryEntry _identityEntry;
        private Identity _identity;
        private DomainProperties _domainProperties;

        // these two objects are used for "peeking" under the covers to see if there's something better than the domain credentials
        // to use for searching
        private static object _searchRootLock = new object();
        private static bool _searchRootInit = false;
        private static DirectoryEntry _searchRoot = null;

        public ActiveDirectoryAccessor(string sid, string domain, string userName, AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        public override Identity QueryIdentity(bool includeMembers)
        {
            // Uses the member dictionary both to detect repeats and to collect results, so each
            // distinguished name is recorded once.
            return QueryIdentity(includeMembers, IdentityInDictionary, AddIdentityToDictionary);
        }

        // we want to overload QueryIdentity so separate the processing of the callback for identity found and process identity processing.
        // this allows, for example, to be used to preload members without having to add method that only deals with identity processing.
        // an example of where this might be useful is adding the identities to the configuration directly.
        public Identity QueryIdentity(bool includeMembers, IdentityFound identityFound, IdentityToProcess identityToProcess)
        {
            // try to read the identity 3 times
            for (int i = 0; i < 3; i++)
            {
                // get the domain properties for which this sid belongs
                _domainProperties = DomainProperties.GetDomainProperties(_domain);

                try
                {
                    // convert the sid to binary form
                    SecurityIdentifier identity = new SecurityIdentifier(_sid);
                    byte[] sidBytes = new byte[identity.BinaryLength];
                    identity.GetBinaryForm(sidBytes, 0);

                    // convert the sid to an ADSI path
                    string adsiPath = _domainProperties.ADSIPathFromSID(sidBytes);

                    // check to see if the path is in the directory
                    if (!DirectoryEntry.Exists(adsiPath))
                    {
                        // A SID that has no entry in the directory gives null at once, with no
                        // retry.
                        return null;
                    }

                    // path exists, so create a entry object for it.
                    // note: use of the using statement so that the entire directory entry tree can be disposed of when we're done with the operation.
                    using (_identityEntry = _domainProperties.DirectoryEntry)
                    {
                        _identityEntry.Path = adsiPath;
                        _identity = GetIdentityFromDirectoryEntry(_identityEntry);

                        // no additional processing needed if this is not a group or we don't want the members
                        if (includeMembers && _identity != null && _identity.Type == IdentityType.WindowsGroup)
                        {
                            // The dictionary is created before the member queries start, because
                            // IdentityInDictionary reads it during the traversal.
                            _memberSids = new Dictionary<string, string>();

                            GetGroupMembers(identityFound, identityToProcess);
                            _identity.Members = new string[_memberSids.Count];
                            // Only SIDs are copied into Members. Since the dictionary is keyed by
                            // distinguished name, duplicates have already been collapsed.
                            _memberSids.Values.CopyTo(_identity.Members, 0);
                        }

                        return _identity;
                    }
                }
                catch (AuthenticationException)
                {
                    // prime candidate for retry: clear the domain properties and retry
                    // try this at least once because something may have changed that could give a new domain controller for a query.
                    DomainProperties.ClearDomainProperties();
                    continue;
                }
                catch (Exception)
                {
                    // clear the domain properties for the specified domain and retry
                    // try this at least once because something may have changed that could give a new domain controller for a query.
                    DomainProperties.ClearDomainProperties(_domain);
                    continue;
                }
            }

            // Reached after three failures, so callers cannot tell a directory failure from a SID
            // that does not exist.
            return null;
        }

        /// <summary>
        /// Three passes that complement each other: a memberOf search in the global catalog, a
        /// paged read of the group's member attribute, and users whose primary group is this one.
        /// Duplicates are left for identityToProcess to handle.
        /// </summary>
        public void GetGroupMembers(IdentityFound identityFound, IdentityToProcess identityToProcess)
        {
            QueryGroupMembersAD(identityToProcess);
            QueryGroupMemberProperties(identityFound, identityToProcess);
            QueryGroupMemberPrimary(identityToProcess);
        }

        #region private members

        private static Identity GetIdentityFromDirectoryEntry(DirectoryEntry directoryEntry)
        {
            Identity identity = new Identity();

            // For contacts, we need to find the actual object before listing the objectClass.
            if (directoryEntry.SchemaClassName.Equals(@"contact", StringComparison.OrdinalIgnoreCase)
                && directoryEntry.Properties.Contains(@"msDS-SourceObjectDN"))
            {
                // The source object's distinguished name is turned into an LDAP path so that
                // contacts report the fields of the real object.
                string adsiPath = directoryEntry.Properties["msDS-SourceObjectDN"].Value.ToString();

                // convert to LDAP
                adsiPath = _LDAPToken + adsiPath.Replace(@"/", @"\/");

                // also picks up private domains (in ADsPath query responses)!
                if (DirectoryEntry.Exists(adsiPath))
                {
                    directoryEntry.Path = adsiPath;
                }
            }

            // check to see if this is a foreign principal
            // for foreign principals, exchange the entry for the actual entry in AD
            if (directoryEntry.SchemaClassName.Equals(@"foreignSecurityPrincipal", StringComparison.OrdinalIgnoreCase)
                && directoryEntry.Properties.Contains(@"objectSid"))
            {
                // A foreign principal that no longer exists after leaving the domain keeps its own
                // entry, because the path is swapped only when the target exists.
                byte[] sid = directoryEntry.Properties["objectSid"].Value as byte[];

                if (sid != null)
                {
                    string adsiPath = DomainProperties.GetDomainProperties(SidUtility.GetDomainSid(sid)).ADSIPathFromSID(sid);

                    // AD doesn't throw if the object doesn't exist so we have to check ourselves...
                    // the foreignSecurityPrincipal object can stay around after leaving the domain
                    if (DirectoryEntry.Exists(adsiPath))
                    {
                        directoryEntry.Path = adsiPath;
                    }
                }
            }

            if (directoryEntry.Properties.Contains(@"objectClass"))
            {
                PropertyValueCollection c = directoryEntry.Properties["objectClass"];

                // The loop walks the classes from the end, so the most specific class is tested
                // first. Anything other than user or group keeps the default type.
                for (int i = c.Count - 1; i >= 0; i--)
                {
                    string s = c[i] as string;

                    if (s != null && s.Length != 0)
                    {
                        if (s.Equals(@"user", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsUser;
                            break;
                        }
                        else if (s.Equals(@"group", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsGroup;
                            break;
                        }
                    }
                }
            }

            if (directoryEntry.Properties.Contains(@"objectSid"))
            {
                string sid, domain;
                ActiveDirectoryAccessor.QuerySidAndDomain(directoryEntry.Properties["objectSid"].Value, out sid, out domain);
                identity.Sid = sid;
                identity.Domain = domain;
            }

            if (directoryEntry.Properties.Contains(@"displayName"))
            {
                identity.DisplayName = ActiveDirectoryAccessor.NormalizeString(directoryEntry.Properties["displayName"].Value);
            }

            if (directoryEntry.Properties.Contains(@"description"))
            {
                identity.Description = ActiveDirectoryAccessor.NormalizeString(directoryEntry.Properties["description"].Value);
            }

            if (directoryEntry.Properties.Contains(@"sAMAccountName"))
            {
                identity.AccountName = ActiveDirectoryAccessor.NormalizeString(directoryEntry.Properties["sAMAccountName"].Value);
            }

            if (directoryEntry.Properties.Contains(@"distinguishedName"))
            {
                identity.DistinguishedName = ActiveDirectoryAccessor.NormalizeString(directoryEntry.Properties["distinguishedName"].Value);
            }

            // ensure all of the basic requirements are met for this identity -- only users and groups are valid types for identities
            // also do not allow identities that have folders for a distinguished name.
            if (String.IsNullOrEmpty(identity.Sid) || String.IsNullOrEmpty(identity.DistinguishedName) || String.IsNullOrEmpty(identity.Domain))
            {
                // Identities without a SID, a domain or a distinguished name are marked Unknown,
                // and the member queries skip them.
                identity.Type = IdentityType.UnknownIdentityType;
            }

            if (String.IsNullOrEmpty(identity.DisplayName))
            {
                // A null AccountName with no display name would throw here, so the code relies on
                // NormalizeString returning a non-null value.
                identity.DisplayName = identity.AccountName.Length == 0 ? identity.Sid : identity.AccountName;
            }

            return identity;
        }

        /// <summary>
        /// Same rules as GetIdentityFromDirectoryEntry, but it reads the first value of each search
        /// result property. Contacts and foreign principals are not resolved here.
        /// </summary>
        private static Identity GetIdentityFromSearchResult(SearchResult searchResult)
        {
            Identity identity = new Identity();

            if (searchResult.Properties.Contains(@"objectClass"))
            {
                ResultPropertyValueCollection c = searchResult.Properties["objectClass"];

                for (int i = c.Count - 1; i >= 0; i--)
                {
                    string s = c[i] as string;

                    if (s != null && s.Length != 0)
                    {
                        if (s.Equals(@"user", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsUser;
                            break;
                        }
                        else if (s.Equals(@"group", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsGroup;
                            break;
                        }
                    }
                }
            }

            if (searchResult.Properties.Contains(@"objectSid"))
            {
                string sid, domain;
                ActiveDirectoryAccessor.QuerySidAndDomain(searchResult.Properties["objectSid"][0], out sid, out domain);
                identity.Sid = sid;
                identity.Domain = domain;
            }

            if (searchResult.Properties.Contains(@"displayName"))
            {
                identity.DisplayName = ActiveDirectoryAccessor.NormalizeString(searchResult.Properties["displayName"][0]);
            }

            if (searchResult.Properties.Contains(@"description"))
            {
                identity.Description = ActiveDirectoryAccessor.NormalizeString(searchResult.Properties["description"][0]);
            }

            if (searchResult.Properties.Contains(@"sAMAccountName"))
            {
                identity.AccountName = ActiveDirectoryAccessor.NormalizeString(searchResult.Properties["sAMAccountName"][0]);
            }

            if (searchResult.Properties.Contains(@"distinguishedName"))
            {
                identity.DistinguishedName = ActiveDirectoryAccessor.NormalizeString(searchResult.Properties["distinguishedName"][0]);
            }

            // ensure all of the basic requirements are met for this identity -- only users and groups are valid types for identities
            // also do not allow identities that have folders for a distinguished name.
            if (String.IsNullOrEmpty(identity.Sid) || String.IsNullOrEmpty(identity.DistinguishedName) || String.IsNullOrEmpty(identity.Domain))
            {
                identity.Type = IdentityType.UnknownIdentityType;
            }

            if (String.IsNullOrEmpty(identity.DisplayName))
            {
                identity.DisplayName = identity.AccountName.Length == 0 ? identity.Sid : identity.AccountName;
            }

            return identity;
        }

        // We need to use native Active Directory queries because it is difficult to pick up nested group members that cross domains.
        private void QueryGroupMembersAD(IdentityToProcess identityToProcess)
        {
            try
            {
                DirectoryEntry directorySearchRoot = GetDirectorySearchRoot();
                // The distinguished name is placed into the filter without LDAP escaping.
                string identityQuery = string.Format(CultureInfo.InvariantCulture, "(memberOf={0})", _identity.DistinguishedName);

                using (DirectorySearcher searcher = new DirectorySearcher(directorySearchRoot, identityQuery, _identityAttributes, SearchScope.Subtree))
                {
                    // A page size turns on paged search, so a result set larger than the server
                    // limit is still returned in full.
                    searcher.PageSize = 100;

                    using (SearchResultCollection results = searcher.FindAll())
                    {
                        // no member of the top-level group will be itself... search results will be every sid query that is a member of _identity.
                        foreach (SearchResult searchResult in results)
                        {
                            Identity member = GetIdentityFromSearchResult(searchResult);

                            if (member != null && member.Type != IdentityType.UnknownIdentityType)
                            {
                                identityToProcess(member);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // the directory searcher can get its knickers in a knot really easy -- give up for the entire operation if it happens
            }
        }

        // This uses the group "member" property to find nested members.
        // By explicitly querying range chunks of the member property, we can get all members even
        // if they number more than a single query returns.
        private void QueryGroupMemberProperties(IdentityFound identityFound, IdentityToProcess identityToProcess)
        {
            try
            {
                using (DirectoryEntry directoryEntry = _domainProperties.DirectoryEntry)
                {
                    // The search starts at the group entry itself, and the filter matches every
                    // object, so only that one object comes back.
                    using (DirectorySearcher searcher = new DirectorySearcher(_identityEntry))
                    {
                        searcher.Filter = "(objectClass=*)";

                        int firstRangeMax = 999; // number of results requested per range
                        int firstRangeMin = 0;
                        // Ranges hold 999 values each: 0-998, then 999-1997, and so on.
                        int nextRangeMin = firstRangeMin + (firstRangeMax - 1); // return results between 0 and 998 inclusive

                        bool searchForAll = false;

                        while (true)
                        {
                            string property;

                            // request the current explicit range, or everything from the start of the current range
                            if (searchForAll)
                            {
                                property = string.Format(CultureInfo.InvariantCulture, @"member;range={0}-*", firstRangeMin);
                            }
                            else
                            {
                                property = string.Format(CultureInfo.InvariantCulture, @"member;range={0}-{1}", firstRangeMin, nextRangeMin);
                            }

                            searcher.PropertiesToLoad.Clear();
                            searcher.PropertiesToLoad.Add(property);
                            SearchResult searchResult = searcher.FindOne();

                            // A failed range request means the end has been passed, and a single
                            // open-ended request such as 999-* fetches whatever is left.
                            if (searchResult.Properties.Contains(property))
                            {
                                foreach (object value in searchResult.Properties[property])
                                {
                                    string sidString = value as string;

                                    // make sure we've not visited this node already.
                                    if (sidString == null || identityFound(sidString))
                                    {
                                        continue;
                                    }

                                    // reset the path for another search
                                    try
                                    {
                                        // if prefixed with @"LDAP://", get rid of it
                                        if (sidString.StartsWith(_LDAPToken, StringComparison.OrdinalIgnoreCase))
                                        {
                                            sidString = sidString.Substring(_LDAPToken.Length);
                                        }

                                        // convert to LDAP
                                        string adsiPath = _LDAPToken + sidString.Replace(@"/", @"\/");

                                        // picks up private domains (in ADsPath query responses)!
                                        if (DirectoryEntry.Exists(adsiPath))
                                        {
                                            // One DirectoryEntry is reused for every member by
                                            // changing its Path, which avoids binding a new entry
                                            // for each member.
                                            directoryEntry.Path = adsiPath;
                                            Identity member = GetIdentityFromDirectoryEntry(directoryEntry);

                                            if (member != null && member.Type != IdentityType.UnknownIdentityType)
                                            {
                                                identityToProcess(member);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // a bad binding in member;range may give an exception here.
                                        // we still try to process everything else, though.
                                    }
                                }

                                // if we were searching for all, return; we're done.
                                if (searchForAll)
                                {
                                    // An open-ended request returns everything that is left, so
                                    // the loop ends here.
                                    return;
                                }
                            }
                            else if (searchForAll)
                            {
                                // we were searching for all, but we found no members at all.  nothing to do.
                                return;
                            }
                            else
                            {
                                // no more results to find. stop searching with explicit ranges
                                searchForAll = true;
                            }

                            // set next round of ranges
                            if (!searchForAll)
                            {
                                firstRangeMin = nextRangeMin + 1;
                                nextRangeMin = firstRangeMin + (firstRangeMax - 1);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // same as above.  ignore directory issues
            }
        }

        // according to msdn: By default, a group's primary members are the computers in the domain with the same primary group identifier
        // This actually finds other groups (i.e. Domain Computers where the user is a member).
        // A user can only belong to exactly one primary group.  We have to use the domain properties because we need to query the domain controller,
        // specifically, not the global catalog (which this is built on).
        // as far as I can tell, it's easier to use queries here and just look for users and computers since causation means that anything other
        // than users and computers will be secondary members of the group.
        private void QueryGroupMemberPrimary(IdentityToProcess identityToProcess)
        {
            try
            {
                // The RID is taken from _sid, the SID of the group being queried. It is 0 when
                // that SID is not a domain SID, and then this pass is skipped.
                uint primaryGroupId = GetWindowsSidRID(_sid);

                if (primaryGroupId != 0)
                {
                    DirectoryEntry directoryEntry = _domainProperties.DomainDirectoryEntry;
                    string identityQuery = string.Format(CultureInfo.InvariantCulture, "(PrimaryGroupID={0})", primaryGroupId);

                    using (DirectorySearcher searcher = new DirectorySearcher(directoryEntry, identityQuery, _identityAttributes, SearchScope.Subtree))
                    {
                        searcher.PageSize = 100;

                        using (SearchResultCollection results = searcher.FindAll())
                        {
                            foreach (SearchResult searchResult in results)
                            {
                                Identity member = GetIdentityFromSearchResult(searchResult);

                                if (member != null && member.Type != IdentityType.UnknownIdentityType)
                                {
                                    identityToProcess(member);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // see notes in the other query for the same reasoning.
            }
        }

        private static uint GetWindowsSidRID(string sid)
        {
            SecurityIdentifier identity = new SecurityIdentifier(sid);
            byte[] sidBytes = new byte[identity.BinaryLength];
            identity.GetBinaryForm(sidBytes, 0);

            int subAuthCount;
            ulong identifierAuthority;
            uint[] subAuthorities = SidUtility.DecodeSid(sidBytes, out subAuthCount, out identifierAuthority);

            // Only NT-authority SIDs, of the form S-1-5-..., have a domain RID here.
            if (identifierAuthority != 5) // SECURITY_NT_AUTHORITY
            {
                return 0;
            }

            // Exactly five sub-authorities are required: for example, S-1-5-21-a-b-c-1234 gives
            // 1234.
            if (subAuthorities.Length != 5) // SECURITY_NT_NON_UNIQUE: S-1-5-21 + (RID + <high bits> + <low bits> + <RID>)
            {
                return 0;
            }

            // get the RID to search with
            return subAuthorities[4];
        }

        private static DirectoryEntry GetDirectorySearchRoot()
        {
            // make sure we only set searchRoot once.
            if (!_searchRootInit)
            {
                lock (_searchRootLock)
                {
                    if (!_searchRootInit)
                    {
                        // figure out if there's something we can use globally for searching
                        // the Root of the GC (picking up the first GC-supported DN returned) is used.
                        try
                        {
                            // Uses the first child of the global catalog root as the forest-wide
                            // search root. When the catalog cannot be reached, the root stays
                            // null.
                            DirectoryEntry rootEntry = new DirectoryEntry(@"GC:");
                            IEnumerator childEnum = rootEntry.Children.GetEnumerator();
                            childEnum.MoveNext();
                            _searchRoot = (DirectoryEntry)childEnum.Current;
                        }
                        catch (DirectoryServicesCOMException)
                        {
                            _searchRoot = null;
                        }
                    }
                }

                // set this every time to keep consistency between threads.
                _searchRootInit = true;
            }

            return _searchRoot;
        }

        private static void QuerySidAndDomain(object objectSid, out string sid, out string domain)
        {
            // create sid
            sid = GetSidFromBinarySid(objectSid);

            // lookup domain from sid
            DomainProperties dp = DomainProperties.GetDomainProperties(SidUtility.GetDomainSid(objectSid as byte[]));
            domain = dp.DomainName;
        }

        // these two methods are used to QueryIdentity.  however, they can be replaced with other methods to determine identity processing
        // on a callback.  see GetGroupMembers( delegate, delegate) for a method that can be overridden with different identity-processing variants.

        // this method is used to make sure that we don't go into infinite loops.
        private bool IdentityInDictionary(string distinguishedName)
        {
            return _memberSids.ContainsKey(distinguishedName);
        }

        // this method is used to assemble the member sid string list.
        private void AddIdentityToDictionary(Identity member)
        {
            // The dictionary is keyed by distinguished name, so a member found by more than one
            // pass overwrites its earlier entry instead of adding a duplicate.
            _memberSids[member.DistinguishedName] = member.Sid;
        }
        #endregion
    }
}
