/*
 * Pulls the SKU from decrypted license XML. The text is loaded into a DOM and the first matching
 * product element is found by XPath. Its SKU attribute value is returned, or an empty string when
 * no such element exists.
 */
using System;
using System.Xml;

using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    internal sealed class LicenseReader : ILicenseReader
    {
        /// <summary>
        /// Get the SKU from a piece of XML representing a Calbevia MeltaLio License
        /// </summary>
        /// <param name="decryptedLicenseData"></param>
        /// <returns></returns>
        public string GetSkuFromLicense(string decryptedLicenseData)
        {
            if (string.IsNullOrEmpty(decryptedLicenseData))
                throw new ArgumentNullException(nameof(decryptedLicenseData));

            // A null resolver keeps the parser from fetching external DTDs or entities named in
            // the XML.
            var xmlDocument = new XmlDocument { XmlResolver = null };
            xmlDocument.LoadXml(decryptedLicenseData);

            var productNode = xmlDocument.SelectSingleNode(@"//Software/Product[@SKU]");
            if (productNode?.Attributes != null)
            {
                var skuAttribute = productNode.Attributes["SKU"];
                if (skuAttribute != null)
                {
                    return skuAttribute.Value;
                }
            }
            return string.Empty;
        }
    }

}
