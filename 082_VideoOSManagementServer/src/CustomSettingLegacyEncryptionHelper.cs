/*
 * Rewrites the value attribute of four named Option elements in a custom setting XML document.
 * Each non-empty value is encrypted or decrypted with a symmetric helper built from an inline
 * configuration, and the resulting bytes are carried as Base64 text. Encryption and decryption
 * select the same options, so a value encrypted by one method is restored by the other.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using VideoOS.Common.Crypto;
using EncryptionHelper = VideoOS.Common.Utilities.Cryptography.EncryptionHelper;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Handles encryption/decryption of certain smart client options prior to 26R2.
    /// Needed only for accomodating legacy clients that are still encrypting these values.
    /// </summary>
    public sealed class CustomSettingLegacyEncryptionHelper
    {
        /// <summary>
        /// Private constructor: the class is used only through its static methods.
        /// </summary>
        private CustomSettingLegacyEncryptionHelper() { }

        public static string LegacyCustomSettingEncrypt(string customSettingXml)
        {
            // Null or empty input is returned as is, without parsing.
            if (string.IsNullOrEmpty(customSettingXml))
                return customSettingXml;

            var xDocument = XDocument.Parse(customSettingXml);
            // Selects Option elements anywhere in the document whose optionId is one of four
            // names; all other options keep their values.
            var xElementResult = xDocument.Descendants("Option").Where(d => d.Attribute("optionId").Value == "ExportSmartClientPlayerEncryptPassword" ||
                                                                           d.Attribute("optionId").Value == "GisMapBingMapKey" ||
                                                                           d.Attribute("optionId").Value == "GisMapGoogleMapClientId" ||
                                                                           d.Attribute("optionId").Value == "GisMapGoogleMapPrivateKey");
            // With no matching option the original string is returned, preserving its exact
            // formatting.
            if (xElementResult == null || xElementResult.Count() == 0)
            {
                return customSettingXml;
            }

            foreach (var element in xElementResult)
            {
                var value = element.Attribute("value").Value;

                // An empty value is left empty rather than encrypted, matching DecryptLegacy,
                // which also skips empty values.
                if (!string.IsNullOrEmpty(value))
                {
                    var encryptedValue = EncryptLegacy(value);
                    element.SetAttributeValue("value", encryptedValue);
                }
            }
            // Re-serialized through XDocument.ToString, which omits any XML declaration and may
            // change whitespace.
            return xDocument.ToString();
        }

        public static string LegacyCustomSettingDecrypt(string legacyEncryptedCustomSetting)
        {
            if (string.IsNullOrEmpty(legacyEncryptedCustomSetting))
                return legacyEncryptedCustomSetting;

            // Parsing throws if the text is not well-formed XML, and the exception reaches the
            // caller.
            var xDocument = XDocument.Parse(legacyEncryptedCustomSetting.ToString());
            var xElementResult = xDocument.Descendants("Option").Where(d => d.Attribute("optionId").Value == "ExportSmartClientPlayerEncryptPassword" ||
                                                                           d.Attribute("optionId").Value == "GisMapBingMapKey" ||
                                                                           d.Attribute("optionId").Value == "GisMapGoogleMapClientId" ||
                                                                           d.Attribute("optionId").Value == "GisMapGoogleMapPrivateKey");
            foreach (var element in xElementResult)
            {
                var value = element.Attribute("value").Value;

                if (!string.IsNullOrEmpty(value))
                {
                    var decryptedValue = DecryptLegacy(value);
                    element.SetAttributeValue("value", decryptedValue);
                }
            }
            // Unlike the encrypt path, the document is always re-serialized here, even when no
            // option matched.
            return xDocument.ToString();
        }

        private static EncryptionHelper CreateLegacyEncryptionHelper()
        {
            // A new helper is built from this configuration for every value; the configuration
            // names the algorithm, key, IV and Deflate compression.
            return new EncryptionHelper(
@"<?xml version=""1.0"" encoding=""utf-16""?>
<SymmetricAlgorithmConfiguration>
  <Algorithm>RC2</Algorithm>
  <Key>LEGACY_KEY_PLACEHOLDER</Key>
  <IV>LEGACY_IV_PLACEHOLDER</IV>
  <Compression>Deflate</Compression>
</SymmetricAlgorithmConfiguration>");
        }

        private static string EncryptLegacy(string setting)
        {
            byte[] encryptedSettingBytes = CreateLegacyEncryptionHelper().EncryptStringData(setting);
            // Encrypted bytes are carried as Base64 so they fit in an XML attribute.
            return Convert.ToBase64String(encryptedSettingBytes);
        }

        private static string DecryptLegacy(string encryptedSetting)
        {
            if (string.IsNullOrEmpty(encryptedSetting))
            {
                return encryptedSetting;
            }
            var helper = CreateLegacyEncryptionHelper();
            // Convert.FromBase64String throws FormatException if the value is not valid Base64.
            var encryptedSettingBytes = Convert.FromBase64String(encryptedSetting);
            return helper.DecryptStringData(encryptedSettingBytes);
        }
    }
}
