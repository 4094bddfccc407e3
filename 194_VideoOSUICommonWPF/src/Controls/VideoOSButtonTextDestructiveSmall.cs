using System.Windows;

using VideoOS.Platform.UI.Controls.Internal;

namespace VideoOS.UI.Common.WPF.Controls
{

    /// <summary>
    /// Represents a VideoOS button text destructive style with small sized font.
    /// </summary>
    public class VideoOSButtonTextDestructiveSmall : VideoOSButtonBase
    {

        static VideoOSButtonTextDestructiveSmall()
        {
            // Points the default style key at this type so a theme style keyed by this type
            // applies and sets its look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonTextDestructiveSmall), new FrameworkPropertyMetadata(typeof(VideoOSButtonTextDestructiveSmall)));
        }

    }
}
