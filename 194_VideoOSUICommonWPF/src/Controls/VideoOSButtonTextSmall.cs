using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS button text style with small sized font.
    /// </summary>
    public class VideoOSButtonTextSmall : VideoOSButtonBase
    {

        static VideoOSButtonTextSmall()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTextSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonTextSmall)));
        }
    }
}
