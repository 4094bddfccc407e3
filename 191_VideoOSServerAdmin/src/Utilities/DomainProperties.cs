/*
 * Resolves a Windows domain to a domain controller, the domain's directory entry, the domain SID
 * string and an LDAP root bound to that controller. One instance per domain is cached in two
 * process-wide dictionaries, keyed by name and by SID and guarded by a single lock. Callers get
 * instances through the static GetDomainProperties overloads rather than the constructor, so
 * repeated lookups reuse the same connections. The clear methods drop instances from the maps and
 * dispose them, after which every property throws ObjectDisposedException. ADSIPathFromSID turns a
 * binary SID into an LDAP SID-bind path on the same controller.
 */
using System;
using System.DirectoryServices;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.DirectoryServices.ActiveDirectory;
using System.Globalization;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// These values are used in filters to search for users/groups
    /// </summary>
    class DomainProperties : IDisposable
    {
        /// <summary>
        /// Guards both dictionaries; every read or write of them, including swapping them out in
        /// ClearDomainProperties, takes this lock.
        /// </summary>
        static object _domainPropertiesLock = new object();
        /// <summary>
        /// Keyed by the domain string given to the constructor, using the dictionary's default
        /// case-sensitive comparer, so names that differ only in case get separate entries.
        /// </summary>
        static Dictionary<string, DomainProperties> _domainNames = new Dictionary<string, DomainProperties>();
        /// <summary>
        /// Keyed by the domain SID in string form and filled together with the name map, so both
        /// lookups find the same instance.
        /// </summary>
        static Dictionary<string, DomainProperties> _domainSids = new Dictionary<string, DomainProperties>();

        internal string DomainName { get { CheckDisposed(); return _domainName; } }
        internal string DomainSid { get { CheckDisposed(); return _domainSid; } }
        internal string DnsName { get { CheckDisposed(); return _dnsName; } }

        internal DirectoryEntry DomainDirectoryEntry { get { CheckDisposed(); return _domainDirectoryEntry; } }
        /// <summary>
        /// Each call builds a new DirectoryEntry from the cached path, so the caller owns the
        /// returned object and the cached _directoryEntry is never handed out.
        /// </summary>
        internal DirectoryEntry DirectoryEntry { get { CheckDisposed(); return new DirectoryEntry(_directoryEntry.Path); } }

        string _domainName;
        string _domainSid;
        string _dnsName;

        DirectoryEntry _domainDirectoryEntry;
        DirectoryEntry _directoryEntry;

        bool _disposed;


        internal DomainProperties(string domain)
        {
            _domainName = domain;

            DirectoryContext serviceContext = new DirectoryContext(DirectoryContextType.Domain, _domainName);
            DomainController controller = null;
            try
            {
                // Any lookup failure is swallowed here and reported below as
                // ActiveDirectoryObjectNotFoundException naming the domain.
                controller = DomainController.FindOne(serviceContext);
            }
            catch (Exception)
            {
            }
            if (controller == null)
            {
                throw new ActiveDirectoryObjectNotFoundException(domain);
            }
            _dnsName = controller.Name;
            if (controller.Domain != null)
            {
                _domainDirectoryEntry = controller.Domain.GetDirectoryEntry();
            }

            if (_domainDirectoryEntry == null)
            {
                throw new ActiveDirectoryObjectNotFoundException(domain);
            }
            controller.Dispose();

            // The domain object's objectSid holds the binary domain SID, and Value gives its
            // string form, which keys _domainSids.
            SecurityIdentifier sidUser = new SecurityIdentifier(_domainDirectoryEntry.Properties["objectSid"].Value as byte[], 0);
            _domainSid = sidUser.Value;

            StringBuilder path = new StringBuilder();
            path.Append("LDAP://");
            path.Append(_dnsName);
            _directoryEntry = new DirectoryEntry(path.ToString());
            // RefreshCache loads the entry's properties, which forces the bind, so an unreachable
            // controller fails here in the constructor rather than at first use.
            _directoryEntry.RefreshCache();
            _disposed = false;
        }

        // Use static methods to get a DomainProperties object. This is done to lazy-load the DomainProperties and
        // cache them for use later. Sometimes a user is added before the corresponding search root.
        // We don't want to keep creating DomainProperty objects for the same domain
        internal static DomainProperties GetDomainProperties(string domain)
        {
            DomainProperties dp;
            bool found;
            // A first lookup under the lock; it is repeated under the lock before anything
            // is created.
            lock (_domainPropertiesLock)
            {
                found = _domainNames.TryGetValue(domain, out dp);
            }
            if (found)
            {
                return dp;
            }
            else
            {
                lock (_domainPropertiesLock)
                {
                    if (!_domainNames.TryGetValue(domain, out dp))
                    {
                        // Construction runs inside the lock, so other lookups wait while a
                        // controller is located; if it throws, nothing is cached and the exception
                        // reaches the caller.
                        dp = new DomainProperties(domain);
                        _domainNames[dp.DomainName] = dp;
                        _domainSids[dp.DomainSid] = dp;
                    }
                    return dp;

                }
            }
        }

        internal static DomainProperties GetDomainProperties(byte[] binarySid)
        {
            DomainProperties dp;
            // The key is the full string form of binarySid, so a hit needs it to equal a cached
            // domain SID; otherwise the domain name is resolved from it with
            // NativeMethods.SidToName and a new instance is built and cached under its domain SID.
            string sid = new SecurityIdentifier(binarySid, 0).Value;
            bool found;
            lock (_domainPropertiesLock)
            {
                found = _domainSids.TryGetValue(sid, out dp);
            }
            if (found)
            {
                return dp;
            }
            else
            {
                lock (_domainPropertiesLock)
                {
                    if (!_domainSids.TryGetValue(sid, out dp))
                    {
                        string domain;
                        AccountType unusedAccountType;

                        NativeMethods.SidToName(binarySid, out domain, out unusedAccountType);
                        dp = new DomainProperties(domain);
                        _domainNames[dp.DomainName] = dp;
                        _domainSids[dp.DomainSid] = dp;
                    }
                    return dp;
                }
            }
        }

        internal static void ClearDomainProperties()
        {
            Dictionary<string, DomainProperties> values;
            lock (_domainPropertiesLock)
            {
                // The maps are swapped under the lock and the old instances are disposed outside
                // it, so later lookups start from empty maps and build fresh instances; disposing
                // the name map's values reaches every instance, because each one is added to both
                // maps together.
                values = _domainNames;
                _domainNames = new Dictionary<string, DomainProperties>();
                _domainSids = new Dictionary<string, DomainProperties>();
            }

            foreach (DomainProperties dp in values.Values)
            {
                dp.Dispose();
            }
        }

        internal static void ClearDomainProperties(string domain)
        {
            lock (_domainPropertiesLock)
            {
                DomainProperties dp;
                if (_domainNames.TryGetValue(domain, out dp))
                {
                    // The instance is disposed when the using block ends, still inside the lock
                    // and after both entries are removed.
                    using (dp)
                    {
                        _domainNames.Remove(dp.DomainName);
                        _domainSids.Remove(dp.DomainSid);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a SID to an ADSI path.  
        /// </summary>
        /// <param name="binarySid">sid to convert</param>
        /// <returns>The ADSI path</returns>
        internal string ADSIPathFromSID(byte[] binarySid)
        {
            CheckDisposed();

            StringBuilder path = new StringBuilder();
            path.Append("LDAP://");
            path.Append(_dnsName);
            path.Append("/<SID=");
            // Each byte becomes two uppercase hex digits with no separators, so the bytes {0x01,
            // 0x0A} give "<SID=010A>" after the LDAP host prefix.
            for (int i = 0; i < binarySid.Length; i++)
            {
                path.Append(binarySid[i].ToString("X2", CultureInfo.InvariantCulture));
            }
            path.Append(">");
            return path.ToString();
        }

        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("DomainProperties");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false, the instance is only marked disposed; the DirectoryEntry objects
        /// are released only through Dispose(). Setting _disposed makes every property and
        /// ADSIPathFromSID throw from then on.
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
