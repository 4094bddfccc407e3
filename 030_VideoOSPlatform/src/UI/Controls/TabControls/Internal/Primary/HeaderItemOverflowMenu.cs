using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VideoOS.Platform.UI.Extensions;

namespace VideoOS.Platform.UI.Controls.TabControls.Internal.Primary
{
    /// <summary>
    /// The button at the end of a primary tab header that lists the tabs there is no room for.
    /// Clicking it opens a menu with a menu item per element of <see cref="Items"/>; choosing one
    /// selects that tab in the tab control that holds this button.
    /// </summary>
    internal sealed class HeaderItemOverflowMenu : Control
    {
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            nameof(Items), typeof(IList), typeof(HeaderItemOverflowMenu), new PropertyMetadata(null));

        static HeaderItemOverflowMenu()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HeaderItemOverflowMenu), new FrameworkPropertyMetadata(typeof(HeaderItemOverflowMenu)));
            ThemeManager.InitializeThemingSystem();
        }

        /// <summary>
        /// The tab items that are not shown in the header.
        /// </summary>
        public IList Items
        {
            get => (IList)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            var tabControl = this.FindAncestor<VideoOSTabControlBase>(true);
            if (e.Handled || Items == null || tabControl == null)
            {
                return;
            }

            e.Handled = true;
            var contextMenu = new VideoOSContextMenuSmall { PlacementTarget = this, Placement = PlacementMode.Bottom };
            foreach (var item in Items)
            {
                var menuItem = new VideoOSContextMenuItem
                {
                    Text = item is VideoOSTabControlItemBase tabControlItem
                        ? tabControlItem.Text
                        : item.ResolvePropertyValue(tabControl.ItemTextPropertyName, false, item?.ToString()),
                    IsChecked = Equals(item, tabControl.SelectedItem),
                    CheckedAppearance = VideoOSContextMenuItem.CheckedAppearances.Highlight,
                    Tag = item
                };
                menuItem.Click += (sender, args) => tabControl.SelectedItem = ((VideoOSContextMenuItem)sender).Tag;
                contextMenu.Items.Add(menuItem);
            }

            contextMenu.IsOpen = true;
        }
    }
}
