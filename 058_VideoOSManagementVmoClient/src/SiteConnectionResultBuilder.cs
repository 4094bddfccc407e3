/*
 * Collects the pieces of a connection attempt step by step, then Build turns them into a
 * SiteConnectionResult. Once a client has been added, the result is a success, and the collected
 * errors and version are left out of it.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    internal class SiteConnectionResultBuilder : ISiteConnectionResultBuilder
    {
        private IVmoClient _vmoClient;
        private ServerVersion _siteVersion;
        /// <summary>
        /// The set compares entries by reference, because SiteAddressWithError defines no equality
        /// of its own; only AddSiteAddressWithError keeps one entry per address.
        /// </summary>
        private HashSet<SiteAddressWithError> _errors = new HashSet<SiteAddressWithError>();

        public void AddAddressesWithInvalidScheme(IEnumerable<System.Uri> addressesWithInvalidScheme)
        {
            addressesWithInvalidScheme?.ToList().ForEach(address =>
            {
                // Each address gets its own new exception object, all with the same message.
                _errors.Add(new SiteAddressWithError(address, new UnsecureConnectionNotAllowedException("Unsecure connection is not allowed!")));
            });
        }

        public void AddVmoClient(IVmoClient vmoClient)
        {
            _vmoClient = vmoClient;
        }

        public void AddSiteAddressWithError(SiteAddressWithError siteAddressWithError)
        {
            // Any stored error for the same address is removed first, so the latest error for each
            // address replaces the earlier one.
            SiteAddressWithError foundSiteAddressWithError = _errors.FirstOrDefault(x => x.ServerAddress.Equals(siteAddressWithError.ServerAddress));

            if (foundSiteAddressWithError != null)
            {
                _errors.Remove(foundSiteAddressWithError);
            }

            _errors.Add(siteAddressWithError);
        }

        public void AddSiteVersion(ServerVersion siteVersion)
        {
            _siteVersion = siteVersion;
        }

        public ISiteConnectionResult Build()
        {
            if (_vmoClient == null)
            {
                return new SiteConnectionResult(_errors, _siteVersion);
            }

            // The success result's address is read from the client's connection, not from any of
            // the recorded error addresses.
            return new SiteConnectionResult(_vmoClient, _vmoClient.ServerConnection.ServerUri);
        }
    }
}
