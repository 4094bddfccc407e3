/*
 * Menu item that builds its Header from Data or Text and its Icon from IconSource through
 * property-changed callbacks, and tracks whether it is being pressed with the left mouse button,
 * Enter or Space. The pressed flag is a read-only dependency property whose changes raise a
 * bubbling routed event; it is cleared on release, when the mouse leaves, or when keyboard focus
 * is lost. IsDestructive and CheckedAppearance only hold values and have no logic in this class.
 * UI automation goes through its own peer.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform.UI.Automation.AutomationPeers;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A menu item of the VideoOS context menus. Its header is <see cref="Data"/>, shown with
    /// <see cref="ContentTemplate"/>, or else <see cref="Text"/>; <see cref="IconSource"/> is shown as
    /// its icon.
    /// </summary>
    public class VideoOSContextMenuItem : MenuItem
    {
        /// <summary>
        /// How a checked item is marked.
        /// </summary>
        public enum CheckedAppearances
        {
            None,
            Marked,
            Checkmark,
            Highlight,
            LeftText
        }

        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register(
            nameof(IconSource), typeof(VideoOSIconSourceBase), typeof(VideoOSContextMenuItem),
            new PropertyMetadata(null, (o, args) => ((VideoOSContextMenuItem)o).UpdateIcon()));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(VideoOSContextMenuItem),
            new PropertyMetadata(null, (o, args) => ((VideoOSContextMenuItem)o).UpdateHeader()));

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            nameof(Data), typeof(object), typeof(VideoOSContextMenuItem),
            new PropertyMetadata(null, (o, args) => ((VideoOSContextMenuItem)o).UpdateHeader()));

        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register(
            nameof(ContentTemplate), typeof(DataTemplate), typeof(VideoOSContextMenuItem),
            new PropertyMetadata(null, (o, args) => ((VideoOSContextMenuItem)o).HeaderTemplate = (DataTemplate)args.NewValue));

        public static readonly DependencyProperty IsDestructiveProperty = DependencyProperty.Register(
            nameof(IsDestructive), typeof(bool), typeof(VideoOSContextMenuItem), new PropertyMetadata(false));

        public static readonly DependencyProperty CheckedAppearanceProperty = DependencyProperty.Register(
            nameof(CheckedAppearance), typeof(CheckedAppearances), typeof(VideoOSContextMenuItem),
            new PropertyMetadata(CheckedAppearances.Marked));

        private static readonly DependencyPropertyKey IsPressedByMouseOrKeyboardPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsPressedByMouseOrKeyboard), typeof(bool), typeof(VideoOSContextMenuItem),
            new PropertyMetadata(false, (o, args) => ((VideoOSContextMenuItem)o).RaiseEvent(new RoutedEventArgs(IsPressedByMouseOrKeyboardChangedEvent))));

        /// <summary>
        /// Public read-only handle; the key that can set the value is private, so only this class
        /// changes it.
        /// </summary>
        public static readonly DependencyProperty IsPressedByMouseOrKeyboardProperty = IsPressedByMouseOrKeyboardPropertyKey.DependencyProperty;

        public static readonly RoutedEvent IsPressedByMouseOrKeyboardChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(IsPressedByMouseOrKeyboardChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSContextMenuItem));

        static VideoOSContextMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSContextMenuItem), new FrameworkPropertyMetadata(typeof(VideoOSContextMenuItem)));
            ThemeManager.InitializeThemingSystem();
        }

        public VideoOSIconSourceBase IconSource
        {
            get => (VideoOSIconSourceBase)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        public bool IsDestructive
        {
            get => (bool)GetValue(IsDestructiveProperty);
            set => SetValue(IsDestructiveProperty, value);
        }

        public CheckedAppearances CheckedAppearance
        {
            get => (CheckedAppearances)GetValue(CheckedAppearanceProperty);
            set => SetValue(CheckedAppearanceProperty, value);
        }

        /// <summary>
        /// True while the item is held down with the left mouse button, Enter or Space.
        /// </summary>
        public bool IsPressedByMouseOrKeyboard
        {
            get => (bool)GetValue(IsPressedByMouseOrKeyboardProperty);
            private set => SetValue(IsPressedByMouseOrKeyboardPropertyKey, value);
        }

        /// <summary>
        /// Raised when <see cref="IsPressedByMouseOrKeyboard"/> changes.
        /// </summary>
        public event RoutedEventHandler IsPressedByMouseOrKeyboardChanged
        {
            add => AddHandler(IsPressedByMouseOrKeyboardChangedEvent, value);
            remove => RemoveHandler(IsPressedByMouseOrKeyboardChangedEvent, value);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            IsPressedByMouseOrKeyboard = true;
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            IsPressedByMouseOrKeyboard = false;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving clears the flag so that a button release outside the item, which this item
            // may not receive, cannot leave it stuck at true.
            IsPressedByMouseOrKeyboard = false;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Only Enter and Space count; any other key leaves the flag unchanged.
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                IsPressedByMouseOrKeyboard = true;
            }
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                IsPressedByMouseOrKeyboard = false;
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // Losing focus clears the flag because a key released after focus has moved would not
            // reach OnPreviewKeyUp here.
            IsPressedByMouseOrKeyboard = false;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSContextMenuItemAutomationPeer(this);
        }

        private void UpdateHeader()
        {
            // Data wins whenever it is not null: with Text "Delete" and an object in Data, the
            // object is shown through ContentTemplate; with both null the header is null.
            Header = Data ?? Text;
        }

        private void UpdateIcon()
        {
            // A new 16 by 16 VideoOSIcon is made on every change rather than updating the old one;
            // a null source clears the icon.
            Icon = IconSource == null ? null : new VideoOSIcon { IconSource = IconSource, Width = 16, Height = 16 };
        }
    }
}
