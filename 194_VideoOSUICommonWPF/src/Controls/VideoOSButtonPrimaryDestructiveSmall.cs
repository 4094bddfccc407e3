using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS button primary destructive style with small sized font.
    /// </summary>
    public class VideoOSButtonPrimaryDestructiveSmall : VideoOSButtonBase
    {

        static VideoOSButtonPrimaryDestructiveSmall()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies and sets its look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonPrimaryDestructiveSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonPrimaryDestructiveSmall)));
        }

    }
}
