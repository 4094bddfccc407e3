using System.Globalization;
using System.Resources;

namespace VideoOS.EventServer.Alarms.Launcher.Properties
{
    /// <summary>
    /// The alarm feature's texts (AlarmsResources.resx), in the current UI culture.
    /// </summary>
    internal static class AlarmsResources
    {
        private static readonly ResourceManager ResourceManager = new ResourceManager("VideoOS.EventServer.Alarms.Launcher.Properties.AlarmsResources", typeof(AlarmsResources).Assembly);

        /// <summary>The name the alarm service is registered under.</summary>
        internal static string AlarmsServiceName => ResourceManager.GetString(nameof(AlarmsServiceName), CultureInfo.CurrentUICulture);

        /// <summary>The description the alarm service is registered with.</summary>
        internal static string AlarmsServiceDescription => ResourceManager.GetString(nameof(AlarmsServiceDescription), CultureInfo.CurrentUICulture);
    }
}
