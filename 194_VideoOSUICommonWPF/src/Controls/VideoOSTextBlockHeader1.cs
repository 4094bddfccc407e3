using System.Windows;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Header1.
    /// </summary>
    public class VideoOSTextBlockHeader1 : TooltipSupportTextBlock
    {

        static VideoOSTextBlockHeader1()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockHeader1), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockHeader1)));
        }
    }
}
