using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Controls.Popups;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Represents a styled popover (like <see cref="ToolTip"/>), that always appears on top of its parent and allows any content inside its boundaries.
    /// </summary>
    [ContentProperty("Child")]
    public sealed class VideoOSPopover : FrameworkElement, IAddChild
    {
        /// <summary>
        /// Designates the <see cref="Opened"/> routed event.
        /// </summary>
        public static readonly RoutedEvent OpenedEvent = EventManager.RegisterRoutedEvent("Opened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSPopover));

        /// <summary>
        /// Designates the <see cref="Closed"/> routed event.
        /// </summary>
        public static readonly RoutedEvent ClosedEvent = EventManager.RegisterRoutedEvent("Closed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSPopover));

        /// <summary>
        /// Occurs when the inner <see cref="Popup"/> control is opened.
        /// </summary>
        public event RoutedEventHandler Opened
        {
            add { AddHandler(OpenedEvent, value); }
            remove { RemoveHandler(OpenedEvent, value); }
        }

        /// <summary>
        /// Occurs when the inner <see cref="Popup"/> control is closed.
        /// </summary>
        public event RoutedEventHandler Closed
        {
            add { AddHandler(ClosedEvent, value); }
            remove { RemoveHandler(ClosedEvent, value); }
        }

        /// <summary>
        /// Gets or sets arbitrary UI element that is rendered inside the popover.
        /// </summary>
        public UIElement Child
        {
            get { return (UIElement)GetValue(ChildProperty); }
            set { SetValue(ChildProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="Child"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildProperty =
            DependencyProperty.Register("Child", typeof(UIElement), typeof(VideoOSPopover), new FrameworkPropertyMetadata(null, (o, args) =>
            {
                VideoOSPopover self = (VideoOSPopover)o;
                self.OnChildChanged();
            }));

        /// <summary>
        /// Gets or sets text that is displayed inside the popover.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="Text"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(VideoOSPopover), new FrameworkPropertyMetadata(null, (o, args) =>
            {
                VideoOSPopover self = (VideoOSPopover)o;
                self.OnTextChanged();
            }));

        /// <summary>
        /// Gets or sets horizontal alignment of the <see cref="Text"/> inside the popover.
        /// </summary>
        public TextAlignments TextAlignment
        {
            get { return (TextAlignments)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="TextAlignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.Register("TextAlignment", typeof(TextAlignments), typeof(VideoOSPopover), new FrameworkPropertyMetadata(TextAlignments.Left, (o, args) =>
            {
                VideoOSPopover self = (VideoOSPopover)o;
                self.OnTextAlignmentChanged();
            }));

        /// <summary>
        /// Gets or sets whether the current <see cref="VideoOSPopover"/> control is open (visible).
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="IsOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(VideoOSPopover), new FrameworkPropertyMetadata(false, (o, args) =>
            {
                VideoOSPopover self = (VideoOSPopover)o;
                self.OnIsOpenChanged();
            }));

        /// <summary>
        /// Gets or sets whether the current <see cref="VideoOSPopover"/> control stays open (visible). The other popovers remain closed if the current control stays open.
        /// </summary>
        public bool StaysOpen
        {
            get { return (bool)GetValue(StaysOpenProperty); }
            set { SetValue(StaysOpenProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="StaysOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StaysOpenProperty =
            DependencyProperty.Register("StaysOpen", typeof(bool), typeof(VideoOSPopover), new FrameworkPropertyMetadata(false, (o, args) =>
            {
                VideoOSPopover self = (VideoOSPopover)o;
                self.OnStaysOpenChanged();
            }));

        /// <summary>
        /// Gets or sets the element that is used to determine the popover placement. The popover position updates when the position of the <b>PlacementTarget</b> changes.
        /// </summary>
        public FrameworkElement PlacementTarget
        {
            get { return (FrameworkElement)GetValue(PlacementTargetProperty); }
            set { SetValue(PlacementTargetProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="PlacementTarget"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlacementTargetProperty =
            DependencyProperty.Register("PlacementTarget", typeof(FrameworkElement), typeof(VideoOSPopover), new FrameworkPropertyMetadata(null, (o, args) =>
            {
                VideoOSPopover self = (VideoOSPopover)o;
                self.OnPlacementTargetChanged();
            }));

        /// <summary>
        /// Gets or sets the popover's appearance option.
        /// </summary>
        public Appearances Appearance
        {
            get { return (Appearances)GetValue(AppearanceProperty); }
            set { SetValue(AppearanceProperty, value); }
        }

        /// <summary>
        /// Designates the <see cref="Appearance"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AppearanceProperty =
            DependencyProperty.Register("Appearance", typeof(Appearances), typeof(VideoOSPopover), new PropertyMetadata(Appearances.PrimaryDark, (o, args) =>
            {
                VideoOSPopover self = (VideoOSPopover)o;
                self.OnAppearanceChanged();
            }));

        /// <summary>
        /// XAML child content lands here; a non-UIElement is rejected, while null is accepted and
        /// clears Child so that Text is shown instead.
        /// </summary>
        void IAddChild.AddChild(object value)
        {
            var uiElem = value as UIElement;
            if (uiElem == null && value != null)
                throw new ArgumentException("Value must be of type UIElement or null", "value");

            Child = uiElem;
        }

        /// <summary>
        /// Bare text written inside the element in XAML becomes Text, which is shown only while
        /// Child is null.
        /// </summary>
        void IAddChild.AddText(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Every opening builds a fresh Popup rather than reusing the previous one, so settings
        /// from an earlier session never carry over. Closing only asks the popup to close; the
        /// field is cleared later in _popup_Closed.
        /// </summary>
        private void OnIsOpenChanged()
        {
            if (IsOpen)
            {
                // With no explicit PlacementTarget the popup anchors to the nearest
                // FrameworkElement ancestor, which the true argument may allow to be this element
                // itself.
                _popup = new Popup
                {
                    AllowsTransparency = true,
                    PlacementTarget = PlacementTarget ?? this.FindAncestor<FrameworkElement>(true),
                    Placement = PlacementMode.Custom,
                    StaysOpen = StaysOpen
                };
                _popup.Child = new PopoverContent(_popup) { Appearance = Appearance };
                // Content must be set after _popup.Child exists, because UpdatePopoverContent
                // casts Child to PopoverContent.
                UpdatePopoverContent();
                // Subscribing before IsOpen is set ensures a close that happens straight away is
                // still observed and cleaned up.
                _popup.Closed += _popup_Closed;
                _popup.IsOpen = true;

                RaiseEvent(new RoutedEventArgs(OpenedEvent));
            }
            else
            {
                // The null check covers closing when no popup was created, for example when IsOpen
                // is reset from _popup_Closed after the popup has already gone.
                if (_popup != null)
                    _popup.IsOpen = false;

                // Closed is raised even when there was no popup to close, so handlers may see it
                // without a matching Opened.
                RaiseEvent(new RoutedEventArgs(ClosedEvent));
            }
        }

        private void OnTextChanged()
        {
            UpdatePopoverContent();
        }

        private void OnTextAlignmentChanged()
        {
            UpdatePopoverContent();
        }

        private void OnChildChanged()
        {
            UpdatePopoverContent();
        }

        /// <summary>
        /// Only a popup that is already open needs updating; a new popup copies StaysOpen when it
        /// is created.
        /// </summary>
        private void OnStaysOpenChanged()
        {
            if (_popup != null)
                _popup.StaysOpen = StaysOpen;
        }

        private void OnPlacementTargetChanged()
        {
            if (_popup != null)
            {
                // Falls back to the ancestor in the same way as opening does, so clearing
                // PlacementTarget re-anchors the popup instead of leaving it without a target.
                _popup.PlacementTarget = PlacementTarget ?? this.FindAncestor<FrameworkElement>(true);
                
                // Detaching and reattaching the same child makes the popup run its layout and
                // custom placement again against the new target, while keeping the existing
                // PopoverContent instance.
                var child = _popup.Child;
                _popup.Child = null;
                _popup.Child = child;
            }
        }

        private void OnAppearanceChanged()
        {
            UpdatePopoverContent();
        }

        /// <summary>
        /// Does nothing while closed; opening calls this again, so changes made while closed still
        /// show up.
        /// </summary>
        private void UpdatePopoverContent()
        {
            if (_popup != null)
            {
                var content = (PopoverContent)_popup.Child;
                content.Appearance = Appearance;
                content.TextAlignment = TextAlignment;
                // Child takes precedence over Text. When both are null the content is null and the
                // popover is empty.
                content.Content = Child ?? (object)Text;
            }
        }

        /// <summary>
        /// The handler unsubscribes and detaches the content of whichever popup closed, so the
        /// PopoverContent does not stay parented to a dead popup.
        /// </summary>
        private void _popup_Closed(object sender, EventArgs e)
        {
            Popup popup = (Popup)sender;
            popup.Closed -= _popup_Closed;
            popup.Child = null;
            // A popup closed after a newer one has replaced it must not clear _popup or reset
            // IsOpen, because that state now belongs to the newer popup.
            if (popup == _popup)
            {
                _popup = null;
                // Setting IsOpen to false here runs OnIsOpenChanged again. At that point _popup is
                // already null, so the only effect is raising Closed.
                this.SetCurrentValue(IsOpenProperty, false); //to avoid 2-way changes binding does not get set.
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSPopoverAutomationPeer(this);
        }

        private Popup _popup;

        /// <summary>
        /// Enumerates the available visual variants for the <see cref="VideoOSPopover"/> control.
        /// </summary>
        public enum Appearances
        {
            /// <summary>
            /// Use <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverPrimaryDarkBackgroundBrush"/> for background color, <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverPrimaryDarkForegroundBrush"/> for text color and <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverPrimaryDarkBorderBrush"/> for the outline of the <see cref="VideoOSPopover"/> control.
            /// </summary>
            PrimaryDark,

            /// <summary>
            /// Use <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverPrimaryLightBackgroundBrush"/> for background color, <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverPrimaryLightForegroundBrush"/> for text color and <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverPrimaryLightBorderBrush"/> for the outline of the <see cref="VideoOSPopover"/> control.
            /// </summary>
            PrimaryLight,

            /// <summary>
            /// Use <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverAccentBackgroundBrush"/> for background color, <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverAccentForegroundBrush"/> for text color and <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverAccentBorderBrush"/> for the outline of the <see cref="VideoOSPopover"/> control.
            /// </summary>
            Accent,

            /// <summary>
            /// Use <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverNeutralBackgroundBrush"/> for background color, <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverNeutralForegroundBrush"/> for text color and <see cref="ResourceKeysInternal.VideoOSResourceKeysInternalVideoOSPopoverNeutralBorderBrush"/> for the outline of the <see cref="VideoOSPopover"/> control.
            /// </summary>
            Neutral
        }

        /// <summary>
        /// Enumerates the available horizontal alignments of the <see cref="VideoOSPopover.Text"/>.
        /// </summary>
        public enum TextAlignments
        {
            /// <summary>
            /// Aligns the <see cref="VideoOSPopover.Text"/> to the left within the <see cref="VideoOSPopover"/> control.
            /// </summary>
            Left,
            
            /// <summary>
            /// Centers the <see cref="VideoOSPopover.Text"/> horizontally within the <see cref="VideoOSPopover"/> control.
            /// </summary>
            Center,
            
            /// <summary>
            /// Aligns the <see cref="VideoOSPopover.Text"/> to the right within the <see cref="VideoOSPopover"/> control.
            /// </summary>
            Right
        }
    }
}
