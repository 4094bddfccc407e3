using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Configuration
{
    public static class SettingsXmlTransformer
    {
        /// <summary>
        /// The lookup ignores case, so setting ids match regardless of the casing of the hex
        /// digits.
        /// </summary>
        private static readonly HashSet<string> EncryptedSettingIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "1F7026A6-BF2D-4D08-9A4F-4D9CAC61D004" // device discovery, settings xml, refer to CredentialSelections.CredentialSelection.Credential.Password
        };
        
        /// <summary>
        /// This prefix tags encrypted values. Changing it would stop values already stored with the
        /// old prefix from being recognized.
        /// </summary>
        private const string EncryptionMarker = "enc-0eb9d4f72ef7-";

        // Encryptor and decryptor for the device discovery xml
        public static ISettingsXmlTransformer Instance { get; } = new SettingsXmlTransformerImplementation(EncryptedSettingIds, EncryptionMarker);
    }
}
