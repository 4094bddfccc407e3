using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Label2.
    /// </summary>
    public class VideoOSTextBlockLabel2 : TooltipSupportTextBlock
    {

        static VideoOSTextBlockLabel2()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockLabel2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockLabel2)));
        }
    }
}
