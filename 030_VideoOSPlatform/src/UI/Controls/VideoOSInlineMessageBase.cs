using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the inline messages: a short message, given as content, shown next to the input it
    /// is about. A standard message is shown as destructive text unless
    /// <see cref="AttenuateMessageText"/> is set.
    /// </summary>
    public abstract class VideoOSInlineMessageBase : ContentControl
    {
        public enum Appearances
        {
            Standard
        }

        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            nameof(Appearance), typeof(Appearances), typeof(VideoOSInlineMessageBase), new PropertyMetadata(Appearances.Standard));

        public static readonly DependencyProperty AttenuateMessageTextProperty = DependencyProperty.Register(
            nameof(AttenuateMessageText), typeof(bool), typeof(VideoOSInlineMessageBase), new PropertyMetadata(false));

        internal VideoOSInlineMessageBase()
        {
        }

        public Appearances Appearance
        {
            get => (Appearances)GetValue(AppearanceProperty);
            set => SetValue(AppearanceProperty, value);
        }

        public bool AttenuateMessageText
        {
            get => (bool)GetValue(AttenuateMessageTextProperty);
            set => SetValue(AttenuateMessageTextProperty, value);
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSInlineMessageBaseAutomationPeer(this);
        }
    }
}
