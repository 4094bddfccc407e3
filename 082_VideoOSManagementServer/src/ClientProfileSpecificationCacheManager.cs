/*
 * Walks every section and setting of a new ClientProfileSpecification once, at construction. It
 * collects the IDs of settings whose control ID is exactly "EncryptionPassword" or
 * "EncryptionKey", using a case-sensitive match. The result is fixed in
 * EncryptedClientProfileSettings, which is an empty array, never null, when no setting matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// ClientProfileSpecificationCacheManager.
    /// </summary>
    internal class ClientProfileSpecificationCacheManager : IClientProfileSpecificationCacheManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientProfileSpecificationCacheManager"/> class.
        /// </summary>
        internal ClientProfileSpecificationCacheManager()
        {
            List<String> tmpIDs = new List<string>();

            ClientProfileSpecification clientProfileSpecification = new ClientProfileSpecification();
            foreach (ClientProfileSectionSpecification clientProfileSectionSpecification in clientProfileSpecification.Sections)
            {
                foreach (ClientProfileSettingSpecification clientProfileSettingSpecification in clientProfileSectionSpecification.Settings)
                {
                    // Settings that have no control are skipped, so they are never counted as
                    // encrypted.
                    if (clientProfileSettingSpecification.Control != null)
                    {
                        if (clientProfileSettingSpecification.Control.ID == "EncryptionPassword" || clientProfileSettingSpecification.Control.ID == "EncryptionKey")
                        {
                            // The setting's own ID is collected, not the control's ID.
                            tmpIDs.Add(clientProfileSettingSpecification.ID);
                        }
                    }
                }
            }
            EncryptedClientProfileSettings = tmpIDs.ToArray();
        }

        /// <summary>Gets the encrypted client profile settings.</summary>
        public string[] EncryptedClientProfileSettings { get; private set; }
    }
}
