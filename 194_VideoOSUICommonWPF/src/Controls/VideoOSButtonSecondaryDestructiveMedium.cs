using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS button secondary destructive style with medium sized font.
    /// </summary>
    public class VideoOSButtonSecondaryDestructiveMedium : VideoOSButtonBase
    {

        static VideoOSButtonSecondaryDestructiveMedium()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies and sets its look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonSecondaryDestructiveMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonSecondaryDestructiveMedium)));
        }

    }
}
