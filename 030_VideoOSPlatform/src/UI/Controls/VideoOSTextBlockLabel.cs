using System.Windows;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Displays text as a label.
    /// </summary>
    public class VideoOSTextBlockLabel : TooltipSupportTextBlock
    {
        static VideoOSTextBlockLabel()
        {
            // Keys the default style to this type, so a theme style for labels applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockLabel), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockLabel)));
        }
    }
}
