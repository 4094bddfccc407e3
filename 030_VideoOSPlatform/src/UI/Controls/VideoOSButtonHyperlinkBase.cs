using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// This is the base class for all VideoOS hyperlink buttons.
    /// </summary>
    public abstract class VideoOSButtonHyperlinkBase : VideoOSButtonBase
    {
        static VideoOSButtonHyperlinkBase()
        {
            // Subclasses that do not override the style key fall back to the style keyed by this
            // base type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonHyperlinkBase), new FrameworkPropertyMetadata(typeof(VideoOSButtonHyperlinkBase)));
            ThemeManager.InitializeThemingSystem();
        }

        internal VideoOSButtonHyperlinkBase()
        {
        }
    }
}
