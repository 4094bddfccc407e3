using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.Resources;
using VideoOS.EventServer.AccessControl.Domain.Resources;

namespace VideoOS.EventServer.AccessControl.Domain
{
    /// <summary>
    /// Perform localization of strings using identifier from Vendor resources (.resx).
    /// </summary>
    public class LocalizationHelper
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Construct a LocalizationHelper instance.
        /// </summary>
        public LocalizationHelper(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Perform localization of strings using identifier from Vendor resources (.resx).
        /// </summary>
        /// <param name="name">Identifier in the resource file.</param>
        /// <param name="culture">Local culture.</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Localized string.</returns>
        public string GetLocalizedString(string name, CultureInfo culture, string defaultValue)
        {
            // A null culture skips the resource lookup entirely and yields the caller's default,
            // even when the name exists.
            if (culture == null)
            {
                return defaultValue;
            }

            try
            {
                string message = AccessControlResources.ResourceManager.GetString(name, culture);
                // A missing resource name returns null from ResourceManager, so the default is
                // used rather than an empty string.
                return message ?? defaultValue;
            }
            catch (InvalidOperationException iex)
            {
                // Lookup failures are logged and swallowed so localization never breaks the
                // caller; any other exception type still propagates.
                _logger.LogError(iex, "GetLocalizedString failed");
                return defaultValue;
            }
            catch (MissingManifestResourceException mmrex)
            {
                _logger.LogError(mmrex, "GetLocalizedString failed");
                return defaultValue;
            }
            catch (MissingSatelliteAssemblyException msaex)
            {
                _logger.LogError(msaex, "GetLocalizedString failed");
                return defaultValue;
            }
        }
    }
}
