using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Body1.
    /// </summary>
    public class VideoOSTextBlockBody1 : TooltipSupportTextBlock
    {

        static VideoOSTextBlockBody1()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockBody1), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockBody1)));
        }
    }
}
