/*
 * Declares six text block types that share the IsTextConstrained check inherited from
 * TooltipSupportTextBlock and differ only in the default style key each static constructor
 * registers. The CODE_ANALYSIS define keeps the conditional SuppressMessage attributes in the
 * compiled output. Because no type adds members, any difference in look between them comes only
 * from the style WPF finds under each type's key.
 */
#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// VideoOSTextBlockH3High
    /// </summary>
    public class VideoOSTextBlockH3High : TooltipSupportTextBlock
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTextBlockH3High()
        {
            // Runs once per type, before the first instance. It replaces the inherited key so this
            // type does not fall back to the style keyed to TooltipSupportTextBlock.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockH3High), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockH3High)));
        }
    }

    /// <summary>
    /// VideoOSTextBlockHeader1
    /// </summary>
    public class VideoOSTextBlockHeader1 : TooltipSupportTextBlock
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTextBlockHeader1()
        {
            // Registers this type as its own default style key, separate from the H3High variant.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockHeader1), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockHeader1)));
        }
    }

    /// <summary>
    /// VideoOSTextBlockHeader2
    /// </summary>
    public class VideoOSTextBlockHeader2 : TooltipSupportTextBlock
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTextBlockHeader2()
        {
            // Gives this type a key distinct from VideoOSTextBlockHeader1, so the two can carry
            // different default styles.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockHeader2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockHeader2)));
        }
    }

    /// <summary>
    /// VideoOSTextBlockLabel1
    /// </summary>
    public class VideoOSTextBlockLabel1 : TooltipSupportTextBlock
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTextBlockLabel1()
        {
            // Registers this type's own key. Dropping this line would make the type resolve its
            // base type's default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockLabel1), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockLabel1)));
        }
    }

    /// <summary>
    /// VideoOSTextBlockLabel2
    /// </summary>
    public class VideoOSTextBlockLabel2 : TooltipSupportTextBlock
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTextBlockLabel2()
        {
            // Registers a key distinct from VideoOSTextBlockLabel1.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockLabel2), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockLabel2)));
        }
    }

    /// <summary>
    /// VideoOSTextBlockTable
    /// </summary>
    public class VideoOSTextBlockTable : TooltipSupportTextBlock
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTextBlockTable()
        {
            // Registers this type's own key like the five types above. IsTextConstrained still
            // measures against whatever font and wrapping this type's style sets.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockTable), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockTable)));
        }
    }
}
