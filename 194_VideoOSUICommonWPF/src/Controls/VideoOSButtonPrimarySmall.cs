using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS button primary style with small sized font.
    /// </summary>
    public class VideoOSButtonPrimarySmall : VideoOSButtonBase
    {

        static VideoOSButtonPrimarySmall()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonPrimarySmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonPrimarySmall)));
        }

    }
}
