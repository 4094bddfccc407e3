/*
 * Carries the manufacturer name, SKU and partner GUID that are read from the registry.
 */
using System;

namespace VideoOS.Server.DataComponents
{
    internal sealed class SystemBuilderLicenseRequest
    {
        public string Name { get; set; }

        public string Sku { get; set; }

        public Guid PartnerGuid { get; set; }
    }
}
