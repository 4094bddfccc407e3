using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Button1.
    /// </summary>
    public class VideoOSTextBlockButton1 : TooltipSupportTextBlock
    {

        static VideoOSTextBlockButton1()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockButton1), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockButton1)));
        }
    }
}
