using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// The small interactive text block, as the text of a small borderless drop-down: its
    /// appearance and its interactive state (idle, hovered, pressed) decide its look.
    /// </summary>
    public sealed class VideoOSTextBlockInteractiveSmall : VideoOSTextBlockBase
    {
        public enum Appearances
        {
            HighEmphasis,
            Primary
        }

        public enum InteractiveStates
        {
            Idle,
            Hovered,
            Pressed
        }

        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(nameof(Appearance), typeof(Appearances), typeof(VideoOSTextBlockInteractiveSmall), new PropertyMetadata(Appearances.Primary));

        public static readonly DependencyProperty InteractiveStateProperty = DependencyProperty.Register(nameof(InteractiveState), typeof(InteractiveStates), typeof(VideoOSTextBlockInteractiveSmall), new PropertyMetadata(InteractiveStates.Idle));

        static VideoOSTextBlockInteractiveSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTextBlockInteractiveSmall), new FrameworkPropertyMetadata(typeof(VideoOSTextBlockInteractiveSmall)));
            ThemeManager.InitializeThemingSystem();
        }

        public Appearances Appearance
        {
            get => (Appearances)GetValue(AppearanceProperty);
            set => SetValue(AppearanceProperty, value);
        }

        public InteractiveStates InteractiveState
        {
            get => (InteractiveStates)GetValue(InteractiveStateProperty);
            set => SetValue(InteractiveStateProperty, value);
        }
    }
}
