using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Header2.
    /// </summary>
    public class VideoOSTextBlockHeader2 : TooltipSupportTextBlock
    {

        static VideoOSTextBlockHeader2()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockHeader2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockHeader2)));
        }
    }
}
