/*
 * The last link of the name chain: it accepts every request and resolves the localization ID
 * through the shared resource strings, ignoring the feature ID.
 */
using System;

namespace VideoOS.Common.SharedComponent.ClientProfile.Handlers
{
    internal sealed class LocalizedClientProfileSettingSpecificationNameHandler : IClientProfileSettingSpecificationNameHandler
    {
        public string Handle(
            string featureId,
            string clientProfileSettingSpecificationLocalizationId)
        {
            // A null ID is rejected here instead of being passed on to the resource lookup.
            if (clientProfileSettingSpecificationLocalizationId == null)
            {
                throw new ArgumentNullException(nameof(clientProfileSettingSpecificationLocalizationId));
            }

            return ResourcesUtility.GetResourceString(clientProfileSettingSpecificationLocalizationId);
        }

        public bool CanHandle(
            string featureId,
            string clientProfileSettingSpecificationLocalizationId)
        {
            // Returning true without checking anything makes this handler the catch-all at the end
            // of the chain.
            return true;
        }
    }
}
