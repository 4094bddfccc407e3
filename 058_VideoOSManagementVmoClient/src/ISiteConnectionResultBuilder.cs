/*
 * Collects the parts of a site connection attempt (invalid-scheme addresses, client, site version,
 * per-address errors), then Build produces the ISiteConnectionResult.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.VmoClient
{
    internal interface ISiteConnectionResultBuilder
    {
        void AddAddressesWithInvalidScheme(IEnumerable<Uri> addressesWithInvalidScheme);
        void AddVmoClient(IVmoClient vmoClient);
        void AddSiteVersion(ServerVersion siteVersion);
        void AddSiteAddressWithError(SiteAddressWithError siteAddressWithError);
        ISiteConnectionResult Build();
    }
}
