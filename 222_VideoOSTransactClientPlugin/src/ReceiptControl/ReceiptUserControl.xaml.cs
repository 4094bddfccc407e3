/*
 * Code-behind for the receipt list. Init binds a view model. Selection changes either centre items
 * selected by code or undo user selections the view model does not allow. Arrow keys ask the view
 * model to reload around the selection, and mouse-wheel scrolling is swallowed. Centring assumes
 * item-based scrolling and turns pixel space into an item offset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    public partial class ReceiptUserControl
    {
        /// <summary>
        /// Height assumed while centring for items whose container has not been generated.
        /// </summary>
        public const double MinItemHeight = 15;

        private ReceiptViewModel _viewModel;

        public ReceiptUserControl()
        {
            InitializeComponent();
        }

        public void Init(ReceiptViewModel viewModel)
        {
            DataContext = viewModel;
            _viewModel = viewModel;
        }

        /// <summary>
        /// Distance from the top of the first item to the middle of the selected one, from measured
        /// heights; items without a container add nothing. Example: heights 20, 20, 20 with the
        /// third selected give 20 + 20 + 10 = 50. Returns 0 when the selected item has no
        /// container.
        /// </summary>
        public double SelectedItemVerticalPosition
        {
            get
            {
                var container = _listBox.ItemContainerGenerator.ContainerFromItem(_viewModel.SelectedItem) as ListBoxItem;

                if (container == null)
                    return 0;

                var index = _listBox.ItemContainerGenerator.IndexFromContainer(container);
                double pos = 0;

                for (var i = 0; i <= index; i++)
                {
                    var item = _listBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;

                    if (item != null)
                    {
                        item.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        pos += i != index ? item.DesiredSize.Height : item.DesiredSize.Height / 2;
                    }
                }

                return pos;
            }
        }

        private void _listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count > 0)
            {
                if (_viewModel.AllowUserSelection)
                {
                    // Only selections made by code scroll; UpdateLayout runs first so the new
                    // item's container exists before centring.
                    if (_viewModel.ChangingSelectedItemFromCode)
                    {
                        _listBox.UpdateLayout();
                        ScrollToCenter(e.AddedItems[0]);
                    }
                }
                else
                {
                    // Setting the list back raises this event again, but the item then matches and
                    // nothing more happens.
                    if (_listBox.SelectedItem != _viewModel.LastItemSelectedFromCode)
                    {
                        _listBox.SelectedItem = _viewModel.LastItemSelectedFromCode;
                    }
                }
            }
        }

        /// <summary>
        /// Counts how many preceding items fit in the space above a centred item, then scrolls so
        /// the first of them is at the top. Example: a 200 high list and a 20 high item leave 90;
        /// four 20 high items above use 80 and the fifth overflows, so the offset is the index
        /// minus 4. Near the top the offset becomes 0.
        /// </summary>
        private void ScrollToCenter(object item)
        {
            if (ScrollViewer.GetCanContentScroll(_listBox))
            {
                var container = _listBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                var indexOfItem = _listBox.ItemContainerGenerator.IndexFromContainer(container);

                var topLimit = (_listBox.ActualHeight - container.ActualHeight)/2;

                var numberOfItemsToSkip = 0;
                for (; numberOfItemsToSkip < indexOfItem; numberOfItemsToSkip++)
                {
                    var skippedContainer =
                        _listBox.ItemContainerGenerator.ContainerFromIndex((indexOfItem - numberOfItemsToSkip) - 1) as
                            ListBoxItem;

                    topLimit -= skippedContainer != null ? skippedContainer.ActualHeight : MinItemHeight;

                    if (topLimit < 0)
                        break;
                }

                var itemsHost = VisualTreeHelper.GetParent(container) as IScrollInfo;
                itemsHost.SetVerticalOffset(indexOfItem - numberOfItemsToSkip);
            }
        }

        /// <summary>
        /// Marks wheel events handled so the list cannot be scrolled with the wheel.
        /// </summary>
        private void OnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        private void _listBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                _viewModel.SelectionChangedByUserKey();
                if (_listBox.SelectedItem != null)
                {
                    ScrollToCenter(_listBox.SelectedItem);
                }
            }
        }
    }
}
