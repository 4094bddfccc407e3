using System.Globalization;
using System.Resources;

namespace VideoOS.LPR.Common.UI.Resources
{
    /// <summary>
    /// The texts of the wizard buttons and the LPR server status view, from Strings.resx beside
    /// this file.
    /// </summary>
    public static class Strings
    {
        internal static ResourceManager ResourceManager { get; } = new ResourceManager("VideoOS.LPR.Common.UI.Resources.Strings", typeof(Strings).Assembly);

        internal static string WizardWindow_ButtonNext => ResourceManager.GetString(nameof(WizardWindow_ButtonNext), CultureInfo.CurrentUICulture);

        internal static string WizardWindow_ButtonFinish => ResourceManager.GetString(nameof(WizardWindow_ButtonFinish), CultureInfo.CurrentUICulture);

        /// <summary>
        /// The plug-in's validation wizard closes with this button.
        /// </summary>
        public static string WizardWindow_ButtonOk => ResourceManager.GetString(nameof(WizardWindow_ButtonOk), CultureInfo.CurrentUICulture);

        /// <summary>
        /// {0}: the machine's CPU use, 0 to 100.
        /// </summary>
        internal static string ServiceStatusCpuUsageText => ResourceManager.GetString(nameof(ServiceStatusCpuUsageText), CultureInfo.CurrentUICulture);

        /// <summary>
        /// {0}: the machine's available memory in megabytes.
        /// </summary>
        internal static string ServiceStatusMemoryAvailableText => ResourceManager.GetString(nameof(ServiceStatusMemoryAvailableText), CultureInfo.CurrentUICulture);
    }
}
