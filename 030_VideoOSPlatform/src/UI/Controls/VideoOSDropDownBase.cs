using System.Collections;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the drop-downs: a control that shows <see cref="SelectedItem"/> and, when clicked,
    /// opens a context menu with an item per element of <see cref="ItemsSource"/>. Choosing an item
    /// selects it. An element is shown by its own data when it is a <see cref="VideoOSDropDownItem"/>
    /// or a <see cref="VideoOSDropDownMenuItem"/>, and otherwise by its property named
    /// <see cref="ItemDataPropertyName"/>, or itself when that is not set.
    /// </summary>
    public abstract class VideoOSDropDownBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(VideoOSDropDownBase), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(VideoOSDropDownBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ItemDataPropertyNameProperty = DependencyProperty.Register(
            nameof(ItemDataPropertyName), typeof(string), typeof(VideoOSDropDownBase), new PropertyMetadata(null));

        private static readonly DependencyPropertyKey IsOpenPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsOpen), typeof(bool), typeof(VideoOSDropDownBase), new PropertyMetadata(false));

        public static readonly DependencyProperty IsOpenProperty = IsOpenPropertyKey.DependencyProperty;

        internal VideoOSDropDownBase()
        {
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string ItemDataPropertyName
        {
            get => (string)GetValue(ItemDataPropertyNameProperty);
            set => SetValue(ItemDataPropertyNameProperty, value);
        }

        /// <summary>
        /// True while the context menu is open.
        /// </summary>
        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            private set => SetValue(IsOpenPropertyKey, value);
        }

        /// <summary>
        /// The width of the context menu; null lets the menu size itself.
        /// </summary>
        internal virtual double? ContextMenuDesiredWidth => ActualWidth;

        /// <summary>
        /// The distance between the placement target and the context menu.
        /// </summary>
        internal virtual double? ContextMenuVerticalOffset => null;

        /// <summary>
        /// The element that the context menu opens below.
        /// </summary>
        internal virtual UIElement ContextMenuPlacementTarget => this;

        /// <summary>
        /// The context menu of the drop-down's size.
        /// </summary>
        internal virtual VideoOSContextMenuBase CreateContextMenu()
        {
            return new VideoOSContextMenuLarge();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!e.Handled)
            {
                e.Handled = true;
                OpenContextMenu();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && (e.Key == Key.Enter || e.Key == Key.Space || e.Key == Key.F4 || (e.SystemKey == Key.Down && Keyboard.Modifiers == ModifierKeys.Alt)))
            {
                e.Handled = true;
                OpenContextMenu();
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSDropDownBaseAutomationPeer(this);
        }

        private void OpenContextMenu()
        {
            if (IsOpen || !IsEnabled || ItemsSource == null)
            {
                return;
            }

            var contextMenu = CreateContextMenu();
            foreach (var item in ItemsSource)
            {
                var menuItem = CreateContextMenuItem(item);
                menuItem.Click += ContextMenuItem_Click;
                contextMenu.Items.Add(menuItem);
            }

            contextMenu.PlacementTarget = ContextMenuPlacementTarget ?? this;
            contextMenu.Placement = PlacementMode.Bottom;
            contextMenu.VerticalOffset = ContextMenuVerticalOffset ?? 0;
            if (ContextMenuDesiredWidth.HasValue)
            {
                contextMenu.MinWidth = ContextMenuDesiredWidth.Value;
            }

            contextMenu.Closed += ContextMenu_Closed;
            IsOpen = true;
            contextMenu.IsOpen = true;
        }

        private VideoOSContextMenuItem CreateContextMenuItem(object item)
        {
            var isSelected = Equals(item, SelectedItem);
            switch (item)
            {
                case VideoOSDropDownItem dropDownItem:
                    return dropDownItem.AsContextMenuItem(false, isSelected);
                case VideoOSDropDownMenuItem dropDownMenuItem:
                    return dropDownMenuItem.AsContextMenuItem(false, isSelected);
                default:
                    return new VideoOSContextMenuItem
                    {
                        Data = string.IsNullOrWhiteSpace(ItemDataPropertyName)
                            ? item
                            : item.ResolvePropertyValue<object>(ItemDataPropertyName, false, item),
                        IsChecked = isSelected,
                        CheckedAppearance = VideoOSContextMenuItem.CheckedAppearances.Highlight,
                        Tag = item
                    };
            }
        }

        private void ContextMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Each kind of menu item carries the element it shows in its Tag.
            SelectedItem = ((VideoOSContextMenuItem)sender).Tag;
        }

        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            var contextMenu = (VideoOSContextMenuBase)sender;
            contextMenu.Closed -= ContextMenu_Closed;
            foreach (VideoOSContextMenuItem menuItem in contextMenu.Items)
            {
                menuItem.Click -= ContextMenuItem_Click;
            }

            contextMenu.Items.Clear();
            IsOpen = false;
        }
    }
}
