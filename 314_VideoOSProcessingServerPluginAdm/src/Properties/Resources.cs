/*
 * Typed accessors that each read one string or bitmap from a single resource manager, keyed by the
 * accessor's own name through nameof. Because no culture is passed, every lookup uses the current
 * thread's UI culture.
 */
using System.Drawing;
using System.Resources;

namespace VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Properties
{
    /// <summary>
    /// The page's texts and pictures (Resources.resx beside this file; the pictures are missing
    /// from the source and stand as blank 16x16 placeholders).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must equal the embedded resource's manifest name, or every lookup throws
        /// MissingManifestResourceException.
        /// </summary>
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("VideoOS.ProcessingServer.Plugin.Admin.WarningWizardPage.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// ResourceManager.GetString returns null when the key is missing, so a renamed resx entry
        /// shows up as null text.
        /// </summary>
        internal static string WebView2LinkText => ResourceManager.GetString(nameof(WebView2LinkText));

        internal static string WebView2CurrentlyInstalled => ResourceManager.GetString(nameof(WebView2CurrentlyInstalled));

        internal static string WebView2NotCurrentlyInstalled => ResourceManager.GetString(nameof(WebView2NotCurrentlyInstalled));

        internal static string WizardStepWebView2Installed => ResourceManager.GetString(nameof(WizardStepWebView2Installed));

        internal static string WizardStepWebView2Missing => ResourceManager.GetString(nameof(WizardStepWebView2Missing));

        /// <summary>
        /// The cast throws InvalidCastException if the entry under this name is not a Bitmap.
        /// </summary>
        internal static Bitmap success_16x16 => (Bitmap)ResourceManager.GetObject(nameof(success_16x16));

        internal static Bitmap warning_16x16 => (Bitmap)ResourceManager.GetObject(nameof(warning_16x16));

        internal static Bitmap spinner_16x16 => (Bitmap)ResourceManager.GetObject(nameof(spinner_16x16));
    }
}
