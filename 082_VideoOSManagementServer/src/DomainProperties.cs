using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security;
using System.Security.Authentication;
using System.Security.Principal;
using System.Text;
using System.Globalization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Stores Domain information for a trusted domain
    /// </summary>
    internal class DomainProperties : IDisposable
    {
        /// <summary>
        /// Returns the name of the domain
        /// </summary>
        internal string DomainName
        {
            get { CheckDisposed(); return _domainName; }
        }

        /// <summary>
        /// Returns the SID of the domain
        /// </summary>
        internal string DomainSid
        {
            get { CheckDisposed(); return _domainSid; }
        }

        /// <summary>
        /// Returns the DNS name of the domain
        /// </summary>
        internal string DnsName
        {
            get { CheckDisposed(); return _dnsName; }
        }

        /// <summary>
        /// Returns the directory entry entry for the domain
        /// </summary>
        internal DirectoryEntry DomainDirectoryEntry
        {
            get { CheckDisposed(); return _domainDirectoryEntry; }
        }

        /// <summary>
        /// Returns the internal directory entry
        /// </summary>
        internal DirectoryEntry DirectoryEntry
        {
            // Each call returns a new entry bound to the same path, so the caller owns and must
            // dispose it; disposing this object does not release copies already handed out.
            get { CheckDisposed(); return new DirectoryEntry(_directoryEntry.Path); }
        }

        /// <summary>
        /// Object Constructor
        /// </summary>
        /// <param name="domainSid">Domain Sid object</param>
        internal DomainProperties(string domainSid)
        {
            // The search order is the local domain, then the other domains in the forest, then
            // trusts; the first controller found wins and later sources are never queried.
            DomainController domainController = null;

            using (Domain computerDomain = Domain.GetComputerDomain())
            {
                domainController = ResolveLocalDomain(computerDomain, domainSid);
                if (domainController == null)
                {
                    domainController = ResolveLocalForest(computerDomain, domainSid);
                }
                if (domainController == null)
                {
                    domainController = ResolveTrustedDomains(computerDomain, domainSid);
                }

                if (domainController == null)
                {
                    GeminiTrace.Warning(string.Format(CultureInfo.InvariantCulture,
                                                            "Error finding domain controller for domain {0}.", domainSid));
                    // A domain with no reachable controller is never cached, so the next lookup
                    // for the same SID retries the whole search.
                    throw new InvalidDomainException();
                }

                _dnsName = domainController.Name;
                if (domainController.Domain != null)
                {
                    _domainDirectoryEntry = domainController.Domain.GetDirectoryEntry();
                }
                // GetDirectoryEntry failing leaves this null, and the object is unusable without
                // it.
                if (_domainDirectoryEntry == null)
                {
                    throw new InvalidDomainException();
                }
                _domainSid = domainSid;

                // resolve the domain name, which is the NT representation of the domain
                ResolveDomainName();
                //Initialize the directory entry
                AssignControllerEntry();
                // The controller is released here only on success; on any throw above it is left
                // undisposed.
                _disposed = false;
                domainController.Dispose();
            }

        }

        /// <summary>
        /// Resolve the domain name, which is the NT representation of the domain
        /// </summary>
        private void ResolveDomainName()
        {
            // The NT name comes from the binary objectSID of the domain root, not from the DNS
            // name; it is upper-cased so cached names compare the same regardless of the
            // directory's casing.
            byte[] domainSid = _domainDirectoryEntry.Properties["objectSID"].Value as byte[];

            string domainName;
            AccountType accountType;
            NativeMethods.SidToName(domainSid, out domainName, out accountType);
            _domainName = domainName.ToUpperInvariant();
        }

        /// <summary>
        /// Assign the controller entry directory entry
        /// </summary>
        private void AssignControllerEntry()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("LDAP://");
            sb.Append(_dnsName);
            _directoryEntry = new DirectoryEntry(sb.ToString());

            // RefreshCache binds to the controller now, so an unreachable server fails the
            // constructor instead of the first later query.
            _directoryEntry.RefreshCache();
        }

        /// <summary>
        /// Resolve the local domain
        /// </summary>
        /// <param name="computerDomain"></param>
        /// <param name="targetDomainSid"></param>
        /// <returns></returns>
        private static DomainController ResolveLocalDomain(Domain computerDomain, string targetDomainSid)
        {
            SecurityIdentifier localDomainSid = null;
            using (DirectoryEntry directoryEntry = computerDomain.GetDirectoryEntry())
            {
                localDomainSid = new SecurityIdentifier(directoryEntry.Properties["objectSID"].Value as byte[], 0);
            }
            // SDDL SID strings are compared ignoring case, so callers may pass either case.
            if (targetDomainSid.Equals(localDomainSid.Value, StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // Lookup failures fall through to the trace and return null, letting the
                    // caller try the forest next.
                    DomainController domainController = computerDomain.FindDomainController();
                    return domainController;
                }
                catch (ActiveDirectoryObjectNotFoundException) { }
                catch (ActiveDirectoryOperationException) { }
            }
            GeminiTrace.Verbose(string.Format(CultureInfo.InvariantCulture,
                "No DC found for matching domain sid in local domain: {0}", targetDomainSid));
            return null;
        }

        /// <summary>
        /// Resolve the local forest
        /// </summary>
        /// <param name="computerDomain"></param>
        /// <param name="targetDomainSid"></param>
        /// <returns></returns>
        private static DomainController ResolveLocalForest(Domain computerDomain, string targetDomainSid)
        {
            DomainCollection parentDomains = null;
            try
            {
                // Reading the forest can fail for authentication or network reasons; the domain
                // loop is then skipped and null returned, so trusts are still tried.
                parentDomains = computerDomain.Forest.Domains;
            }
            catch (AuthenticationException) { }
            catch (ActiveDirectoryOperationException) { }
            catch (ActiveDirectoryServerDownException) { }
            catch (ActiveDirectoryObjectNotFoundException) { }

            if (parentDomains != null)
            {
                foreach (Domain domain in parentDomains)
                {
                    try
                    {
                        using (DirectoryEntry directoryEntry = domain.GetDirectoryEntry())
                        {
                            SecurityIdentifier candidateDomainSid = new SecurityIdentifier(directoryEntry.Properties["objectSID"].Value as byte[], 0);
                            if (targetDomainSid.Equals(candidateDomainSid.Value, StringComparison.OrdinalIgnoreCase))
                            {
                                // The first domain whose objectSID matches wins; a domain that
                                // throws is skipped and the loop goes on to the next.
                                return domain.FindDomainController();
                            }
                        }
                    }
                    catch (ActiveDirectoryOperationException) { }
                    catch (ActiveDirectoryServerDownException) { }
                    catch (ActiveDirectoryObjectNotFoundException) { }
                }
            }
            GeminiTrace.Verbose(string.Format(CultureInfo.InvariantCulture,
                "No DC found for matching domain sid in local forest: {0}", targetDomainSid));
            return null;

        }

        /// <summary>
        /// Resolve trusted domain
        /// </summary>
        /// <param name="localDomain"></param>
        /// <param name="targetDomainSid"></param>
        /// <returns></returns>
        private static DomainController ResolveTrustedDomains(Domain localDomain, string targetDomainSid)
        {
            string targetDomainDnsName = null;
            targetDomainDnsName = ResolveTargetDnsNameFromDomainTrusts(localDomain, targetDomainSid);
            // Domain trusts are checked before forest trusts; forest trusts are only read when no
            // direct trust matched.
            if (string.IsNullOrEmpty(targetDomainDnsName))
            {
                targetDomainDnsName = ResolveTargetDnsNameFromForestTrusts(localDomain, targetDomainSid);
            }

            if (!String.IsNullOrEmpty(targetDomainDnsName))
            {
                try
                {
                    using (Domain targetDomain = Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, targetDomainDnsName)))
                    {
                        // The returned controller outlives the using block that disposes the
                        // Domain; the constructor reads only its Name and Domain.
                        return targetDomain.FindDomainController();
                    }
                }
                catch (AuthenticationException) { }
                catch (ActiveDirectoryObjectNotFoundException) { }
                catch (PlatformNotSupportedException) { }
                catch (ActiveDirectoryOperationException) { }
                catch (ActiveDirectoryServerDownException) { }
                catch (UnauthorizedAccessException) { }
            }

            GeminiTrace.Warning(string.Format(CultureInfo.InvariantCulture,
                                                    "Error finding external domain controller for domain {0}.", targetDomainSid));
            return null;
        }

        /// <summary>
        /// Resolve DNS target name from domain trust
        /// </summary>
        /// <param name="localDomain"></param>
        /// <param name="targetDomainSid"></param>
        /// <returns></returns>
        private static string ResolveTargetDnsNameFromDomainTrusts(Domain localDomain, string targetDomainSid)
        {
            TrustRelationshipInformationCollection allTrustRelationships = null;
            try
            {
                allTrustRelationships = localDomain.GetAllTrustRelationships();
                if (allTrustRelationships != null && allTrustRelationships.Count > 0)
                {
                    return GetDomainDnsFromDomain(targetDomainSid, allTrustRelationships);
                }
            }
            catch (AuthenticationException) { }
            catch (ActiveDirectoryOperationException) { }
            catch (ActiveDirectoryServerDownException) { }
            catch (UnauthorizedAccessException) { }
            GeminiTrace.Verbose(string.Format(CultureInfo.InvariantCulture,
                "No Domain with match sid found in local domain trusts: {0}", targetDomainSid));
            return null;

        }

        /// <summary>
        /// Resolve the DNS target name from forest trust
        /// </summary>
        /// <param name="localDomain"></param>
        /// <param name="targetDomainSid"></param>
        /// <returns></returns>
        private static string ResolveTargetDnsNameFromForestTrusts(Domain localDomain, string targetDomainSid)
        {
            TrustRelationshipInformationCollection allTrustRelationships = null;
            try
            {
                allTrustRelationships = localDomain.Forest.GetAllTrustRelationships();
                if (allTrustRelationships != null && allTrustRelationships.Count > 0)
                {
                    return GetDomainDnsFromForest(targetDomainSid, allTrustRelationships);
                }
            }
            catch (AuthenticationException) { }
            catch (ActiveDirectoryOperationException) { }
            catch (ActiveDirectoryServerDownException) { }
            catch (UnauthorizedAccessException) { }
            GeminiTrace.Verbose(string.Format(CultureInfo.InvariantCulture,
                "No Domain with match sid found in local forest trusts: {0}", targetDomainSid));
            return null;
        }

        /// <summary>
        /// Determine the possible DNS name for the target domain
        /// </summary>
        /// <param name="domainSid"></param>
        /// <param name="allTrustRelationships">The Domain trust relationships for the local domain</param>
        /// <returns>Return the most likely DNS name of the target domain.</returns>
        private static string GetDomainDnsFromDomain(string domainSid, TrustRelationshipInformationCollection allTrustRelationships)
        {
            // Each trusted domain is contacted in turn to read its SID, so the cost grows with the
            // number of trusts and unreachable ones only log a warning.
            foreach (object trustedDomainObject in allTrustRelationships)
            {
                TrustRelationshipInformation trustRelationship = trustedDomainObject as TrustRelationshipInformation;

                // this should never happen
                if (string.IsNullOrEmpty(trustRelationship?.TargetName))
                {
                    continue;
                }

                try
                {
                    using (Domain trustedDomain = Domain.GetDomain(new DirectoryContext(DirectoryContextType.Domain, trustRelationship.TargetName)))
                    {
                        if (GetDomainSid(trustedDomain).Equals(domainSid, StringComparison.OrdinalIgnoreCase))
                        {
                            return trustRelationship.TargetName;
                        }
                    }
                }
                catch (AuthenticationException) { }
                catch (ActiveDirectoryObjectNotFoundException) { }
                catch (PlatformNotSupportedException) { }
                catch (ActiveDirectoryOperationException) { }
                catch (ActiveDirectoryServerDownException) { }
                catch (UnauthorizedAccessException) { }
                GeminiTrace.Warning(string.Format(CultureInfo.InvariantCulture,
                                                        "Could not reach trusted domain '{0}'.", trustRelationship.TargetName));
            }
            return null;
        }

        private static string GetDomainDnsFromForest(string domainSid, TrustRelationshipInformationCollection allTrustRelationshipsForest)
        {
            foreach (object trustedDomainObject in allTrustRelationshipsForest)
            {
                ForestTrustRelationshipInformation forestTrustRelationship = trustedDomainObject as ForestTrustRelationshipInformation;

                if (forestTrustRelationship != null)
                {
                    ForestTrustDomainInfoCollection trustedDomains;
                    try
                    {
                        trustedDomains = forestTrustRelationship.TrustedDomainInformation;
                    }
                    catch (ActiveDirectoryOperationException)
                    {
                        continue;
                    }

                    if (trustedDomains != null)
                    {
                        // Each trusted domain inside a forest trust is matched by the SID the
                        // trust reports, without contacting that domain.
                        foreach (object trustedDomainObject2 in forestTrustRelationship.TrustedDomainInformation)
                        {
                            ForestTrustDomainInformation trustedDomain = trustedDomainObject2 as ForestTrustDomainInformation;
                            if (trustedDomain != null
                                && trustedDomain.DomainSid.Equals(domainSid, StringComparison.OrdinalIgnoreCase))
                            {
                                return trustedDomain.DnsName;
                            }
                        }
                    }
                }
            }
            return null;
        }

        private static string GetDomainSid(Domain domain)
        {
            // The directory entry built here is never disposed.
            return new SecurityIdentifier(domain.GetDirectoryEntry().Properties["objectSID"].Value as byte[], 0).Value;
        }

        /// <summary>
        /// Cache collection of trusted domains for the local domain - this could be the local machine, domain, or maybe a forest
        /// </summary>
        private static volatile Dictionary<string, DomainProperties> _domainSids = new Dictionary<string, DomainProperties>();

        // lock object to synchronize object instantiation
        private static object _domainPropertiesLock = new object();

        /// <summary>
        /// Retrieves the cached domain properties based on the Sid of the user account.
        /// </summary>
        internal static DomainProperties GetDomainProperties(string domainSid, bool forceReconnect)
        {
            DomainProperties domainProp;

            //Fast lock-free pass to see if the domain exists; writers replace the dictionary instead of changing it
            if (!forceReconnect && _domainSids.TryGetValue(domainSid, out domainProp))
            {
                return domainProp;
            }

            lock (_domainPropertiesLock)
            {
                // A forced reconnect replaces the cached instance without disposing the old one,
                // since other callers may still hold it.
                if (forceReconnect || !_domainSids.TryGetValue(domainSid, out domainProp))
                {
                    domainProp = new DomainProperties(domainSid);
                    // The key is the SID as passed in, so a lookup whose case differs from an
                    // earlier one gets its own cache entry.
                    Dictionary<string, DomainProperties> updated = new Dictionary<string, DomainProperties>(_domainSids);
                    updated[domainProp.DomainSid] = domainProp;
                    _domainSids = updated;
                }
                return domainProp;
            }
        }

        /// <summary>
        /// Retrieves the cached domain properties based on the binary Sid of the user account.
        /// </summary>
        /// <param name="binarySid">Domain-relative binary SID encapsulated in a SecurityIdentifier object.</param>
        /// <returns>Domain-relative processed SID</returns>
        internal static DomainProperties GetDomainProperties(byte[] binarySid)
        {
            // The input must be the domain's SID; a full account SID would give a key that matches
            // no domain.
            SecurityIdentifier sidObj = new SecurityIdentifier(binarySid, 0);
            return GetDomainProperties(sidObj.Value, false);
        }

        /// <summary>
        /// Clears the static reference to all known domain properties.
        /// </summary>
        internal static void ClearDomainProperties()
        {
            Dictionary<string, DomainProperties> tmpDictionary;
            lock (_domainPropertiesLock)
            {
                // The dictionary is swapped under the lock and the old instances are disposed
                // outside it, so lookups are not blocked while directory handles close.
                tmpDictionary = _domainSids;
                //  Create a new dictionary
                _domainSids = new Dictionary<string, DomainProperties>();
            }
            //  Dispose old references
            foreach (DomainProperties dp in tmpDictionary.Values)
            {
                dp.Dispose();
            }
        }

        /// <summary>
        /// Clears the static cache of DomainProperties
        /// </summary>
        /// <param name="domainSid"></param>
        internal static void ClearDomainProperties(string domainSid)
        {
            lock (_domainPropertiesLock)
            {
                DomainProperties domainProp;

                if (_domainSids.TryGetValue(domainSid, out domainProp))
                {
                    // Removing the entry and disposing it both happen inside the lock, so no new
                    // lookup can get this instance once removal starts.
                    using (domainProp)
                    {
                        Dictionary<string, DomainProperties> updated = new Dictionary<string, DomainProperties>(_domainSids);
                        updated.Remove(domainProp.DomainSid);
                        _domainSids = updated;
                    }
                }
            }
        }

        /// <summary>
        /// Translates the binary SID to a string representation of an ADSI recognized path.
        /// This allows us to properly bind against objects that may exist on 
        /// different domains instead of simply searching for the object on
        /// the cached directory entry.
        /// </summary>
        internal string ADSIPathFromSID(byte[] binarySid)
        {
            CheckDisposed();
            StringBuilder path = new StringBuilder();
            path.Append("LDAP://");
            path.Append(_dnsName);
            path.Append("/<SID=");
            // The binary SID is written as uppercase hex pairs, e.g. bytes 01 05 give
            // "<SID=0105>", the form ADSI accepts for binding by SID.
            for (int i = 0; i < binarySid.Length; ++i)
            {
                path.Append(binarySid[i].ToString("X2", CultureInfo.InvariantCulture));
            }
            path.Append(">");
            return path.ToString();
        }

        private void CheckDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("DomainProperties");
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Perform a dispose of the object.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose of the managed and unmanaged resources
                //
                if (_domainDirectoryEntry != null)
                {
                    _domainDirectoryEntry.Dispose();
                    _domainDirectoryEntry = null;
                }

                if (_directoryEntry != null)
                {
                    _directoryEntry.Dispose();
                    _directoryEntry = null;
                }
            }

            // This is set even when disposing is false, so later property access throws
            // ObjectDisposedException.
            _disposed = true;
        }

        #endregion

        /// <summary>
        /// Domain Name (Display) of the domain - e.g. COMPANY-NAME
        /// </summary>
        private string _domainName;

        /// <summary>
        /// Domain SID
        /// </summary>
        private string _domainSid;

        /// <summary>
        /// DNS Name of the domain
        /// </summary>
        private string _dnsName;

        /// <summary>
        /// Domain Directory Entry of the domain where the account resided - cached for efficiency.
        /// </summary>
        private DirectoryEntry _domainDirectoryEntry;

        /// <summary>
        /// The last resolved directory entry - used as a cache for resolving sids in its domain
        /// </summary>
        private DirectoryEntry _directoryEntry;

        /// <summary>
        /// To determine if the object has been disposed
        /// </summary>
        private bool _disposed;
    }
}
