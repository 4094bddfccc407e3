using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Button2.
    /// </summary>
    public class VideoOSTextBlockButton2 : TooltipSupportTextBlock
    {

        static VideoOSTextBlockButton2()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockButton2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockButton2)));
        }
    }
}
