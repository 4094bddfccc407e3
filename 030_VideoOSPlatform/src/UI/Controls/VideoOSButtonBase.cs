using System.Windows;
using System.Windows.Automation.Peers;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the VideoOS buttons. It adds to the brush properties of the base button a way to show
    /// the button pressed while it is not, for a button whose menu or popup is open, and an event
    /// for the changes of IsPressed.
    /// </summary>
    public abstract class VideoOSButtonBase : Internal.VideoOSButtonBase
    {
        public static readonly DependencyProperty ForcePressedStateProperty = DependencyProperty.Register(
            nameof(ForcePressedState),
            typeof(bool),
            typeof(VideoOSButtonBase),
            new PropertyMetadata(false));

        public static readonly RoutedEvent IsPressedChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(IsPressedChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSButtonBase));

        static VideoOSButtonBase()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonBase), new FrameworkPropertyMetadata(typeof(VideoOSButtonBase)));
            ThemeManager.InitializeThemingSystem();
        }

        internal VideoOSButtonBase()
        {
        }

        /// <summary>
        /// When true the button looks pressed whatever the mouse does.
        /// </summary>
        public bool ForcePressedState
        {
            get => (bool)GetValue(ForcePressedStateProperty);
            set => SetValue(ForcePressedStateProperty, value);
        }

        /// <summary>
        /// Raised when IsPressed changes, for a button that acts while it is held down.
        /// </summary>
        public event RoutedEventHandler IsPressedChanged
        {
            add => AddHandler(IsPressedChangedEvent, value);
            remove => RemoveHandler(IsPressedChangedEvent, value);
        }

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            RaiseEvent(new RoutedEventArgs(IsPressedChangedEvent, this));
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSButtonBaseAutomationPeer(this);
        }
    }
}
