/*
 * Exposes a ResourceManager through ILocalizationResourceProvider by forwarding each lookup
 * unchanged, so callers depend on the interface and not on the manager itself.
 */
using System;
using System.Globalization;
using System.Resources;

namespace VideoOS.EventServer.Common.Domain.LocalizationResources
{
    public class LocalizationResourceWrapper : ILocalizationResourceProvider
    {
        private readonly ResourceManager _resourceManager;

        public LocalizationResourceWrapper(ResourceManager resourceManager)
        {
            // A null manager fails here at construction and not at the first lookup.
            _resourceManager = resourceManager ?? throw new ArgumentNullException(nameof(resourceManager));
        }

        public ResourceSet GetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            return _resourceManager.GetResourceSet(culture, createIfNotExists, tryParents);
        }

        public string GetString(string name, CultureInfo culture)
        {
            return _resourceManager.GetString(name, culture);
        }
    }
}
