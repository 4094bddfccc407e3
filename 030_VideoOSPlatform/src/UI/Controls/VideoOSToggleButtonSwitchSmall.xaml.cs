using System.Windows;
using System.Windows.Markup;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Custom VideoOS toggle button Small toggle switch. Does not have the flexibility of the iconbased toggling, but this also eliminates the risk of ugly UI from weird contents
    /// </summary>
    [RuntimeNameProperty("Name")]
    public sealed class VideoOSToggleButtonSwitchSmall : VideoOSToggleButtonSwitchBase
    {
        /// <summary>
        /// Gives the Small switch its own default style and starts the theming system before the
        /// first instance is built.
        /// </summary>
        static VideoOSToggleButtonSwitchSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSToggleButtonSwitchSmall), new FrameworkPropertyMetadata(typeof(VideoOSToggleButtonSwitchSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        internal static class VideoOSToggleButtonSwitchSmallInternals
        {
            /// <summary>
            /// These key strings must match the storyboard keys declared in the Small style's
            /// resources, and they differ from the Medium keys so the two switches never share
            /// animations.
            /// </summary>
            public const string ToggleOnStoryboardKey = "VideoOSToggleButtonSwitchSmallToggleOnStoryboardKey";
            public const string ToggleOffStoryboardKey = "VideoOSToggleButtonSwitchSmallToggleOffStoryboardKey";
        }
    }
}
