using System.Windows;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS button primary style with medium sized font.
    /// </summary>
    public class VideoOSButtonPrimaryMedium : VideoOSButtonBase
    {

        static VideoOSButtonPrimaryMedium()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonPrimaryMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonPrimaryMedium)));
        }

    }
}
