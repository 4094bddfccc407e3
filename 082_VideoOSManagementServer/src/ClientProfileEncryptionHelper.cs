/*
 * Turns selected values in a client profile settings XML document into ciphertext or back into
 * plaintext. Both methods work the same way: parse the XML, pick the Setting elements whose key is
 * listed in the specification's EncryptedClientProfileSettings, pass each non-empty Value through
 * the request's encryption service, and serialize the result. Input that is null or empty, or that
 * has no matching setting, comes back unchanged.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using VideoOS.Management.Server;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// ClientProfile Encryption Settings Helper class
    /// </summary>
    internal sealed class ClientProfileEncryptionHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileEncryptionHelper"/> class.
        /// </summary>
        private ClientProfileEncryptionHelper()
        {
        }

        /// <summary>
        /// ClientProfile Settings XML Values Decrypt
        /// </summary>
        /// <param name="clientProfileSettingXml">ClientProfile Settings XML</param>
        /// <param name="specification">XML Specification</param>
        /// <param name="requestContext">Request Context</param>
        /// <returns>ClientProfile Settings XML</returns>
        internal static string ClientProfileSettingsDecrypt(string clientProfileSettingXml, IClientProfileSpecificationCacheManager specification, IGeminiRequestContext requestContext)
        {
            if (string.IsNullOrEmpty(clientProfileSettingXml))
            {
                return clientProfileSettingXml;
            }
            // Malformed XML makes XDocument.Parse throw, so callers get an exception rather than
            // the raw string.
            var profileXml = XDocument.Parse(clientProfileSettingXml);

            // Every Setting element needs a key attribute, because reading Attribute("key").Value
            // on a missing attribute throws.
            var elementsToDecrypt = from xEle in profileXml.Descendants("Setting")
                                    where specification.EncryptedClientProfileSettings.Any(n => n == xEle.Attribute("key").Value)
                                    select xEle;
            // The query is deferred, so Count runs it here and foreach runs it again. When nothing
            // matches, the original string is returned, which keeps its exact formatting.
            if (elementsToDecrypt == null || elementsToDecrypt.Count() == 0)
            {
                return clientProfileSettingXml;
            }
            else
            {
                foreach (var element in elementsToDecrypt)
                {
                    // Each matched Setting needs a Value child element, or this line throws.
                    var encryptedValue = element.Element("Value").Value;
                    // Empty values are skipped, so a blank setting stays blank instead of being
                    // passed to Decrypt.
                    if (!string.IsNullOrEmpty(encryptedValue))
                    {
                        var decryptedValue = requestContext.GetEncryptionService().Decrypt(encryptedValue);
                        // SetElementValue replaces the text of the existing Value child inside the
                        // parsed document.
                        element.SetElementValue("Value", decryptedValue);
                    }
                }
                // The document is serialized again, so whitespace can differ from the input, and
                // XDocument.ToString leaves out any XML declaration.
                return profileXml.ToString();
            }
        }

        /// <summary>
        /// ClientProfile Settings XML Values Encrypt
        /// </summary>
        /// <param name="clientProfileSettingXml">ClientProfile Settings XML</param>
        /// <param name="specification">XML Specification</param>
        /// <param name="requestContext">Request Context</param>
        /// <returns>ClientProfile Settings XML</returns>
        public static string ClientProfileSettingsEncrypt(string clientProfileSettingXml, IClientProfileSpecificationCacheManager specification, IGeminiRequestContext requestContext)
        {
            if (string.IsNullOrEmpty(clientProfileSettingXml))
            {
                return clientProfileSettingXml;
            }

            var profileXml = XDocument.Parse(clientProfileSettingXml);

            var elementsToEncrypt = from xEle in profileXml.Descendants("Setting")
                                    where specification.EncryptedClientProfileSettings.Any(n => n == xEle.Attribute("key").Value)
                                    select xEle;
            // As in decryption, when no setting matches, the input string is returned unchanged.
            if (elementsToEncrypt == null || elementsToEncrypt.Count() == 0)
            {
                return clientProfileSettingXml;
            }
            else
            {
                foreach (var element in elementsToEncrypt)
                {
                    var decryptedValue = element.Element("Value").Value;
                    // An empty value stays empty rather than being encrypted.
                    if (!string.IsNullOrEmpty(decryptedValue))
                    {
                        var encryptedValue = requestContext.GetEncryptionService().Encrypt(decryptedValue);
                        element.SetElementValue("Value", encryptedValue);
                    }
                }
                // The output is what gets stored, and ClientProfileSettingsDecrypt reverses it
                // setting by setting.
                return profileXml.ToString();
            }
        }
    }
}
