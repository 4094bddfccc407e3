using System.Windows;
using System.Windows.Markup;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Custom VideoOS toggle button Medium toggle switch. Does not have the flexibility of the iconbased toggling, but this also eliminates the risk of ugly UI from weird contents
    /// </summary>
    [RuntimeNameProperty("Name")]
    public sealed class VideoOSToggleButtonSwitchMedium : VideoOSToggleButtonSwitchBase
    {
        /// <summary>
        /// Gives the Medium switch its own default style and starts the theming system before the
        /// first instance is built.
        /// </summary>
        static VideoOSToggleButtonSwitchMedium()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSToggleButtonSwitchMedium), new FrameworkPropertyMetadata(typeof(VideoOSToggleButtonSwitchMedium)));
            ThemeManager.InitializeThemingSystem();
        }

        internal static class VideoOSToggleButtonSwitchMediumInternals
        {
            /// <summary>
            /// These key strings must match the storyboard keys declared in the Medium style's
            /// resources, or the lookup fails.
            /// </summary>
            public const string ToggleOnStoryboardKey = "VideoOSToggleButtonSwitchMediumToggleOnStoryboardKey";
            public const string ToggleOffStoryboardKey = "VideoOSToggleButtonSwitchMediumToggleOffStoryboardKey";
        }
    }
}
