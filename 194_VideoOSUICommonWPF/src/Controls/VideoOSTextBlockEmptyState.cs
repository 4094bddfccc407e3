using System.Windows;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS text block with style EmptyState.
    /// </summary>
    public class VideoOSTextBlockEmptyState : TooltipSupportTextBlock
    {

        static VideoOSTextBlockEmptyState()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockEmptyState), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockEmptyState)));
        }
    }
}
