using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A menu button based on an icon and an arbitrary number of items (number of menu items)
    /// </summary>
    public sealed class VideoOSMenuButtonIconExtraSmall : VideoOSMenuButtonIconBase
    {
        /// <summary>
        /// Runs once before the first instance, so the default style key is registered before
        /// template lookup.
        /// </summary>
        static VideoOSMenuButtonIconExtraSmall()
        {
            // Without this override the control would pick up the base class style rather than its
            // own themed template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSMenuButtonIconExtraSmall), new FrameworkPropertyMetadata(typeof(VideoOSMenuButtonIconExtraSmall)));
            ThemeManager.InitializeThemingSystem();
        }
        /// <summary>
        /// Size of the menu of this button
        /// </summary>
        internal override VideoOSMenuButtonBase.MenuSizes MenuSize
        {
            // Fixed value, so every instance of this button always gets the small menu regardless
            // of item count.
            get {return VideoOSMenuButtonBase.MenuSizes.Small;}
        }
    }
}
