using System.Windows;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style H3High.
    /// </summary>
    public class VideoOSTextBlockH3High : TooltipSupportTextBlock
    {

        static VideoOSTextBlockH3High()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockH3High), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockH3High)));
        }
    }
}
