/*
 * Caches one connection bundle per Active Directory domain: the domain name, domain SID, a domain
 * controller's DNS name, the domain's root entry and an LDAP entry for that controller. Two static
 * dictionaries index the same instances by name and by domain SID. Both are copy-on-write: readers
 * look up entries without locking, and writers build new copies under a lock and swap them in.
 * Clearing the cache disposes the removed instances, so a caller still holding one gets
 * ObjectDisposedException on its next property access.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Globalization;
using System.Text;

using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.ActiveDirectory;
using NativeMethods = VideoOS.EventServer.Common.Infrastructure.ActiveDirectory.NativeMethods;
using System.Security.Principal;

namespace VideoOS.Event.Server.ActiveDirectory
{
    internal class DomainProperties : IDisposable
    {
        private static object _domainPropertiesLock = new object();
        /// <summary>
        /// Volatile references let a lock-free reader always see a complete dictionary.
        /// Dictionaries are never changed after publication; writers replace them wholesale
        /// instead.
        /// </summary>
        private static volatile Dictionary<string, DomainProperties> _domainNames = new Dictionary<string, DomainProperties>();
        private static volatile Dictionary<string, DomainProperties> _domainSids = new Dictionary<string, DomainProperties>();

        private string _domainName;
        private string _domainSid;
        private string _dnsName;
        private DirectoryEntry _domainDirectoryEntry;
        private DirectoryEntry _directoryEntry;

        private bool _disposed;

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
        /// Returns a new DirectoryEntry on the cached path on each call, so the caller owns and
        /// disposes it while the cached entry stays open.
        /// </summary>
        internal DirectoryEntry DirectoryEntry
        {
            get
            {
                CheckDisposed();
                return new DirectoryEntry(_directoryEntry.Path);
            }
        }

        /// <summary>
        /// Contacts the domain at construction time, so a missing controller or unreadable domain
        /// entry fails here with an exception naming the domain.
        /// </summary>
        internal DomainProperties(string domain)
        {
            _domainName = domain;

            DirectoryContext context = new DirectoryContext(DirectoryContextType.Domain, _domainName);
            DomainController domainController = null;
            try
            {
                domainController = DomainController.FindOne(context);
            }
            catch (Exception) { }

            // Any error from FindOne was swallowed above, so every failure to find a controller
            // ends up in this single exception.
            if (domainController == null)
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Domain controller non existing: {0}", domain));

            _dnsName = domainController.Name;

            if (domainController.Domain != null)
                _domainDirectoryEntry = domainController.Domain.GetDirectoryEntry();

            if (_domainDirectoryEntry == null)
                throw new Exception(string.Format(CultureInfo.InvariantCulture, "Domain controller entry is null for domain: {0}", domain));

            domainController.Dispose();

            // The domain SID comes from the objectSid of the domain root entry and serves as the
            // key in _domainSids.
            SecurityIdentifier domainSid = new SecurityIdentifier(_domainDirectoryEntry.Properties["objectSid"].Value as byte[], 0);

            _domainSid = domainSid.Value;

            StringBuilder path = new StringBuilder();
            path.Append("LDAP://");
            path.Append(_dnsName);
            _directoryEntry = new DirectoryEntry(path.ToString());
            // Loading the cache now makes a failed bind to the controller show up during
            // construction rather than on first use.
            _directoryEntry.RefreshCache();

            _disposed = false;
        }

        /// <summary>
        /// A hit needs no lock. On a miss the lookup is repeated under the lock, so two threads
        /// asking for the same new domain build only one instance. Keys use the default
        /// case-sensitive comparer, so names differing only in case get separate instances.
        /// </summary>
        internal static DomainProperties GetDomainProperties(string domain)
        {
            DomainProperties properties;
            if (_domainNames.TryGetValue(domain, out properties))
                return properties;

            lock (_domainPropertiesLock)
            {
                if (!_domainNames.TryGetValue(domain, out properties))
                {
                    properties = new DomainProperties(domain);

                    Dictionary<string, DomainProperties> domainNames;
                    Dictionary<string, DomainProperties> domainSids;

                    // The new instance is added to copies of both dictionaries, and the copies are
                    // published only after both are built.
                    domainNames = new Dictionary<string, DomainProperties>(_domainNames);
                    domainNames[properties.DomainName] = properties;

                    domainSids = new Dictionary<string, DomainProperties>(_domainSids);
                    domainSids[properties.DomainSid] = properties;

                    _domainNames = domainNames;
                    _domainSids = domainSids;
                }
                return properties;
            }
        }

        /// <summary>
        /// The SID's string form is looked up among cached domain SIDs, so a hit happens only when
        /// the given SID equals a cached domain's SID. A miss resolves the domain name from the SID
        /// and builds the instance.
        /// </summary>
        internal static DomainProperties GetDomainProperties(byte[] binarySid)
        {
            DomainProperties properties;
            string sidstring = new SecurityIdentifier(binarySid, 0).Value;
            if (_domainSids.TryGetValue(sidstring, out properties))
                return properties;

            lock (_domainPropertiesLock)
            {
                if (!_domainSids.TryGetValue(sidstring, out properties))
                {
                    string domainName;
                    NativeMethods.AccountType accountType;

                    // Resolves the SID to its domain name so the domain can be built by name, like
                    // the string overload.
                    NativeMethods.SidToName(binarySid, out domainName, out accountType);
                    properties = new DomainProperties(domainName);

                    Dictionary<string, DomainProperties> domainNames;
                    Dictionary<string, DomainProperties> domainSids;

                    domainNames = new Dictionary<string, DomainProperties>(_domainNames);
                    domainNames[properties.DomainName] = properties;

                    domainSids = new Dictionary<string, DomainProperties>(_domainSids);
                    domainSids[properties.DomainSid] = properties;

                    _domainNames = domainNames;
                    _domainSids = domainSids;
                }
                return properties;
            }
        }

        /// <summary>
        /// Replaces both dictionaries with empty ones under the lock, then disposes the old
        /// instances outside it so disposal does not block lookups.
        /// </summary>
        internal static void ClearDomainProperties()
        {
            Dictionary<string, DomainProperties> domainNames;

            lock (_domainPropertiesLock)
            {
                domainNames = _domainNames;
                _domainNames = new Dictionary<string, DomainProperties>();
                _domainSids = new Dictionary<string, DomainProperties>();
            }

            foreach (DomainProperties properties in domainNames.Values)
                properties.Dispose();
        }

        /// <summary>
        /// Publishes copies that no longer contain this domain's name or SID, then disposes the
        /// removed instance after the lock is released.
        /// </summary>
        internal static void ClearDomainProperties(string domain)
        {
            DomainProperties properties = null;

            lock (_domainPropertiesLock)
            {
                if (_domainNames.TryGetValue(domain, out properties))
                {
                    Dictionary<string, DomainProperties> domainNames;
                    Dictionary<string, DomainProperties> domainSids;

                    domainNames = new Dictionary<string, DomainProperties>(_domainNames);
                    domainNames[properties.DomainName] = properties;
                    domainNames.Remove(properties.DomainName);

                    domainSids = new Dictionary<string, DomainProperties>(_domainSids);
                    domainSids[properties.DomainSid] = properties;
                    domainSids.Remove(properties.DomainSid);

                    _domainNames = domainNames;
                    _domainSids = domainSids;
                }
            }
            if (properties != null)
                properties.Dispose();
        }

        /// <summary>
        /// Builds an LDAP path that binds by SID through this domain's controller, writing each
        /// byte as two uppercase hex digits. For bytes 01 05 the suffix is &lt;SID=0105&gt;.
        /// </summary>
        internal string ADSIPathFromSID(byte[] binarySid)
        {
            CheckDisposed();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("LDAP://");
            stringBuilder.Append(_dnsName);
            stringBuilder.Append("/<SID=");
            for (int i = 0; i < binarySid.Length; i++)
            {
                stringBuilder.Append(binarySid[i].ToString("X2", CultureInfo.InvariantCulture));
            }
            stringBuilder.Append('>');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Inserts the SID string unchanged between &lt;SID= and &gt;, without any hex conversion.
        /// </summary>
        internal string ADSIPathFromSID(string sid)
        {
            CheckDisposed();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("LDAP://");
            stringBuilder.Append(_dnsName);
            stringBuilder.Append("/<SID=");
            stringBuilder.Append(sid);
            stringBuilder.Append('>');
            return stringBuilder.ToString();
        }

        private void CheckDisposed()
        {
            if (_disposed)
                throw new ObjectDisposedException("DomainProperties");
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases both cached directory entries and marks the instance disposed, so later
        /// property or path calls throw ObjectDisposedException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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
            }

            _disposed = true;
        }
    }
}
