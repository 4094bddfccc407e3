using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS button tertiary style with medium sized font.
    /// </summary>
    public class VideoOSButtonTertiaryMedium : VideoOSButtonBase
    {

        static VideoOSButtonTertiaryMedium()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies and sets it.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTertiaryMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonTertiaryMedium)));
        }

    }
}
