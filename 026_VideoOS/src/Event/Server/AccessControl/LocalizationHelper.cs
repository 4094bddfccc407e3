/*
 * Looks up a named string from the event server's resource table for a given culture and returns
 * the caller's default in the failing cases. These are a null culture, an unknown name, or one of
 * three resource exceptions, which are logged first.
 */
using System;
using System.Globalization;
using System.Resources;
using VideoOS.Event.Server.Resources.Strings;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.AccessControl
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    internal static class LocalizationHelper
    {
        internal static string GetLocalizedString(string name, CultureInfo culture, string defaultValue)
        {
            // Returning early avoids passing null to GetString, which would make ResourceManager
            // use the current UI culture instead.
            if (culture == null)
            {
                return defaultValue;
            }
            // Only the three resource-related exception types are caught; any other exception
            // reaches the caller.
            try
            {
                var value = EventServerResources.ResourceManager.GetString(name, culture);
                // GetString returns null for a name it does not know, and that null becomes the
                // default value.
                return value ?? defaultValue;
            }
            catch (InvalidOperationException exception)
            {
                Log.Error(nameof(LocalizationHelper), "GetLocalizedString failed", exception);
                return defaultValue;
            }
            catch (MissingManifestResourceException exception)
            {
                Log.Error(nameof(LocalizationHelper), "GetLocalizedString failed", exception);
                return defaultValue;
            }
            catch (MissingSatelliteAssemblyException exception)
            {
                Log.Error(nameof(LocalizationHelper), "GetLocalizedString failed", exception);
                return defaultValue;
            }
        }
    }
}
