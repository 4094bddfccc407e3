using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Globalization;
using System.Security.Principal;
using System.Text;

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Maintaines domain properties and is used to translate sid to ADSI path.
    /// </summary>
    internal class DomainProperties : IDisposable
    {
        private string _domainName;
        private string _domainSid;
        private string _dnsName;
        private DirectoryEntry _domainDirectoryEntry;
        private DirectoryEntry _directoryEntry;
        private bool _disposed;
        /// <summary>
        /// The dictionaries are never changed after they are published. Writers build a copy under
        /// the lock and swap the reference, so readers can look up without locking.
        /// </summary>
        private static volatile Dictionary<string, DomainProperties> _domainNames =
            new Dictionary<string, DomainProperties>();
        private static volatile Dictionary<string, DomainProperties> _domainSids =
            new Dictionary<string, DomainProperties>();
        /// <summary>
        /// Serialises building and swapping the dictionaries. Disposing old entries happens outside
        /// it.
        /// </summary>
        private static object _domainPropertiesLock = new object();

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

        internal DirectoryEntry DirectoryEntry
        {
            get
            {
                CheckDisposed();
                // Each call returns a new entry that the caller must dispose. The cached entry
                // itself is never handed out.
                return new DirectoryEntry(_directoryEntry.Path);
            }
        }

        /// <param name="domain">Name of the domain to collect information about.</param>
        internal DomainProperties(string domain)
        {
            _domainName = domain;

            // Connect to *a* domain controller from the domain name
            DirectoryContext context =
                new DirectoryContext(DirectoryContextType.Domain,
                    _domainName);

            DomainController foundDomainController = null;

            try
            {
                foundDomainController = DomainController.FindOne(context);
            }
            catch (Exception)
            {
                // We do not want to break here if there is no domain controller.
            }
            if (foundDomainController == null)
            {
                // Any failure to find a controller, including the exception caught above, ends up
                // as this one exception.
                throw new Exception(string.Format(CultureInfo.InvariantCulture,
                    "Domain controller non existing: {0}",
                    domain));
            }

            _dnsName = foundDomainController.Name;
            // Sometimes active directory doesn't return domain for the domain controller.
            if (foundDomainController.Domain != null)
            {
                _domainDirectoryEntry = foundDomainController.Domain.GetDirectoryEntry();
            }
            if (_domainDirectoryEntry == null)
            {
                throw new Exception(string.Format(CultureInfo.InvariantCulture,
                    "Domain controller entry is null for domain: {0}",
                    domain));
            }

            // Close the dc object
            foundDomainController.Dispose();

            // Binary domain SID
            SecurityIdentifier sid =
                new SecurityIdentifier(
                    _domainDirectoryEntry.Properties["objectSid"].Value as byte[], 0);
            // Stored as an S-1-... string so it matches the key used by
            // GetDomainProperties(byte[]).
            _domainSid = sid.Value;

            // Create the base string to query DCs with
            StringBuilder domain_controller_base = new StringBuilder();
            domain_controller_base.Append("LDAP://");
            domain_controller_base.Append(_dnsName);
            _directoryEntry = new DirectoryEntry(domain_controller_base.ToString());
            // Binds now, so a controller that cannot be reached fails while the object is being
            // built instead of during a later query.
            _directoryEntry.RefreshCache();
            _disposed = false;
        }

        /// <summary>
        /// Gets DomainProperties for the specified domain name.
        /// </summary>
        /// <param name="domain">Name of the domain to retrieve properties about.</param>
        /// <returns>DomainProperties for the passed domain name. If domain name does not exist an
        /// exeption will be thrown.</returns>
        internal static DomainProperties GetDomainProperties(string domain)
        {
            // Lock-free read of the current snapshot. It is checked again under the lock, so two
            // threads never both build the same domain.
            if (_domainNames.TryGetValue(domain, out var domainProperties))
            {
                return domainProperties;
            }

            lock (_domainPropertiesLock)
            {
                if (!_domainNames.TryGetValue(domain, out domainProperties))
                {
                    domainProperties = new DomainProperties(domain);

                    // to keep lock free we need to use temp dictionary.
                    var domainNames = new Dictionary<string, DomainProperties>(_domainNames)
                            {
                                [domainProperties.DomainName] = domainProperties
                            };
                    var domainSids = new Dictionary<string, DomainProperties>(_domainSids) {[domainProperties.DomainSid] = domainProperties};
                    _domainNames = domainNames;
                    _domainSids = domainSids;
                }

                return domainProperties;
            }
        }

        /// <summary>
        /// Gets DomainProperties for a SID.
        /// </summary>
        /// <returns>DomainProperties for the domain of the SID. If domain name does not exist an
        /// exeption will be thrown.</returns>
        internal static DomainProperties GetDomainProperties(byte[] binarySid)
        {
            // Expects the SID of the domain itself, which is the key the cache uses.
            var sid = new SecurityIdentifier(binarySid, 0).Value;
            if (_domainSids.TryGetValue(sid, out var domainProperties))
            {
                return domainProperties;
            }

            lock (_domainPropertiesLock)
            {
                if (!_domainSids.TryGetValue(sid, out domainProperties))
                {
                    // We ignore the account type because GetDomainProperties should only be used to get the
                    // parent domain, not actually necessary to query account but checking something.
                    NativeMethods.SidToName(binarySid, out var domain, out _);

                    domainProperties = new DomainProperties(domain);
                    var domainNames = new Dictionary<string, DomainProperties>(_domainNames)
                            {
                                [domainProperties.DomainName] = domainProperties
                            };
                    var domainSids = new Dictionary<string, DomainProperties>(_domainSids)
                            {
                                [domainProperties.DomainSid] = domainProperties
                            };
                    _domainNames = domainNames;
                    _domainSids = domainSids;
                }

                return domainProperties;
            }
        }

        /// <summary>
        /// Clears the domain cache.
        /// </summary>
        internal static void ClearDomainProperties()
        {
            Dictionary<string, DomainProperties> oldDomainNames;
            lock (_domainPropertiesLock)
            {
                // Other threads may still hold entries from the old maps. They get
                // ObjectDisposedException once disposal below runs.
                oldDomainNames = _domainNames;
                _domainNames = new Dictionary<string, DomainProperties>();
                _domainSids = new Dictionary<string, DomainProperties>();
            }

            // Do the disposal outside the lock
            foreach (DomainProperties entry in oldDomainNames.Values)
            {
                entry.Dispose();
            }
        }

        /// <summary>
        /// Clear the entries for a single domain in the domain cache.
        /// </summary>
        internal static void ClearDomainProperties(string domain)
        {
            DomainProperties domainProperties;
            lock (_domainPropertiesLock)
            {
                if (_domainNames.TryGetValue(domain, out domainProperties))
                {
                    // Copies the map without the removed entry, so readers of the old snapshot are
                    // never affected by the removal.
                    var domainNames = new Dictionary<string, DomainProperties>(_domainNames)
                            {
                                [domainProperties.DomainName] = domainProperties
                            };
                    domainNames.Remove(domainProperties.DomainName);
                    var domainSids = new Dictionary<string, DomainProperties>(_domainSids)
                            {
                                [domainProperties.DomainSid] = domainProperties
                            };
                    domainSids.Remove(domainProperties.DomainSid);

                    _domainNames = domainNames;
                    _domainSids = domainSids;
                }
            }

            // Do the disposal outside the lock
            domainProperties?.Dispose();
        }
        /// <summary>
        /// Gets the ADSI path from a binary SID
        /// </summary>
        /// <param name="binarySid">binary SID</param>
        /// <returns>ADSI path</returns>
        internal string ADSIPathFromSID(byte[] binarySid)
        {
            // Each byte becomes two uppercase hex digits, for example bytes 01 05 give "0105",
            // which is the hex SID form used in a <SID=...> path.
            CheckDisposed();
            StringBuilder search = new StringBuilder();
            search.Append("LDAP://");
            search.Append(_dnsName);
            search.Append("/<SID=");

            for (var i = 0; i < binarySid.Length; i++)
            {
                search.Append(binarySid[i].ToString("X2",
                    CultureInfo.InvariantCulture));
            }
            search.Append(">");
            return search.ToString();
        }

        /// <summary>
        /// Gets the ADSI path from a SID.
        /// </summary>
        /// <param name="sid">SID</param>
        /// <returns>ADSI path</returns>
        internal string ADSIPathFromSID(string sid)
        {
            // Takes the string form as it is, for example S-1-5-21-..., with no conversion.
            CheckDisposed();
            StringBuilder search = new StringBuilder();
            search.Append("LDAP://");
            search.Append(_dnsName);
            search.Append("/<SID=");
            search.Append(sid);
            search.Append(">");
            return search.ToString();
        }

        /// <summary>
        /// Have to check if disposed because static properties and may get long
        /// strings of calls after another.
        /// </summary>
        private void CheckDisposed()
        {
            // Entries can be disposed by a cache clear while another thread still holds them, so
            // every public member checks first.
            if (_disposed)
            {
                throw new ObjectDisposedException("DomainProperties");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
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
                    // Only set when disposing is true, so a finalizer-style call leaves the object
                    // usable.
                    _disposed = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
