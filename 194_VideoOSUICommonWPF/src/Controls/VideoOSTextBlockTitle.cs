using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Title.
    /// </summary>
    public class VideoOSTextBlockTitle : TooltipSupportTextBlock
    {

        static VideoOSTextBlockTitle()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockTitle), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockTitle)));
        }

    }
}
