using System.Windows;
using VideoOS.Platform.Client;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Contains logic for SDK theme management
    /// </summary>
    public static partial class VideoOSTheming
    {
        /// <summary>
        /// Sets a specified theme on a FrameworkElement instance.
        /// </summary>
        /// <param name="frameworkElement">The FrameworkElement instance to set the theme on.</param>
        /// <param name="theme">The theme to set on the FrameworkElement instance.</param>
        /// <remarks>
        /// Use this method when you want to use a specific theme for a window or user control in an external DRARIVEL Plugin.
        /// Call this method once directly after you launch a window or load a user control.
        /// If you need to change theme later, call this method again for that given element.
        /// </remarks>
        public static void SetTheme(FrameworkElement frameworkElement, ThemeType theme)
        {
            // This applies only to the given element and its content at the time of the call. To
            // change the theme later, call it again for that element.
            ThemeManager.Instance.ApplyThemeOnElement(frameworkElement, theme);
        }
    }
}
