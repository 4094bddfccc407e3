/*
 * Reads system-builder license details from a ManufacturerInfo registry key under the company's
 * SOFTWARE key in HKEY_LOCAL_MACHINE and returns them as a SystemBuilderLicenseRequest.
 */
using System;
using System.IO;
using Microsoft.Win32;
using VideoOS.Common.Integration;

namespace VideoOS.Server.DataComponents
{
    internal sealed class SystemBuilderLicenseRequestComponent : ISystemBuilderLicenseRequestComponent
    {
        private const string ManufacturerName = "ManufacturerName";
        private const string SKU = "SKU";
        private const string PartnerGuid = "PartnerGuid";

        /// <summary>
        /// Path.Combine joins the registry segments with backslashes. For a company name C, the
        /// full path is SOFTWARE\C\Installation\ManufacturerInfo.
        /// </summary>
        private static string PublisherKey => Path.Combine("SOFTWARE", OemResources.Instance.App.CompanyName);

        private static string ManufacturerInfoReg => Path.Combine(PublisherKey, @"Installation\ManufacturerInfo");

        public void Dispose()
        {
        }
        
        public SystemBuilderLicenseRequest GetSystemBuilderLicenseRequest()
        {
            // Returns null when the key does not exist. A value that is missing or not a string
            // leaves Name or Sku null, and a PartnerGuid that fails to parse leaves Guid.Empty.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ManufacturerInfoReg))
            {
                if (key != null)
                {
                    var result = new SystemBuilderLicenseRequest
                    ();

                    result.Name = key.GetValue(ManufacturerName) as string;
                    result.Sku = key.GetValue(SKU) as string;
                    var partnerGuidText = key.GetValue(PartnerGuid) as string;
                    if (Guid.TryParse(partnerGuidText, out var guid))
                    {
                        result.PartnerGuid = guid;
                    }

                    return result;
                }
            }

            return null;
        }
    }
}
