/*
 * Holds signed device-pack XML and answers, for each product, which licensing method applies and
 * how many licenses a device uses. Initialize has to run first. It verifies the XML against an
 * embedded RSA public key and, if no step throws, loads the XML into an XPath navigator.
 * GetLicenseInfo then looks up the product's Licensing element. When there is no navigator, no
 * matching element or an unrecognised method, it reports Normal with a count of one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Xml.XPath;
using VideoOS.Utilities.Cryptography;
namespace VideoOS.Server.Licensing
{
    internal class DevicePackInfo : IDevicePackInfo
    {
        /// <summary>
        /// Both fields stay null until Initialize loads XML. A null navigator is what makes
        /// GetLicenseInfo fall back to its defaults.
        /// </summary>
        private XPathDocument devicePackInfoDoc;
        private XPathNavigator devicePackInfoNavigator;
        public DevicePackInfo()
        {
            devicePackInfoDoc = null;
            devicePackInfoNavigator = null;
        }
        public void Initialize(string devicePackInfoXml)
        {
            // Null or empty XML leaves the object unloaded.
            if (!string.IsNullOrEmpty(devicePackInfoXml))
            {
                try
                {
#pragma warning disable CA2000 // Dispose objects before losing scope
                    // The key holds only a modulus and an exponent, so it is a public key that can
                    // check signatures but cannot create them.
                    XmlSignatureHelper xmlSignatureHelper = new XmlSignatureHelper("<RSAKeyValue><Modulus>xCx8buWGzDH60QHNzST0QmQVXtjJnIKva+Kq39S2vk1cTrduhIhFdJyRqOHrF1rsvlmunEPaQ1QtoimDrvXpb7wANr3Xlr9VbixuVBp8O+zTfMHElHh7QUAQVhFDoyDgbP3xCWfOu6xx9b/kby0zzIz4zw0gQPCzzUdsNgOFXHM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
#pragma warning restore CA2000 // Dispose objects before losing scope
                    xmlSignatureHelper.VerifyXmlString(devicePackInfoXml);
                    // Parsing starts only after VerifyXmlString returns, so the navigator is set
                    // only when that call completed without throwing.
                    devicePackInfoDoc = new XPathDocument(new StringReader(devicePackInfoXml));
                    devicePackInfoNavigator = devicePackInfoDoc.CreateNavigator();
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown. Every other exception is dropped and the
                    // navigator keeps its previous value.
                    throw;
                }
                catch
                {
                }
            }
        }
        public void GetLicenseInfo(string productId, out string licenseMethod, out int licenseCount)
        {
            licenseMethod = LicenseMethod.Normal;
            licenseCount = 1;
            if (devicePackInfoNavigator != null)
            {
                // SelectSingleNode returns the first Licensing element under a Product whose Name
                // equals productId.
                string xPath = string.Format(CultureInfo.InvariantCulture, "DevicePackInfo/Drivers/Driver/Products/Product[@Name='{0}']/Licensing", productId);
                XPathNavigator xPathNavigator = devicePackInfoNavigator.SelectSingleNode(xPath);
                if (xPathNavigator != null)
                {
                    string attribute = xPathNavigator.GetAttribute("Method", string.Empty);
                    switch (attribute)
                    {
                        // ZeroLicenseDevice sets the count to 0 without reading Count. Any other
                        // Method value, including an empty string for a missing attribute, keeps
                        // the defaults Normal and 1.
                        case "ZeroLicenseDevice":
                            licenseCount = 0;
                            licenseMethod = attribute;
                            return;
                        default:
                            return;
                        case "FixedCameraFeedCount":
                        case "MaxCameraFeedCount":
                            break;
                    }
                    // For the two feed-count methods, Count decides the result. For example,
                    // Method="MaxCameraFeedCount" with Count="4" gives that method with 4. The
                    // method changes only when Count parses as an integer.
                    string attribute2 = xPathNavigator.GetAttribute("Count", string.Empty);
                    if (attribute2.Length >= 0 && int.TryParse(attribute2, out licenseCount))
                    {
                        licenseMethod = attribute;
                    }
                }
            }
        }
        /// <summary>
        /// These are the method strings GetLicenseInfo reports, and they match the Method attribute
        /// values it recognises.
        /// </summary>
        public static class LicenseMethod
        {
            public const string Normal = "Normal";
            public const string ZeroLicenseDevice = "ZeroLicenseDevice";
            public const string FixedCameraFeedCount = "FixedCameraFeedCount";
            public const string MaxCameraFeedCount = "MaxCameraFeedCount";
        }
    }
}
