/*
 * Caches connection details per domain: NT domain name, domain SID string, the domain controller's
 * DNS name, the domain's directory entry and a bound LDAP entry. Instances live in two
 * process-wide dictionaries, one keyed by domain name and one by domain SID, which share the same
 * objects. Lookups read the current dictionary without locking. Creation and removal run under a
 * lock, build a copy, and then assign the copy, so a reader never sees a dictionary being changed.
 * The clear methods drop entries and dispose them, so a caller still holding one gets
 * ObjectDisposedException from its accessors and must fetch a new one.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Interop;
using System.Security.Principal;
using System.DirectoryServices;
using System.Text;
using System.DirectoryServices.ActiveDirectory;
using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Common.UserAuthenticationCache.ActiveDirectory
{
    /// <summary>
    /// This class encapsulates information about an NT domain and
    /// active dircetory domain.
    /// </summary>
    class DomainProperties : IDisposable
    {
        /// <summary>
        /// Guards creation and replacement of the two dictionaries; plain lookups skip it.
        /// </summary>
        static object _domainPropertiesLock = new object();
        /// <summary>
        /// Never modified after assignment: writers fill a copy and then swap the reference, and
        /// volatile makes the new reference visible to lock-free readers.
        /// </summary>
        static volatile Dictionary<string, DomainProperties> _domainNames = new Dictionary<string, DomainProperties>();
        /// <summary>
        /// Keyed by the domain SID in string form, so a binary SID must be converted before lookup.
        /// </summary>
        static volatile Dictionary<string, DomainProperties> _domainSids = new Dictionary<string, DomainProperties>();

        string _domainName;             // NT domainname
        string _domainSid;              // NT sid
        string _dnsName;                // DNS domainname
        /// <summary>
        /// Comes from the located controller's Domain object; it also supplies the domain SID and
        /// the root for primary-group searches.
        /// </summary>
        DirectoryEntry _domainDirectoryEntry;   //Domain directory entry
        /// <summary>
        /// Bound once in the constructor and kept open; callers only ever get copies of its path
        /// through the DirectoryEntry property.
        /// </summary>
        DirectoryEntry _directoryEntry;         //DirectoryEntry for querying
        bool _disposed;

        internal string DomainName
        {
            get
            {
                CheckDisposed();
                return _domainName;
            }
        }

        internal string DomainSid
        {
            get
            {
                CheckDisposed();
                return _domainSid;
            }
        }

        internal DirectoryEntry DomainDirectoryEntry
        {
            get
            {
                CheckDisposed();
                return _domainDirectoryEntry;
            }
        }

        /// <summary>
        /// Return a new directory entry that points to the gloabl catalog since we use this for 
        /// querying external domain users.
        /// </summary>
        internal DirectoryEntry DirectoryEntry
        {
            get
            {
                CheckDisposed();
                // A new entry is returned on each call, so the caller owns and disposes it, as
                // QueryIdentity does with using, without closing the cached binding.
                return new DirectoryEntry(_directoryEntry.Path);
            }
        }

        internal DomainProperties(string domain)
        {
            _domainName = domain;
            var props = new DirectoryContext(DirectoryContextType.Domain, _domainName);
            DomainController domainController = null;
                try
                {
                    // Any failure is swallowed so that an unreachable domain and a missing
                    // controller both end in the same exception below.
                    domainController = DomainController.FindOne(props);
                }
                catch (Exception)
                {
                }
                if (domainController == null)
                {
                    throw new Exception(
                        string.Format(CultureInfo.InvariantCulture, "Domain controller non existing: {0}", domain));
                }

                // Every ADSI path built later targets this controller's name, so all queries
                // through this instance go to the same controller.
                _dnsName = domainController.Name;
                if (domainController.Domain != null)
                    _domainDirectoryEntry = domainController.Domain.GetDirectoryEntry();

                if (_domainDirectoryEntry == null)
                {
                    throw new Exception(
                        string.Format(CultureInfo.InvariantCulture, "Domain controller entry is null for domain: {0}",
                            domain));
                }
                // Only the controller's name and its domain entry are kept, so the controller
                // object is released here.
                domainController.Dispose();

                // The domain object's binary objectSid becomes the string key for the SID
                // dictionary.
                var sid = new SecurityIdentifier(_domainDirectoryEntry.Properties["objectSid"].Value as byte[], 0);
                _domainSid = sid.Value;

                //
                // Create a DirectoryEntry to the DNS name
                //
                var adsPath = new StringBuilder();
                adsPath.Append("LDAP://");
                adsPath.Append(_dnsName);

                _directoryEntry = new DirectoryEntry(adsPath.ToString());
                // Forces the bind now, so a bad server makes the constructor throw instead of
                // failing on first use.
                _directoryEntry.RefreshCache();

                //AD binding expensive, so we leave the instance open.
                _disposed = false;
        }
        

        internal static DomainProperties GetDomainProperties(string domain)
        {
            DomainProperties domainProperties;

            // check if we already have the entry
            if (_domainNames.TryGetValue(domain, out domainProperties))
            {
                return domainProperties;
            }

            lock (_domainPropertiesLock)
            {
                // check again once we ke lock
                if (!_domainNames.TryGetValue(domain, out domainProperties))
                {
                    // create new entry
                    domainProperties = new DomainProperties(domain);

                    // add to alias and sid list
                    var domains = new Dictionary<string, DomainProperties>(_domainNames);
                    domains[domainProperties.DomainName] = domainProperties;

                    var sids = new Dictionary<string, DomainProperties>(_domainSids);
                    sids[domainProperties.DomainSid] = domainProperties;

                    _domainNames = domains;
                    _domainSids = sids;
                }

                return domainProperties;
            }
        }

        internal static DomainProperties GetDomainProperties(byte[] binarySid)
        {
            DomainProperties domainProperties;
            // The argument is expected to be a domain SID, since its string form is the dictionary
            // key.
            var domainSid = new SecurityIdentifier(binarySid, 0).Value;

            // check if we already have the entry
            if (_domainSids.TryGetValue(domainSid, out domainProperties))
            {
                return domainProperties;
            }

            lock (_domainPropertiesLock)
            {
                // check again once we ke lock
                if (!_domainSids.TryGetValue(domainSid, out domainProperties))
                {
                    // create new entry
                    string domain;
                    NativeMethods.AccountType accountType;
                    // Resolves the domain name from the SID, because the constructor locates a
                    // controller by name.
                    NativeMethods.SidToName(binarySid, out domain, out accountType);
                    domainProperties = new DomainProperties(domain);

                    // add to alias and sid list
                    var domains = new Dictionary<string, DomainProperties>(_domainNames);
                    domains[domainProperties.DomainName] = domainProperties;

                    var sids = new Dictionary<string, DomainProperties>(_domainSids);
                    sids[domainProperties.DomainSid] = domainProperties;

                    _domainNames = domains;
                    _domainSids = sids;
                }

                return domainProperties;
            }
        }

        internal static void ClearDomainProperties()
        {
            Dictionary<string, DomainProperties> domains;
            lock (_domainPropertiesLock)
            {
                domains = _domainNames;
                // New empty dictionaries are swapped in under the lock, and the old instances are
                // disposed after the lock is released.
                _domainNames = new Dictionary<string, DomainProperties>();
                _domainSids = new Dictionary<string, DomainProperties>();
            }
            foreach (var domainProperty in domains.Values)
            {
                domainProperty.Dispose();
            }
        }

        internal static void ClearDomainProperties(string domain)
        {
            DomainProperties props = null;

            lock (_domainPropertiesLock)
            {
                if (_domainNames.TryGetValue(domain, out props))
                {
                    // Both copies end up without this domain's entries and are then published in
                    // place of the current dictionaries.
                    var domains = new Dictionary<string, DomainProperties>(_domainNames);
                    domains[props.DomainName] = props;
                    domains.Remove(props.DomainName);

                    var sids = new Dictionary<string, DomainProperties>(_domainSids);
                    sids[props.DomainSid] = props;
                    sids.Remove(props.DomainSid);

                    _domainNames = domains;
                    _domainSids = sids;
                }
            }

            //props may be null here
            props?.Dispose();
        }

        internal string ADSIPathFromSID(byte[] binarySid)
        {
            CheckDisposed();

            var adsPath = new StringBuilder();
            adsPath.Append(@"LDAP://");
            adsPath.Append(_dnsName);
            adsPath.Append(@"/<SID=");
            for (var index = 0; index < binarySid.Length; index++)
            {
                adsPath.Append(binarySid[index].ToString("X2", CultureInfo.InvariantCulture));
            }
            adsPath.Append(">");

            return adsPath.ToString();
        }

        internal string ADSIPathFromSID(string sid)
        {
            CheckDisposed();

            var adsPath = new StringBuilder();
            adsPath.Append(@"LDAP://");
            adsPath.Append(_dnsName);
            adsPath.Append(@"/<SID=");
            // The string is inserted unchanged, so it must already be in a form the server accepts
            // inside a SID binding.
            adsPath.Append(sid);
            adsPath.Append(">");

            return adsPath.ToString();
        }

        private void CheckDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("DomainProperties");
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first dispose.
            if (_disposed)
                return;

            if (disposing)
            {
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

                // Dispose() always passes true, so this is reached on every explicit dispose and
                // makes later accessor calls throw.
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
