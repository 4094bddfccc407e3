using System.Windows;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base class for text buttons
    /// </summary>
    public abstract class VideoOSButtonTextBase : VideoOSButtonBase
    {
        /// <summary>
        /// The constructor is internal, so only the medium and small text buttons declared here
        /// derive from this base.
        /// </summary>
        internal VideoOSButtonTextBase()
        {
        }

        #region Dependency Property

        /// <summary>
        /// Gets or sets a value if the button has destructive purpose.
        /// </summary>
        public bool IsDestructive { get { return (bool)GetValue(IsDestructiveProperty); } set { SetValue(IsDestructiveProperty, value); } }

        /// <summary>
        /// Dependency Property for the IsDestructive.
        /// </summary>
        public static readonly DependencyProperty IsDestructiveProperty =
            DependencyProperty.Register("IsDestructive", typeof(bool), typeof(VideoOSButtonTextBase), new PropertyMetadata(false));
        #endregion Dependency Property
    }

    /// <summary>
    /// Button with text emphasis style and medium size.
    /// </summary>
    public sealed class VideoOSButtonTextMedium : VideoOSButtonTextBase
    {
        static VideoOSButtonTextMedium()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTextMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonTextMedium)));
            ThemeManager.InitializeThemingSystem();
        }
    }

    /// <summary>
    /// Button with text emphasis style and small size.
    /// </summary>
    public sealed class VideoOSButtonTextSmall : VideoOSButtonTextBase
    {
        static VideoOSButtonTextSmall()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTextSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonTextSmall)));
            ThemeManager.InitializeThemingSystem();
        }
    }
}
