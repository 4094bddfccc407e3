/*
 * Declares five button types that add no members of their own. Each inherits all mouse-over,
 * pressed, disabled and corner-radius properties from VideoOSButtonBase and differs only in the
 * default style key its static constructor registers, so WPF looks up a separate default style for
 * each type. CODE_ANALYSIS is defined here because SuppressMessageAttribute is conditional on that
 * symbol; without the define, the attributes on the static constructors are dropped at compile
 * time.
 */
#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// VideoOSButtonPrimaryDestructiveMedium
    /// </summary>
    public class VideoOSButtonPrimaryDestructiveMedium : VideoOSButtonBase
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSButtonPrimaryDestructiveMedium()
        {
            // Runs once per type, before the first instance or static member is used. Overriding
            // the key with this exact type stops WPF from resolving the default style through the
            // key inherited from VideoOSButtonBase, which every subclass would otherwise share.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonPrimaryDestructiveMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonPrimaryDestructiveMedium)));
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class VideoOSButtonPrimaryDestructiveSmall : VideoOSButtonBase
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSButtonPrimaryDestructiveSmall()
        {
            // Same pattern as the medium variant. Removing this line would leave this type styled
            // by whatever its inherited base key resolves to.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonPrimaryDestructiveSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonPrimaryDestructiveSmall)));
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class VideoOSButtonSecondaryDestructiveMedium : VideoOSButtonBase
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSButtonSecondaryDestructiveMedium()
        {
            // Gives this type its own style key, separate from the primary variants above.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonSecondaryDestructiveMedium), new FrameworkPropertyMetadata(typeof(VideoOSButtonSecondaryDestructiveMedium)));
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class VideoOSButtonSecondaryDestructiveSmall : VideoOSButtonBase
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSButtonSecondaryDestructiveSmall()
        {
            // Registers a key distinct from the secondary medium type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonSecondaryDestructiveSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonSecondaryDestructiveSmall)));
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class VideoOSButtonTextDestructiveSmall : VideoOSButtonBase
    {
        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSButtonTextDestructiveSmall()
        {
            // Registers this type's own key like the others; its brushes still come from the base
            // properties.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTextDestructiveSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonTextDestructiveSmall)));
        }
    }
}
