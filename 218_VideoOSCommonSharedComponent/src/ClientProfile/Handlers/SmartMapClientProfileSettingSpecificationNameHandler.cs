/*
 * Resolves SmartMap setting names from OEM resources and hands every other request to the next
 * handler it was built with. A request is taken only when the feature ID is "SmartMap" and the
 * localization ID is a key of the static mapping table; the mapped value is then read as an OEM
 * resource. The provider places this handler in front of the localized handler, so other settings
 * fall through to plain resource strings.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.SharedComponent.ClientProfile.Handlers
{
    internal sealed class SmartMapClientProfileSettingSpecificationNameHandler : IClientProfileSettingSpecificationNameHandler
    {
        private IClientProfileSettingSpecificationNameHandler NextNameHandler { get; }

        public SmartMapClientProfileSettingSpecificationNameHandler(IClientProfileSettingSpecificationNameHandler nextNameHandler)
        {
            // The next link is required because Handle forwards to it without a null check.
            this.NextNameHandler = nextNameHandler ?? throw new ArgumentNullException(nameof(nextNameHandler));
        }

        /// <summary>
        /// Maps a setting's localization ID to an OEM resource ID. It is static, so every instance
        /// shares it.
        /// </summary>
        private static Dictionary<string, string> OemClientProfileSettingSpecificationsMapping { get; } = new Dictionary<string, string>();

        public string Handle(
            string featureId,
            string clientProfileSettingSpecificationLocalizationId)
        {
            if (clientProfileSettingSpecificationLocalizationId == null)
            {
                throw new ArgumentNullException(nameof(clientProfileSettingSpecificationLocalizationId));
            }

            if (CanHandle(featureId, clientProfileSettingSpecificationLocalizationId))
            {
                if (OemClientProfileSettingSpecificationsMapping.TryGetValue(
                        clientProfileSettingSpecificationLocalizationId,
                        out var oemClientProfileSettingSpecificationId))
                {
                    var localizedSmartMapName = ResourcesUtility.GetOemResource(oemClientProfileSettingSpecificationId);

                    // A null or empty OEM resource becomes string.Empty, so this branch never
                    // returns null.
                    return string.IsNullOrEmpty(localizedSmartMapName) ? string.Empty : localizedSmartMapName;
                }

                // Reached only if CanHandle accepted a key that the lookup then does not find.
                throw new InvalidOperationException(FormattableString.Invariant($"You're missing an entry in the {nameof(OemClientProfileSettingSpecificationsMapping)} dictionary for the key: {clientProfileSettingSpecificationLocalizationId}"));
            }

            return this.NextNameHandler.Handle(featureId, clientProfileSettingSpecificationLocalizationId);
        }

        public bool CanHandle(
            string featureId,
            string clientProfileSettingSpecificationLocalizationId)
        {
            if (clientProfileSettingSpecificationLocalizationId == null)
            {
                throw new ArgumentNullException(nameof(clientProfileSettingSpecificationLocalizationId));
            }

            // The feature comparison is ordinal and case-sensitive, so a feature ID of "smartmap"
            // falls through to the next handler.
            return
                featureId == "SmartMap" &&
                OemClientProfileSettingSpecificationsMapping.ContainsKey(clientProfileSettingSpecificationLocalizationId);
        }
    }
}
