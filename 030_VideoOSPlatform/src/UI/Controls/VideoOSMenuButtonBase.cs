using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A button that opens a context menu of <see cref="Actions"/> below itself. It shows its
    /// <see cref="IconSource"/>, its content and, while <see cref="IsMenuIndicatorIconVisible"/>, a
    /// chevron. The template must hold a Button named PART_Button.
    /// </summary>
    public abstract class VideoOSMenuButtonBase : ContentControl
    {
        /// <summary>
        /// The size of the context menu items.
        /// </summary>
        internal enum MenuSizes
        {
            Small,
            Large
        }

        public static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(
            nameof(Actions), typeof(List<VideoOSActionBase>), typeof(VideoOSMenuButtonBase), new PropertyMetadata(null));

        public static readonly DependencyProperty IconSourceProperty = DependencyProperty.Register(
            nameof(IconSource), typeof(VideoOSIconSourceBase), typeof(VideoOSMenuButtonBase), new PropertyMetadata(null));

        public static readonly DependencyProperty IsMenuIndicatorIconVisibleProperty = DependencyProperty.Register(
            nameof(IsMenuIndicatorIconVisible), typeof(bool), typeof(VideoOSMenuButtonBase), new PropertyMetadata(true));

        private static readonly DependencyPropertyKey IsOpenPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsOpen), typeof(bool), typeof(VideoOSMenuButtonBase), new PropertyMetadata(false));

        public static readonly DependencyProperty IsOpenProperty = IsOpenPropertyKey.DependencyProperty;

        public static readonly RoutedEvent OpenedEvent = EventManager.RegisterRoutedEvent(
            nameof(Opened), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSMenuButtonBase));

        public static readonly RoutedEvent ClosedEvent = EventManager.RegisterRoutedEvent(
            nameof(Closed), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSMenuButtonBase));

        private Button _button;

        internal VideoOSMenuButtonBase()
        {
            // A list of its own, so that actions can be added in XAML.
            SetCurrentValue(ActionsProperty, new List<VideoOSActionBase>());
        }

        public List<VideoOSActionBase> Actions
        {
            get => (List<VideoOSActionBase>)GetValue(ActionsProperty);
            set => SetValue(ActionsProperty, value);
        }

        public VideoOSIconSourceBase IconSource
        {
            get => (VideoOSIconSourceBase)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        public bool IsMenuIndicatorIconVisible
        {
            get => (bool)GetValue(IsMenuIndicatorIconVisibleProperty);
            set => SetValue(IsMenuIndicatorIconVisibleProperty, value);
        }

        /// <summary>
        /// True while the menu is open.
        /// </summary>
        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            private set => SetValue(IsOpenPropertyKey, value);
        }

        public event RoutedEventHandler Opened
        {
            add => AddHandler(OpenedEvent, value);
            remove => RemoveHandler(OpenedEvent, value);
        }

        public event RoutedEventHandler Closed
        {
            add => AddHandler(ClosedEvent, value);
            remove => RemoveHandler(ClosedEvent, value);
        }

        /// <summary>
        /// Small buttons open a menu of small items, the others a menu of large items.
        /// </summary>
        internal abstract MenuSizes MenuSize { get; }

        public override void OnApplyTemplate()
        {
            if (_button != null)
            {
                _button.Click -= Button_Click;
            }

            base.OnApplyTemplate();

            _button = this.GetTemplateChild<Button>("PART_Button");
            if (_button != null)
            {
                _button.Click += Button_Click;
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSMenuButtonBaseAutomationPeer(this);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (IsOpen || Actions == null)
            {
                return;
            }

            var contextMenu = MenuSize == MenuSizes.Small ? (VideoOSContextMenuBase)new VideoOSContextMenuSmall() : new VideoOSContextMenuLarge();
            foreach (var action in Actions)
            {
                contextMenu.Items.Add(action.AsContextMenuItem());
            }

            contextMenu.PlacementTarget = this;
            contextMenu.Placement = PlacementMode.Bottom;
            contextMenu.Opened += ContextMenu_Opened;
            contextMenu.Closed += ContextMenu_Closed;
            contextMenu.IsOpen = true;
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            IsOpen = true;
            RaiseEvent(new RoutedEventArgs(OpenedEvent, this));
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            var contextMenu = (VideoOSContextMenuBase)sender;
            contextMenu.Opened -= ContextMenu_Opened;
            contextMenu.Closed -= ContextMenu_Closed;
            // The items were built for this opening only.
            contextMenu.Items.Clear();

            IsOpen = false;
            RaiseEvent(new RoutedEventArgs(ClosedEvent, this));
        }
    }
}
