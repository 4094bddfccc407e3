/*
 * Sorts a site's server URLs by scheme against the site's AllowUnsecure flag, and separately picks
 * out its plain-HTTP addresses; ValidateSchemas asks IsAddressSchemeAllowed about each address.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    internal class SiteAddressValidator : ISiteAddressValidator
    {
        public (IEnumerable<Uri>, IEnumerable<Uri>) ValidateSchemas(ISiteConnectionInfoBase siteConnectionInfo)
        {
            List<Uri> valid = new List<Uri>();
            List<Uri> invalid = new List<Uri>();

            // If the info, the site or the address list is missing, the chain does nothing, so
            // both returned lists come back empty rather than null. ToList is needed because
            // ForEach exists only on List.
            siteConnectionInfo?.Site?.Addresses?
                            .Select(x => x.ServerUrl)
                            .ToList()
                            .ForEach(address =>
                            {
                                if (IsAddressSchemeAllowed(address, siteConnectionInfo.AllowUnsecure))
                                {
                                    valid.Add(address);
                                }
                                else
                                {
                                    invalid.Add(address);
                                }
                            });

            return (valid, invalid);
        }

        /// <summary>
        /// The scheme match ignores case. HTTPS always passes, HTTP passes only when allowHttp is
        /// true, and any other scheme, such as ftp, fails either way.
        /// </summary>
        public bool IsAddressSchemeAllowed(Uri address, bool allowHttp)
        {
            if (Uri.UriSchemeHttps.Equals(address.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return Uri.UriSchemeHttp.Equals(address.Scheme, StringComparison.OrdinalIgnoreCase) && allowHttp;
        }

        public IEnumerable<Uri> FilterHttpAddresses(ISiteConnectionInfoBase siteConnectionInfo)
        {
            // Unlike ValidateSchemas, a missing info, site or address list yields null here
            // instead of an empty sequence.
            if (siteConnectionInfo == null)
            {
                return null;
            }

            if (siteConnectionInfo.Site == null)
            {
                return null;
            }

            if (siteConnectionInfo.Site.Addresses == null)
            {
                return null;
            }

            // The Where is lazy, so the filter runs again each time the caller enumerates the
            // result.
            return siteConnectionInfo.Site.Addresses
                            .Select(x => x.ServerUrl)
                            .Where(a => Uri.UriSchemeHttp.Equals(a.Scheme, StringComparison.OrdinalIgnoreCase));
        }
    }
}
