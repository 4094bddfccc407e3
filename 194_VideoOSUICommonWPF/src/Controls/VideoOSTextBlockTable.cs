using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style Table.
    /// </summary>
    public class VideoOSTextBlockTable : TooltipSupportTextBlock
    {

        static VideoOSTextBlockTable()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockTable), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockTable)));
        }
    }
}
