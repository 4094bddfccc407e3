/*
 * Resolves security identities for the management server: Windows users and groups from Active
 * Directory by SID, and basic users from the identity provider. ActiveDirectoryAccessor turns a
 * SID into a directory entry, reads its attributes into an Identity and, for a group, gathers
 * members from three searches (memberOf over the global catalog, the group's ranged member
 * attribute, and primary-group membership). Every member it finds goes to a pair of callbacks: its
 * own dictionary by default, or ActiveDirectoryIdentityAccessor's during background
 * synchronization. That class batches the identities in lists of up to 250 and submits them to an
 * identity cache component. A security namespace data contract and an exception type for directory
 * access are declared alongside.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Runtime.Serialization;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using VideoOS.IdentityServer.Common;
using VideoOS.Management.Common;
using VideoOS.Management.Server;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Base;
using VideoOS.Server.Webservice.Shared;
using VideoOS.Server.Webservice.Shared.UserMgmt;
using System.Runtime.Caching;
using System.Text.RegularExpressions;
using Microsoft.Data.SqlClient;

namespace VideoOS.Management.Server
{
    #region *** Security Namespace/Generic Information ***

    /// <summary>
    /// Data contract for a security namespace; the debugger shows its DisplayName.
    /// </summary>
    [DebuggerDisplay("{DisplayName}")]
    [DataContract]
    public class SecurityNamespaceInfo
    {
        private List<ActionDefinition> _actions;

        /// <summary>
        /// Actions starts as an empty list, so a new instance never returns null; only code in this
        /// assembly can replace it through the internal setter.
        /// </summary>
        public SecurityNamespaceInfo()
        {
            _actions = new List<ActionDefinition>();
        }

        [DataMember]
        public string NamespaceId { get; set; }

        /// <summary>
        /// Derived from NamespaceId and not serialized. A null, empty or malformed NamespaceId
        /// gives Guid.Empty instead of throwing; for example "abc" yields Guid.Empty.
        /// </summary>
        public Guid NamespaceGuid
        {
            get
            {
                Guid namespaceId;

                return Guid.TryParse(NamespaceId, out namespaceId) ? namespaceId : Guid.Empty;
            }
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public char Separator { get; set; }

        [DataMember]
        public int Structure { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so the data contract serializer leaves it out and a
        /// deserialized instance reads false.
        /// </summary>
        public bool UserDefined { get; set; }

        [DataMember]
        public List<ActionDefinition> Actions
        {
            get { return _actions; }
            internal set { _actions = value; }
        }
    }
    #endregion

    [Serializable]
    public class ActiveDirectoryAccessException : SecuritySubsystemException
    {
        /// <summary>
        /// Supplies 0 to the base class as this exception's default error code.
        /// </summary>
        protected override int ErrorCodeDefault { get { return 0; } }

        public ActiveDirectoryAccessException()
        {}

        public ActiveDirectoryAccessException(string message) : base(message)
        {}

        public ActiveDirectoryAccessException(string message, System.Exception ex) : base(message, ex)
        { }

        /// <summary>
        /// Serialization constructor, so a [Serializable] exception can be rebuilt from
        /// SerializationInfo when it crosses a boundary.
        /// </summary>
        protected ActiveDirectoryAccessException(SerializationInfo info, StreamingContext context)
            : base(info, context)
            { }
    }

    /// <summary>
    /// Resolves one Active Directory SID, held by the base class, into an Identity and optionally
    /// expands group members. Instance fields hold the state of the query in progress, so one
    /// instance should run one query at a time.
    /// </summary>
    internal class ActiveDirectoryAccessor : IdentityAccessor
    {
        /// <summary>
        /// The global catalog search root is built once per process and shared by every instance;
        /// the lock and flag make that first build happen once.
        /// </summary>
        private static readonly object _searchRootLock = new object();
        private static bool _searchRootInit = false;
        private static DirectoryEntry _searchRoot = null;

        /// <summary>
        /// Called with a member's distinguished name during the ranged member walk; returning true
        /// means the member was already handled, so it is not expanded again.
        /// </summary>
        public delegate bool IdentityFound(string distinguishedName);
        /// <summary>
        /// Receives each resolved member whose type is known.
        /// </summary>
        public delegate void IdentityToProcess(Management.Common.Identity identity);

        /// <summary>
        /// Attributes loaded by the paged member searches; they match what
        /// GetIdentityFromSearchResult reads.
        /// </summary>
        private readonly string[] _identityAttributes = { "objectClass", "objectSid", "displayName", "description", "sAMAccountName", "distinguishedName" };
        /// <summary>
        /// Maps member distinguished name to SID for the default callbacks; created fresh for each
        /// group query.
        /// </summary>
        private Dictionary<string, string> _memberSids;

        /// <summary>
        /// The entry for the queried object; it is only usable inside QueryIdentity's using block,
        /// where the member walk also runs.
        /// </summary>
        private DirectoryEntry _identityEntry;
        private Management.Common.Identity _identity;
        private DomainProperties _domainProperties;

        public ActiveDirectoryAccessor(string sid, string domain, string userName, AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        /// <summary>
        /// Reloads the domain properties for the SID's domain with refresh set, unlike
        /// QueryIdentity, which reuses cached ones.
        /// </summary>
        public void InitializeDomainControllerConnection()
        {
            try
            {
                SecurityIdentifier securityIdentifier = new SecurityIdentifier(_sid);
                byte[] sid = new byte[securityIdentifier.BinaryLength];
                securityIdentifier.GetBinaryForm(sid, 0);

                // AccountDomainSid is null for SIDs without an account domain, and the resulting
                // exception is turned into InvalidDomainException below.
                string domainSid = securityIdentifier.AccountDomainSid.Value;

                _domainProperties = DomainProperties.GetDomainProperties(domainSid, /*refresh*/ true);
            }
            catch (InvalidDomainException)
            {
                throw;
            }
            catch
            {
                throw new InvalidDomainException();
            }
        }


        /// <summary>
        /// Collects members into this instance's own dictionary through IdentityInDictionary and
        /// AddIdentityToDictionary.
        /// </summary>
        public Management.Common.Identity QueryIdentity(IGeminiRequestContext requestContext, bool includeMembers,
            ICollection<string> failingDomainList)
        {
            return QueryIdentity(includeMembers, IdentityInDictionary, AddIdentityToDictionary, failingDomainList);
        }

        public override Management.Common.Identity QueryIdentity(IGeminiRequestContext requestContext, bool includeMembers)
        {
            return QueryIdentity(requestContext, includeMembers, null);
        }

        /// <summary>
        /// Core lookup: resolves the SID to a directory path, reads the identity and fills Members
        /// with member SIDs when asked. Returns null for a domain listed as failing, for a path
        /// that does not exist, or after three failed attempts.
        /// </summary>
        public Management.Common.Identity QueryIdentity(bool includeMembers, IdentityFound identityFound, IdentityToProcess identityToProcess,
            ICollection<string> failingDomainList)
        {
            // A domain already known to fail is skipped without contacting the directory; the
            // comparison ignores case.
            if ((failingDomainList != null) && failingDomainList.Any(s => s.Equals(_domain, StringComparison.OrdinalIgnoreCase)))
                return null;
            string domainSid = null;
            // Only exceptions lead to another attempt; the null return for a missing path ends the
            // loop at once.
            for (int Retry = 0; Retry < 3; Retry++)
            {
                try
                {
                    SecurityIdentifier securityIdentifier = new SecurityIdentifier(_sid);
                    byte[] sid = new byte[securityIdentifier.BinaryLength];
                    securityIdentifier.GetBinaryForm(sid, 0);

                    domainSid = securityIdentifier.AccountDomainSid.Value;

                    _domainProperties = DomainProperties.GetDomainProperties(domainSid, /*refresh*/ false);

                    string adsiSearchPath = _domainProperties.ADSIPathFromSID(sid);
                    if (!DirectoryEntry.Exists(adsiSearchPath))
                        return null;
                    
                    // The directory entry is disposed when this block ends, but the field keeps
                    // the reference, so all member work must stay inside the block.
                    using (DirectoryEntry identityEntry = _identityEntry = _domainProperties.DirectoryEntry)
                    {
                        _identityEntry.Path = adsiSearchPath;

                        // This may redirect _identityEntry.Path to a contact's source object or a
                        // foreign principal's home domain, so the member walk that follows reads
                        // the redirected object.
                        _identity = GetIdentityFromDirectoryEntry(_identityEntry);

                        if (includeMembers && (_identity != null) && (_identity.Type == IdentityType.WindowsGroup))
                        {
                            // Must exist before GetGroupMembers, because the default callbacks
                            // read and write it.
                            _memberSids = new Dictionary<string, string>();

                            GetGroupMembers(identityFound, identityToProcess, failingDomainList);

                            // Members holds SIDs only, one for each distinct distinguished name
                            // recorded, in the dictionary's value order.
                            _identity.Members = new string[_memberSids.Count];

                            _memberSids.Values.CopyTo(_identity.Members, 0);
                        }

                        return _identity;
                    }
                }
                catch (AuthenticationException)
                {
                    // An authentication failure drops all cached domain properties before the next
                    // attempt, so connection data is built again.
                    DomainProperties.ClearDomainProperties();
                }
                catch (Exception ex)
                {
                    GeminiTrace.Error("Error retrieving Identity from Active Directory", ex);

                    // domainSid is only set once the SID has parsed; when it is set, only that
                    // domain's cached properties are cleared.
                    if (domainSid != null)
                        DomainProperties.ClearDomainProperties(domainSid);
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the three member sources in a fixed order. Each source catches and logs its own
        /// errors, so a failure in one does not stop the next, and a member found by several
        /// sources reaches identityToProcess from each of them.
        /// </summary>
        public void GetGroupMembers(IdentityFound identityFound, IdentityToProcess identityToProcess, ICollection<string> failingDomainList)
        {
            QueryGroupMembersAD(identityToProcess);
            QueryGroupMemberProperties(identityFound, identityToProcess, failingDomainList);
            QueryGroupMemberPrimary(identityToProcess);
        }


        /// <summary>
        /// Resolves a member from another domain with a fresh accessor for its SID, always
        /// including members. The caller's callbacks are passed on, so nested members land in the
        /// caller's collection. If GetAccessor returns a different accessor type, the cast throws
        /// and the caller's per-member catch logs it.
        /// </summary>
        private static Management.Common.Identity RetrieveForeignIdentity(Management.Common.Identity identityToResolve,
            IdentityFound identityFound, IdentityToProcess identityToProcess,
            ICollection<string> failingDomainList)
        {
            ActiveDirectoryAccessor accessor = (ActiveDirectoryAccessor)IdentityAccessor.GetAccessor(identityToResolve.Sid);

            return accessor.QueryIdentity(true, identityFound, identityToProcess, failingDomainList);
        }

        #region *** Private Helper Methods ***

        #region *** Retrieving Identity ***

        /// <summary>
        /// Scans objectClass values from last to first and stops at the first "user" or "group";
        /// for example ["top","group"] gives WindowsGroup. Any other class list leaves Type at its
        /// default.
        /// </summary>
        private static void SetIdentityType(Management.Common.Identity identity, SearchResult searchResult)
        {
            if (searchResult.Properties.Contains("objectClass"))
            {
                ResultPropertyValueCollection objectClasses = searchResult.Properties["objectClass"];

                for (int i = objectClasses.Count - 1; i >= 0; i--)
                {
                    string className = objectClasses[i] as string;

                    if (!string.IsNullOrEmpty(className))
                    {
                        if (className.Equals("user", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsUser;
                            break;
                        }
                        else if (className.Equals("group", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsGroup;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets both Sid and Domain from the first objectSid value, and only when at least one
        /// value is present.
        /// </summary>
        private static void SetIdentitySID(Management.Common.Identity identity, SearchResult searchResult)
        {
            if (searchResult.Properties.Contains("objectSid") && (searchResult.Properties["objectSid"].Count > 0))
            {
                string sid;
                string domain;
                QuerySidAndDomain(searchResult.Properties["objectSid"][0], out sid, out domain);
                identity.Sid = sid;
                identity.Domain = domain;
            }
        }

        /// <summary>
        /// These setters assign a field only when the attribute exists with at least one value;
        /// otherwise the Identity keeps its default, and the checks in
        /// GetIdentityFromDirectoryEntry then decide the type and display name.
        /// </summary>
        private static void SetIdentityDisplayName(Management.Common.Identity identity, SearchResult searchResult)
        {
            if (searchResult.Properties.Contains("displayName") && (searchResult.Properties["displayName"].Count > 0))
            {
                identity.DisplayName = NormalizeString(searchResult.Properties["displayName"][0]);
            }
        }

        private static void SetIdentityDescription(Management.Common.Identity identity, SearchResult searchResult)
        {
            if (searchResult.Properties.Contains("description") && (searchResult.Properties["description"].Count > 0))
            {
                identity.Description = NormalizeString(searchResult.Properties["description"][0]);
            }
        }

        private static void SetIdentitySAMAccountName(Management.Common.Identity identity, SearchResult searchResult)
        {
            if (searchResult.Properties.Contains("sAMAccountName") && (searchResult.Properties["sAMAccountName"].Count > 0))
            {
                identity.AccountName = NormalizeString(searchResult.Properties["sAMAccountName"][0]);
            }
        }

        private static void SetIdentityDistinguishedName(Management.Common.Identity identity, SearchResult searchResult)
        {
            if (searchResult.Properties.Contains("distinguishedName") && (searchResult.Properties["distinguishedName"].Count > 0))
            {
                identity.DistinguishedName = NormalizeString(searchResult.Properties["distinguishedName"][0]);
            }
        }

        /// <summary>
        /// Repoints the caller's entry to the real object: a contact moves to the entry named by
        /// msDS-SourceObjectDN, and a foreign security principal moves to the object in its home
        /// domain. The path changes only when the target exists.
        /// </summary>
        private static void SetDirectoryEntryPath(DirectoryEntry directoryEntry, SearchResult searchResult)
        {
            if (directoryEntry.SchemaClassName.Equals("contact", StringComparison.OrdinalIgnoreCase))
            {
                if (searchResult.Properties.Contains("msDS-SourceObjectDN") && (searchResult.Properties["msDS-SourceObjectDN"].Count > 0))
                {
                    string sourceDN = searchResult.Properties["msDS-SourceObjectDN"][0].ToString();

                    // Forward slashes are escaped because the path is built by prefixing a
                    // distinguished name; for example "CN=A/B,DC=x" becomes "CN=A\/B,DC=x" after
                    // the prefix.
                    sourceDN = _LDAPToken + sourceDN.Replace("/", "\\/");
                    if (DirectoryEntry.Exists(sourceDN))
                        directoryEntry.Path = sourceDN;
                }
            }

            if (directoryEntry.SchemaClassName.Equals("foreignSecurityPrincipal", StringComparison.OrdinalIgnoreCase))
            {
                if (searchResult.Properties.Contains("objectSid") && (searchResult.Properties["objectSid"].Count > 0))
                {
                    // The SID is read from the entry's own properties here, and nothing changes
                    // unless it is a byte array.
                    if (directoryEntry.Properties["objectSid"][0] is byte[] sidBytes)
                    {
                        string externalAdsiPath = DomainProperties.GetDomainProperties(IdentityAccessor.GetDomainSid(sidBytes))
                            .ADSIPathFromSID(sidBytes);

                        if (DirectoryEntry.Exists(externalAdsiPath))
                            directoryEntry.Path = externalAdsiPath;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one object through a search rooted at the entry and builds an Identity. The
        /// entry's Path may be changed as a side effect, and callers rely on that change.
        /// </summary>
        private static Management.Common.Identity GetIdentityFromDirectoryEntry(DirectoryEntry directoryEntry)
        {
            Management.Common.Identity identity = new Management.Common.Identity();

            using (DirectorySearcher directorySearcher = new DirectorySearcher(directoryEntry))
            {
                // The filter matches any object; the search starts at the given entry and loads
                // only the listed attributes.
                directorySearcher.Filter = "(objectClass=*)";
                directorySearcher.PropertiesToLoad.Add("msDS-SourceObjectDN");
                directorySearcher.PropertiesToLoad.Add("objectSid");
                directorySearcher.PropertiesToLoad.Add("displayName");
                directorySearcher.PropertiesToLoad.Add("objectClass");
                directorySearcher.PropertiesToLoad.Add("description");
                directorySearcher.PropertiesToLoad.Add("sAMAccountName");
                directorySearcher.PropertiesToLoad.Add("distinguishedName");
                directorySearcher.SearchScope = SearchScope.Subtree;

                SearchResult searchResult = directorySearcher.FindOne();

                // The redirect runs after the search, so the identity fields come from the object
                // as originally found, while the entry points at the redirected object from here
                // on.
                SetDirectoryEntryPath(directoryEntry, searchResult);
                SetIdentityType(identity, searchResult);
                SetIdentitySID(identity, searchResult);
                SetIdentityDisplayName(identity, searchResult);
                SetIdentityDescription(identity, searchResult);
                SetIdentitySAMAccountName(identity, searchResult);
                SetIdentityDistinguishedName(identity, searchResult);

                // An identity without SID, distinguished name or domain is marked unknown, and the
                // member searches drop identities of that type.
                if (string.IsNullOrEmpty(identity.Sid) || string.IsNullOrEmpty(identity.DistinguishedName) || string.IsNullOrEmpty(identity.Domain))
                    identity.Type = IdentityType.UnknownIdentityType;

                // Display name falls back to the account name, then to the SID; for example an
                // empty displayName with sAMAccountName "jdoe" gives "jdoe".
                if (string.IsNullOrEmpty(identity.DisplayName))
                    identity.DisplayName = identity.AccountName.Length == 0 ? identity.Sid : identity.AccountName;
            }

            return identity;
        }

        /// <summary>
        /// Builds an Identity from a result of the paged searches, where no DirectoryEntry is kept.
        /// It checks only that each attribute exists, not its value count, and it redirects
        /// nothing.
        /// </summary>
        private static Management.Common.Identity GetIdentityFromSearchResult(SearchResult searchResult)
        {
            Management.Common.Identity identity = new Management.Common.Identity();

            if (searchResult.Properties.Contains("objectClass"))
            {
                ResultPropertyValueCollection objectClasses = searchResult.Properties["objectClass"];

                for (int i = objectClasses.Count - 1; i >= 0; i--)
                {
                    string className = objectClasses[i] as string;

                    if (!string.IsNullOrEmpty(className))
                    {
                        if (className.Equals("user", StringComparison.OrdinalIgnoreCase))
                        {
                            identity.Type = IdentityType.WindowsUser;
                            break;
                        }
                        else if (className.Equals("group", StringComparison.OrdinalIgnoreCase))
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

            if (string.IsNullOrEmpty(identity.Sid) || string.IsNullOrEmpty(identity.DistinguishedName) || string.IsNullOrEmpty(identity.Domain))
                identity.Type = IdentityType.UnknownIdentityType;

            if (string.IsNullOrEmpty(identity.DisplayName))
                identity.DisplayName = identity.AccountName.Length == 0 ? identity.Sid : identity.AccountName;

            return identity;
        }

        #endregion *** Retrieving Identity ***

        #region *** Retrieving Group Members ***

        /// <summary>
        /// Finds objects anywhere under the global catalog root whose memberOf contains this
        /// group's distinguished name. These members do not pass through the identityFound check.
        /// </summary>
        private void QueryGroupMembersAD(IdentityToProcess identityToProcess)
        {
            try
            {
                DirectoryEntry searchRoot = GetDirectorySearchRoot();

                // The distinguished name is escaped for the filter; for example "CN=Sales (EU)"
                // becomes "CN=Sales \28EU\29".
                string ldapQuery = string.Format(CultureInfo.InvariantCulture, "(memberOf={0})", EscapeLdapFilterValue(_identity.DistinguishedName));

                using (DirectorySearcher searcher = new DirectorySearcher(searchRoot, ldapQuery, _identityAttributes, SearchScope.Subtree))
                {
                    // A page size makes the searcher fetch results in pages of 100, so sets larger
                    // than one response are still returned in full.
                    searcher.PageSize = 100;

                    using (SearchResultCollection result = searcher.FindAll())
                    {
                        foreach (SearchResult res in result)
                        {
                            GeminiTrace.Verbose(TraceType.Security, $"QueryGroupMembersAD found member {res.Path}");
                            Management.Common.Identity memberIdentity = GetIdentityFromSearchResult(res);

                            if (memberIdentity != null && memberIdentity.Type != IdentityType.UnknownIdentityType)
                                identityToProcess(memberIdentity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so that GetGroupMembers continues with the next
                // source.
                GeminiTrace.Error(TraceType.Security, "Error in QueryGroupMembersAD for {0}. Error: {1}", _identity.DistinguishedName, ex.Message);
            }
        }

        /// <summary>
        /// Walks the group's member attribute in ranges of 999 values and resolves each
        /// distinguished name that identityFound has not seen. Members whose type is unknown and
        /// whose domain differs from this one are resolved through their own domain.
        /// </summary>
        private void QueryGroupMemberProperties(
            IdentityFound identityFound,
            IdentityToProcess identityToProcess,
            ICollection<string> failingDomainList)
        {
            try
            {
                // domainDirectoryEntry serves as a scratch entry whose Path is replaced for each
                // member before it is read.
                using (DirectoryEntry domainDirectoryEntry = _domainProperties.DirectoryEntry)
                using (DirectorySearcher searcher = new DirectorySearcher(_identityEntry))
                {
                    searcher.Filter = "(objectClass=*)";

                    // The first request is "member;range=0-998" and the next is
                    // "member;range=999-1997". When a requested name is missing from the result,
                    // the next request asks for an open range such as "member;range=999-*".
                    const int rangeStep = 999;
                    int rangeLow = 0;
                    int rangeHigh = rangeLow + (rangeStep - 1);
                    bool attributeSearchDone = false;

                    while (true)
                    {
                        string attributeName = attributeSearchDone
                            ? $"member;range={rangeLow}-*"
                            : string.Format(CultureInfo.InvariantCulture, "member;range={0}-{1}", rangeLow, rangeHigh);

                        searcher.PropertiesToLoad.Clear();
                        searcher.PropertiesToLoad.Add(attributeName);

                        SearchResult searchResult = searcher.FindOne();

                        // The lookup uses the exact requested name, so a chunk returned under a
                        // different range name counts as missing and switches the walk to the open
                        // range.
                        if (searchResult.Properties.Contains(attributeName))
                        {
                            foreach (object member in searchResult.Properties[attributeName])
                            {
                                // Values that are not strings, and names the callback reports as
                                // already found, are skipped.
                                if (member as string is string distinguishedName && !identityFound(distinguishedName))
                                {
                                    GeminiTrace.Verbose($"ADAccessor.GetGroupMemberProperties expanding member {distinguishedName}");
                                    try
                                    {
                                        // A member value that already carries the LDAP prefix has
                                        // it removed, so the prefix is not added twice below.
                                        if (distinguishedName.StartsWith(_LDAPToken, StringComparison.OrdinalIgnoreCase))
                                            distinguishedName = distinguishedName.Substring(_LDAPToken.Length);

                                        string adsiSearchPath = _LDAPToken + distinguishedName.Replace("/", "\\/");

                                        if (DirectoryEntry.Exists(adsiSearchPath))
                                        {
                                            domainDirectoryEntry.Path = adsiSearchPath;

                                            Management.Common.Identity memberIdentity = GetIdentityFromDirectoryEntry(domainDirectoryEntry);

                                            if (memberIdentity != null)
                                            {
                                                // An unresolved member from another domain goes
                                                // through RetrieveForeignIdentity, which also
                                                // expands that member's own members.
                                                if (memberIdentity.Type == IdentityType.UnknownIdentityType && memberIdentity.Domain != _domainProperties.DomainName)
                                                    memberIdentity = RetrieveForeignIdentity(memberIdentity, identityFound, identityToProcess, failingDomainList);

                                                if (memberIdentity != null && memberIdentity.Type != IdentityType.UnknownIdentityType)
                                                    identityToProcess(memberIdentity);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        GeminiTrace.Error($"Error in ActiveDirectoryAccessor.GetGroupMemberProperties for memberDN {distinguishedName}", ex);
                                    }
                                }
                            }

                            // The open-range request was the last one, so the walk ends after
                            // processing it.
                            if (attributeSearchDone)
                                return;
                        }
                        else
                        {
                            // Neither the bounded request nor the open-range request returned
                            // values, so no members remain.
                            if (attributeSearchDone)
                                return;

                            attributeSearchDone = true;
                        }

                        // The bounds move forward only while bounded ranges are still in use.
                        if (!attributeSearchDone)
                        {
                            rangeLow = rangeHigh + 1;
                            rangeHigh = rangeLow + (rangeStep - 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GeminiTrace.Error($"Error in ActiveDirectoryAccessor.GetGroupMemberProperties for memberDN {_identity.DistinguishedName}", ex);
            }
        }

        /// <summary>
        /// Adds objects whose primaryGroupID equals the RID of the queried SID. In Active
        /// Directory, that membership does not appear in the group's member attribute.
        /// </summary>
        private void QueryGroupMemberPrimary(IdentityToProcess identityToProcess)
        {
            try
            {
                uint primaryGroupId = GetWindowsSidRID(_sid);

                // A RID of 0 means the SID did not have the expected shape, so there is nothing to
                // search.
                if (primaryGroupId == 0)
                    return;

                DirectoryEntry domainRoot = _domainProperties.DomainDirectoryEntry;
                string ldapQuery = string.Format(CultureInfo.InvariantCulture, "(PrimaryGroupID={0})", primaryGroupId);

                using (DirectorySearcher searcher = new DirectorySearcher(domainRoot, ldapQuery, _identityAttributes, SearchScope.Subtree))
                {
                    searcher.PageSize = 100;

                    using (SearchResultCollection result = searcher.FindAll())
                    {
                        foreach (SearchResult res in result)
                        {
                            GeminiTrace.Verbose($"QueryGroupMembersPrimary found member {res.Path}");
                            Management.Common.Identity memberIdentity = GetIdentityFromSearchResult(res);

                            if (memberIdentity != null && memberIdentity.Type != IdentityType.UnknownIdentityType)
                                identityToProcess(memberIdentity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GeminiTrace.Error(TraceType.Security, "Error in QueryGroupMembersPrimary for {0}.", _identity.DistinguishedName);
                GeminiTrace.TraceException(ex);
            }
        }

        #endregion *** Retrieving Group Members ***

        /// <summary>
        /// Returns the last entry of the decoded array, but only when the decoded authority is 5
        /// and the array has exactly five entries; otherwise it returns 0. For S-1-5-21-1-2-3-513,
        /// with the array decoded as 21,1,2,3,513, the result is 513.
        /// </summary>
        private static uint GetWindowsSidRID(string sid)
        {
            SecurityIdentifier securityIdentifier = new SecurityIdentifier(sid);
            byte[] sidBytes = new byte[securityIdentifier.BinaryLength];
            securityIdentifier.GetBinaryForm(sidBytes, 0);

            int subAuthorityCount;
            ulong authority;

            uint[] ridArray = IdentityAccessor.DecodeSid(sidBytes, out subAuthorityCount, out authority);

            if (authority != 5)
                return 0;

            // 4 is the RID offset used in the SID
            if (ridArray.Length != 5)
                return 0;

            return ridArray[4];
        }

        /// <summary>
        /// Double-checked lock: the flag is read without the lock, then read again inside it before
        /// the catalog is opened.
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
                            DirectoryEntry globalCatalog = new DirectoryEntry("GC:");
                            
                            System.Collections.IEnumerator enumerator = globalCatalog.Children.GetEnumerator();
                            enumerator.MoveNext();
                            // The first child of "GC:" becomes the search root for memberOf
                            // searches across the forest.
                            _searchRoot = (DirectoryEntry)enumerator.Current;
                        }
                        catch (DirectoryServicesCOMException ex)
                        {
                            GeminiTrace.Error("Error getting Active Directory search root", ex);
                            _searchRoot = null;
                        }

                        // The flag is set even after a COM failure, so later calls return the
                        // cached null and do not try again.
                        _searchRootInit = true;
                    }
                }
            }

            return _searchRoot;
        }

        /// <summary>
        /// Replaces backslash, asterisk, parentheses and NUL with their hex escapes for an LDAP
        /// filter; for example "a*b" becomes "a\2ab". Null or empty input is returned as it is.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            StringBuilder builder = new StringBuilder(value.Length);

            foreach (char character in value)
            {
                switch (character)
                {
                    case '\\': builder.Append("\\5c"); break;
                    case '*': builder.Append("\\2a"); break;
                    case '(': builder.Append("\\28"); break;
                    case ')': builder.Append("\\29"); break;
                    case '\0': builder.Append("\\00"); break;
                    default: builder.Append(character); break;
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Converts the binary SID to its string form and takes the domain name from the domain
        /// properties found through the SID's domain part.
        /// </summary>
        private static void QuerySidAndDomain(object objectSid, out string sid, out string domain)
        {
            sid = GetSidFromBinarySid(objectSid);

            DomainProperties domainProperties = DomainProperties.GetDomainProperties(IdentityAccessor.GetDomainSid(objectSid as byte[]));

            domain = domainProperties.DomainName;
        }

        #endregion *** Private Helper Methods ***

        /// <summary>
        /// Default IdentityFound callback: a distinguished name already present in _memberSids is
        /// not expanded again.
        /// </summary>
        private bool IdentityInDictionary(string distinguishedName)
        {
            return _memberSids.ContainsKey(distinguishedName);
        }

        /// <summary>
        /// Default IdentityToProcess callback: the indexer overwrites, so a member reported twice
        /// keeps one entry with the latest SID.
        /// </summary>
        private void AddIdentityToDictionary(Management.Common.Identity member)
        {
            _memberSids[member.DistinguishedName] = member.Sid;
        }
    }

    /// <summary>
    /// Callback target for background synchronization of one group. It records found distinguished
    /// names, adds nested groups to the caller's list, and batches identities for Submit.
    /// </summary>
    internal class ActiveDirectoryIdentityAccessor
    {
        private Management.Common.Identity _group;
        private List<Management.Common.Identity> _membersToSync;
        /// <summary>
        /// Used as a set of distinguished names; the values are always null.
        /// </summary>
        private Dictionary<string, object> _foundDistinguishedNames;
        private List<List<Management.Common.Identity>> _identitiesBulk;
        private List<Management.Common.Identity> _identities;
        /// <summary>
        /// Passed by reference to UpdateIdentity, so the cache component can change it from one
        /// batch to the next.
        /// </summary>
        private bool _initialCall;

        public ActiveDirectoryIdentityAccessor(Management.Common.Identity groupIdentity, List<VideoOS.Management.Common.Identity> membersToSync)
        {
            _membersToSync = membersToSync;
            _group = groupIdentity;
            _foundDistinguishedNames = new Dictionary<string, object>();
            _identities = new List<Management.Common.Identity>();
            _identitiesBulk = new List<List<Management.Common.Identity>>();
            _initialCall = true;
        }

        public bool ADIdentityFound(string distinguishedName)
        {
            return _foundDistinguishedNames.ContainsKey(distinguishedName);
        }

        /// <summary>
        /// A new list is started once the current one holds 250 identities. For example, 600 calls
        /// leave two full lists in _identitiesBulk and 100 identities in _identities.
        /// </summary>
        public void ProcessADIdentity(Management.Common.Identity identity)
        {
            GeminiTrace.Info(TraceType.Security, "Background synchronization is processing Identity {0}", identity.ToString());
            // Dictionary.Add throws when the same distinguished name is processed a second time.
            _foundDistinguishedNames.Add(identity.DistinguishedName, null);

            if (identity.Type == Management.Common.IdentityType.WindowsGroup)
            {
                // Found groups are appended to the caller's list, so the caller can synchronize
                // them next.
                _membersToSync.Add(identity);
            }

            const int maxIdentitiesPerSqlBulkCopy = 250;
            if (_identities.Count >= maxIdentitiesPerSqlBulkCopy)
            {
                _identitiesBulk.Add(_identities);
                _identities = new List<Management.Common.Identity>();
            }

            _identities.Add(identity);
        }

        /// <summary>
        /// Sends every full batch with isFinalCall false, then the remainder with isFinalCall true.
        /// The result is true if any call reported a change.
        /// </summary>
        public bool Submit(
            IIdentityCacheComponent identityCacheComponent,
            DateTime currentUtcTime,
            ICollection<string> failingDomains)
        {
            bool changeStatus = false;

            // More than 250 identities have been found. Submit those.
            foreach (List<Management.Common.Identity> identities in _identitiesBulk)
            {
                // UpdateIdentity runs before the OR, so every batch is submitted even after an
                // earlier batch reported a change.
                changeStatus = EvaluateDatabaseChanged(identityCacheComponent, currentUtcTime, _group, changeStatus, false, identities,
                    failingDomains);
            }

            // Submit remaining identities
            changeStatus = EvaluateDatabaseChanged(identityCacheComponent, currentUtcTime, _group, changeStatus, true, _identities, failingDomains);
            return changeStatus;
        }

        /// <summary>
        /// Calls UpdateIdentity with the group, its members and the shared _initialCall flag, and
        /// ORs the result into the running status.
        /// </summary>
        private bool EvaluateDatabaseChanged(IIdentityCacheComponent identityCacheComponent, DateTime currentUtcTime, Management.Common.Identity group, bool changeStatus, bool isFinalCall, ICollection<Management.Common.Identity> members,
            ICollection<string> failingDomains)
        {
            bool changed = identityCacheComponent.UpdateIdentity(group, true, members, currentUtcTime, isFinalCall, ref _initialCall, failingDomains);

            return changeStatus || changed;
        }
    }

    /// <summary>
    /// Accessor for basic users, which are looked up in the identity provider by SID rather than in
    /// a directory.
    /// </summary>
    internal class BasicUserAccessor : IdentityAccessor
    {
        public BasicUserAccessor(string sid) : base(sid, null, null, AccountType.SidTypeUnknown)
        {
        }

        /// <summary>
        /// Looks up the user through the identity provider client taken from the request context;
        /// includeMembers plays no part.
        /// </summary>
        public override Management.Common.Identity QueryIdentity(IGeminiRequestContext requestContext, bool includeMembers)
        {
            var idpClientService = requestContext.GetService<IdpClientService>();
            var idpHttpClient = idpClientService.CreateUserIdpComponent();

            var user = idpHttpClient.GetVmsUserById(_sid);
            var identity = MapUserToIdentity(user);

            return identity;
        }

        /// <summary>
        /// Marks the identity with domain "[BASIC]" and an empty distinguished name, and uses the
        /// user's name as both account and display name. A null basicUser throws.
        /// </summary>
        public static Management.Common.Identity MapUserToIdentity(BasicUser basicUser)
        {
            return new Management.Common.Identity
            {
                Type = IdentityType.BasicUser,
                Sid = basicUser.Sid,
                AccountName = basicUser.Name,
                DisplayName = basicUser.Name,
                Domain = "[BASIC]",
                DistinguishedName = string.Empty,
                Description = basicUser.Description
            };
        }
    }
}
