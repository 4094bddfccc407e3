using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Label1.
    /// </summary>
    public class VideoOSTextBlockLabel1 : TooltipSupportTextBlock
    {

        static VideoOSTextBlockLabel1()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockLabel1), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockLabel1)));
        }
    }
}
