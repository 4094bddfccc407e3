/*
 * Resolves an Active Directory domain, by name or by SID, into a process-wide cached object. The
 * object holds a domain controller's name, the domain's directory entry and the domain SID string,
 * and builds LDAP paths that bind to objects by SID through that controller. Two static
 * dictionaries index the same instances, one by name and one by SID. Readers use whichever
 * dictionary reference is current without locking, while every change runs under one lock: it
 * copies the dictionaries, edits the copies and swaps the references in. Instances removed from
 * the cache are disposed, after which every member throws ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Globalization;
using System.Security.Principal;
using System.Text;

using VideoOS.Diagnostics.Logging;

namespace VideoOS.Server
{
    internal class DomainProperties : IDisposable
    {
        /// <summary>
        /// Serializes all writers of the two dictionaries; readers never take it.
        /// </summary>
        private static object _domainPropertiesLock = new object();
        /// <summary>
        /// Keyed by DomainName, which is the exact string the instance was built from; the default
        /// string comparer is case-sensitive, so "corp" and "CORP" each build their own instance.
        /// The field is volatile so a reader picking up a swapped-in dictionary also sees the
        /// contents written before it.
        /// </summary>
        private static volatile Dictionary<string, DomainProperties> _domainNames = new Dictionary<string, DomainProperties>();
        /// <summary>
        /// Keyed by the SID string read from the domain object, holding the same instances as the
        /// name dictionary.
        /// </summary>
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

        internal string DnsName
        {
            get
            {
                CheckDisposed();
                return _dnsName;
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
        /// must dispose it while the cached entry stays with this instance; DomainDirectoryEntry,
        /// by contrast, hands out the one shared entry.
        /// </summary>
        internal DirectoryEntry DirectoryEntry
        {
            get
            {
                CheckDisposed();
                return new DirectoryEntry(_directoryEntry.Path);
            }
        }

        #region Constructor/Finalizer/Dispose

        /// <summary>
        /// Contacts the domain, so construction can block on the network. It throws
        /// InvalidDomainException when no controller or domain object is found, and other failures,
        /// such as a failed cache refresh, propagate as thrown.
        /// </summary>
        internal DomainProperties(string domain, ILog logger)
        {
            _domainName = domain;

            // Get a domain controller.
            DirectoryContext context = new DirectoryContext(DirectoryContextType.Domain, _domainName);
            DomainController dc = null;

            try
            {
                dc = DomainController.FindOne(context);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown unchanged; every other failure is only logged,
                // and the null check below turns it into InvalidDomainException.
                throw;
            }
            catch (Exception e)
            {
                logger.LogWarning("Error finding domain controller for domain {0} - {1}.", domain, e.Message);
            }

            if (dc == null)
            {
                throw new InvalidDomainException(domain);
            }

            // Set the DNS name from the found domain controller.
            _dnsName = dc.Name;

            // Retrieve the domain entry
            if (dc.Domain != null)
            {
                _domainDirectoryEntry = dc.Domain.GetDirectoryEntry();
            }

            // If there was no domain, throw an InvalidDomainExcpetion.
            if (_domainDirectoryEntry == null)
            {
                throw new InvalidDomainException(domain);
            }

            // Dispose the domain controller
            dc.Dispose();

            // Retrieve the raw SID from the domain entry.
            byte[] rawSid = _domainDirectoryEntry.Properties["objectSid"].Value as byte[];
            // Offset 0 reads the SID from the first byte of the objectSid value; its Value is the
            // S-1-... string form used as the key in the SID dictionary.
            SecurityIdentifier sid = new SecurityIdentifier(rawSid, 0);

            // Get the string version of the SID
            _domainSid = sid.Value;

            // Build up the general LDAP string with no DN.
            StringBuilder sb = new StringBuilder();
            sb.Append("LDAP://");
            sb.Append(_dnsName);

            // Create the directory entry with our new LDAP path.
            _directoryEntry = new DirectoryEntry(sb.ToString());

            // Refresh the directory cache.  This allows us to validate existance
            // and get properties such as the Root Domain Naming Context, etc.
            _directoryEntry.RefreshCache();

            _disposed = false;
        }

        /// <summary>
        /// Uses the server-wide logger; the overload below holds the caching rules.
        /// </summary>
        internal static DomainProperties GetDomainProperties(string domain)
        {
            return GetDomainProperties(domain, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Server.Instance.Logger));
        }

        internal static DomainProperties GetDomainProperties(string domain, ILog logger)
        {
            DomainProperties domainProperties;

            // Lock-free fast path: reads whatever dictionary reference is current, which no writer
            // mutates after publishing it.
            if (_domainNames.TryGetValue(domain, out domainProperties))
            {
                return domainProperties;
            }

            // A second lookup under the lock catches an instance another thread added between the
            // first check and acquiring the lock, so a name is constructed once while it stays
            // cached.
            lock (_domainPropertiesLock)
            {
                // Check again
                if (!_domainNames.TryGetValue(domain, out domainProperties))
                {
                    // Construction contacts the domain while the lock is held, stalling every
                    // other cache miss and clear; if it throws, the exception leaves the method
                    // and neither dictionary changes.
                    domainProperties = new DomainProperties(domain, logger);
                    // puplicate dictionaries to keep access lock free
                    Dictionary<string, DomainProperties> newDomainNames = new Dictionary<string, DomainProperties>(_domainNames);
                    newDomainNames[domainProperties.DomainName] = domainProperties;
                    Dictionary<string, DomainProperties> newDomainSids = new Dictionary<string, DomainProperties>(_domainSids);
                    newDomainSids[domainProperties.DomainSid] = domainProperties;

                    // The name dictionary is published before the SID dictionary, so for a moment
                    // a reader can find the new instance by name but not yet by SID.
                    _domainNames = newDomainNames;
                    _domainSids = newDomainSids;
                }
                return domainProperties;
            }
        }

        /// <summary>
        /// Uses the server-wide logger; see the overload below.
        /// </summary>
        internal static DomainProperties GetDomainProperties(byte[] binarySid)
        {
            return GetDomainProperties(binarySid, new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Server.Instance.Logger));
        }

        internal static DomainProperties GetDomainProperties(byte[] binarySid, ILog logger)
        {
            DomainProperties domainProperties;

            // A malformed array makes SecurityIdentifier throw here, before any lock is taken.
            SecurityIdentifier sid = new SecurityIdentifier(binarySid, 0);
            string strSID = sid.Value;

            if (_domainSids.TryGetValue(strSID, out domainProperties))
            {
                return domainProperties;
            }

            lock (_domainPropertiesLock)
            {
                // Check again
                if (!_domainSids.TryGetValue(strSID, out domainProperties))
                {
                    string name;
                    AccountType type;
                    // On a miss the SID is turned into a name through NativeMethods.SidToName and
                    // the instance is built from that name. It is then stored under the SID read
                    // from the domain object, not under strSID, and under that name, replacing any
                    // entry already there.
                    NativeMethods.SidToName(binarySid, out name, out type);
                    domainProperties = new DomainProperties(name, logger);
                    Dictionary<string, DomainProperties> newDomainNames = new Dictionary<string, DomainProperties>(_domainNames);
                    newDomainNames[domainProperties.DomainName] = domainProperties;
                    Dictionary<string, DomainProperties> newDomainSids = new Dictionary<string, DomainProperties>(_domainSids); 
                    newDomainSids[domainProperties.DomainSid] = domainProperties;

                    _domainNames = newDomainNames;
                    _domainSids = newDomainSids;
                }
                return domainProperties;
            }
        }

        /// <summary>
        /// Swaps in empty dictionaries under the lock and disposes the old instances after
        /// releasing it. Code still holding a reference obtained earlier gets
        /// ObjectDisposedException from then on.
        /// </summary>
        internal static void ClearDomainProperties()
        {
            Dictionary<string, DomainProperties> oldDomainNames;

            lock (_domainPropertiesLock)
            {
                oldDomainNames = _domainNames;
                _domainNames = new Dictionary<string, DomainProperties>();
                _domainSids = new Dictionary<string, DomainProperties>();
            }
            // Only instances reachable through the name dictionary are disposed.
            foreach (DomainProperties dp in oldDomainNames.Values)
            {
                dp.Dispose();
            }
        }

        /// <summary>
        /// Does nothing when the name is not cached. Otherwise it removes the instance from copies
        /// of both dictionaries, publishes the copies, and disposes the instance outside the lock.
        /// </summary>
        internal static void ClearDomainProperties(string domain)
        {
            DomainProperties domainProperties = null;
            lock (_domainPropertiesLock)
            {
                if (_domainNames.TryGetValue(domain, out domainProperties))
                {
                    // puplicate dictionaries to keep access lock free
                    Dictionary<string, DomainProperties> newDomainNames = new Dictionary<string, DomainProperties>(_domainNames);
                    newDomainNames[domainProperties.DomainName] = domainProperties;
                    newDomainNames.Remove(domainProperties.DomainName);
                    Dictionary<string, DomainProperties> newDomainSids = new Dictionary<string, DomainProperties>(_domainSids);
                    newDomainSids[domainProperties.DomainSid] = domainProperties;
                    newDomainSids.Remove(domainProperties.DomainSid);

                    _domainNames = newDomainNames;
                    _domainSids = newDomainSids;
                }
            }
            if (domainProperties != null)
            {
                domainProperties.Dispose();
            }
        }

        #endregion

        #region ADSI Path Building and Verification

        internal string ADSIPathFromSID(byte[] binarySid)
        {
            CheckDisposed();

            StringBuilder sb = new StringBuilder();
            sb.Append("LDAP://");
            sb.Append(_dnsName);
            sb.Append("/<SID=");
            for (int i = 0; i < binarySid.Length; i++)
                sb.Append(binarySid[i].ToString("X2", CultureInfo.InvariantCulture));
            sb.Append(">");

            return sb.ToString();
        }

        /// <summary>
        /// Inserts the SID text unchanged, with no format check.
        /// </summary>
        internal string ADSIPathFromSID(string sid)
        {
            CheckDisposed();

            StringBuilder sb = new StringBuilder();
            sb.Append("LDAP://");
            sb.Append(_dnsName);
            sb.Append("/<SID=");
            sb.Append(sid);
            sb.Append(">");

            return sb.ToString();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Called first by every property and path builder, so none of them reads a field after
        /// Dispose has cleared it.
        /// </summary>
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
        /// A second call finds both entries already null and only sets the flag again; with
        /// disposing false only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // free managed resources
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
        #endregion
    }
}
