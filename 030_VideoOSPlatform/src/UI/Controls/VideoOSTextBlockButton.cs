/*
 * Declares two text block types that inherit IsTextConstrained from TooltipSupportTextBlock and
 * add nothing else. Each one's static constructor registers its own type as the default style key,
 * so WPF applies a separate default style to each.
 */
#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// VideoOSTextBlockButton1
    /// </summary>
    public class VideoOSTextBlockButton1 : TooltipSupportTextBlock
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTextBlockButton1()
        {
            // Without this key, this type would resolve the style keyed to
            // TooltipSupportTextBlock.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockButton1), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockButton1)));
        }
    }

    /// <summary>
    /// VideoOSTextBlockButton2
    /// </summary>
    public class VideoOSTextBlockButton2 : TooltipSupportTextBlock
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTextBlockButton2()
        {
            // Registers a key distinct from VideoOSTextBlockButton1.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockButton2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockButton2)));
        }
    }
}
