using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Body2.
    /// </summary>
    public class VideoOSTextBlockBody2 : TooltipSupportTextBlock
    {

        static VideoOSTextBlockBody2()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockBody2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockBody2)));
        }
    }
}
