/*
 * Checks site address schemes: one address against an allowHttp flag, or all of a site's addresses
 * split into valid and invalid groups.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.VmoClient
{
    internal interface ISiteAddressValidator
    {
        bool IsAddressSchemeAllowed(Uri address, bool allowHttp);
        (IEnumerable<Uri> addressesWithValidSchema, IEnumerable<Uri> addressesWithInvalidSchema) ValidateSchemas(ISiteConnectionInfoBase siteConnectionInfo);
        IEnumerable<Uri> FilterHttpAddresses(ISiteConnectionInfoBase siteConnectionInfo);
    }
}
