using System.Windows;
using System.Windows.Shell;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A tab control that support primary controls with horizontal orientation and large size.
    /// </summary>    
    public sealed class VideoOSTabControlPrimaryHorizontalLarge : VideoOSTabControlPrimaryHorizontalBase
    {
        /// <summary>
        /// Runs once per AppDomain, before the first instance is created.
        /// </summary>
        static VideoOSTabControlPrimaryHorizontalLarge()
        {
            // Makes WPF look up the default style keyed on this exact type, not on a base type's
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTabControlPrimaryHorizontalLarge), new FrameworkPropertyMetadata(typeof(VideoOSTabControlPrimaryHorizontalLarge)));
            // Theme setup runs here so it happens before any instance of this control is styled.
            ThemeManager.InitializeThemingSystem();
        }

        public VideoOSTabControlPrimaryHorizontalLarge()
        { }
    }
}
