/*
 * Looks up localized text for a key in the Strings resource file, and throws instead of returning
 * an empty result.
 */
using System;
using System.Resources;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.Service.Strategies
{
    public sealed class ResourceFileLocalizationStrategy : ILocalizationStrategy
    {
        public string GetLocalizedResource([NotNull] string localizationKey)
        {
            localizationKey.NullCheck(nameof(localizationKey));

            var resourceKey = localizationKey.GetResourceKey();
            // A new ResourceManager is created on each call.
            var localizedResource = new ResourceManager(typeof(Strings)).GetString(resourceKey);

            // A missing resource (null) and an empty string both count as not localized, so
            // callers never receive empty text.
            if (string.IsNullOrEmpty(localizedResource))
            {
                throw new ArgumentException($"The string {resourceKey} has not been localized.", nameof(localizationKey));
            }

            return localizedResource;
        }
    }

}
