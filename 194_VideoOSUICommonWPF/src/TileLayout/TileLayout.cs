using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.SmoothScroller;

namespace VideoOS.UI.Common.WPF.TileLayout
{
    /// <summary>
    /// Shows the items of ItemsSource as tiles in rows, scrolling vertically. Each tile is the UIElement that
    /// ItemUserControlFactory creates for its item (a TextBlock without a factory) inside a border. The requested
    /// ItemSize sets the number of columns that fit the width; the tiles then fill the width (ActualItemSize).
    /// A click selects a tile (Ctrl+click adds or removes it), a double click or Enter activates it.
    /// </summary>
    public class TileLayout : ScrollViewer
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(TileLayout), new PropertyMetadata(null, (d, e) => ((TileLayout)d).OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue)));

        public static readonly DependencyProperty ItemSizeProperty = DependencyProperty.Register(
            nameof(ItemSize), typeof(Size), typeof(TileLayout), new PropertyMetadata(new Size(270, 216), (d, e) => ((TileLayout)d).UpdateActualItemSize()));

        public static readonly DependencyProperty ItemCornerRadiusProperty = DependencyProperty.Register(
            nameof(ItemCornerRadius), typeof(CornerRadius), typeof(TileLayout), new PropertyMetadata(new CornerRadius(2)));

        public static readonly DependencyProperty ItemFocussedBorderBrushProperty = DependencyProperty.Register(
            nameof(ItemFocussedBorderBrush), typeof(Brush), typeof(TileLayout), new PropertyMetadata(SystemColors.HighlightBrush, (d, e) => ((TileLayout)d).UpdateSelectionBorders()));

        private readonly WrapPanel _panel = new WrapPanel { Orientation = Orientation.Horizontal };
        private readonly Dictionary<object, Border> _tiles = new Dictionary<object, Border>();
        private HashSet<object> _selectedItems = new HashSet<object>();
        private Size _actualItemSize;

        public event EventHandler<ItemEventArgs> ItemActivated;

        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged;

        public event EventHandler ActualItemSizeChanged;

        public TileLayout()
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            Focusable = true;
            Content = _panel;
            SizeChanged += (sender, args) => UpdateActualItemSize();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// The requested size of a tile. Its width sets how many columns fit; the height keeps its ratio to the width.
        /// </summary>
        public Size ItemSize
        {
            get => (Size)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public CornerRadius ItemCornerRadius
        {
            get => (CornerRadius)GetValue(ItemCornerRadiusProperty);
            set => SetValue(ItemCornerRadiusProperty, value);
        }

        public Brush ItemFocussedBorderBrush
        {
            get => (Brush)GetValue(ItemFocussedBorderBrushProperty);
            set => SetValue(ItemFocussedBorderBrushProperty, value);
        }

        public IItemUserControlFactory ItemUserControlFactory { get; set; }

        /// <summary>
        /// The size the tiles are shown in: the width divided evenly among the columns that fit.
        /// </summary>
        public Size ActualItemSize => _actualItemSize;

        /// <summary>
        /// The selected items. Setting it selects those items; SelectedItemsChanged reports the change as not user triggered.
        /// </summary>
        public ISet<object> SelectedItems
        {
            get => new HashSet<object>(_selectedItems);
            set => SetSelection(value ?? Enumerable.Empty<object>(), false);
        }

        /// <summary>
        /// The ranges of tile widths, narrowest first, that give each number of columns the available width holds,
        /// from as many columns of at least minimumColumnWidth as fit down to one column. A width in (From, To] gives
        /// the column count whose tiles are To wide.
        /// </summary>
        public List<ColumnDefinition> GetColumnDefinitions(double minimumColumnWidth)
        {
            double width = AvailableWidth;
            var result = new List<ColumnDefinition>();
            int maxColumns = Math.Max(1, (int)Math.Floor(width / minimumColumnWidth));
            for (int columns = maxColumns; columns >= 1; columns--)
            {
                double to = width / columns;
                result.Add(new ColumnDefinition { From = Math.Min(to, Math.Max(minimumColumnWidth, width / (columns + 1))), To = to });
            }
            return result;
        }

        /// <summary>
        /// The element the factory created for the item, or null when the item has no tile.
        /// </summary>
        public UIElement GetItemUserControl(object item)
        {
            return item != null && _tiles.TryGetValue(item, out Border tile) ? tile.Child : null;
        }

        public void ScrollIntoView(object item)
        {
            if (item != null && _tiles.TryGetValue(item, out Border tile))
            {
                tile.BringIntoView();
            }
        }

        private double AvailableWidth => ViewportWidth > 0 ? ViewportWidth : ActualWidth;

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= ItemsSource_CollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += ItemsSource_CollectionChanged;
            }
            RebuildTiles();
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RebuildTiles();
        }

        /// <summary>
        /// Keeps the tiles of items still in ItemsSource, destroys those of items that left and creates the new ones.
        /// Items that left are deselected.
        /// </summary>
        private void RebuildTiles()
        {
            var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var itemSet = new HashSet<object>(items);
            foreach (var removed in _tiles.Keys.Where(k => !itemSet.Contains(k)).ToList())
            {
                UIElement child = _tiles[removed].Child;
                _tiles[removed].Child = null;
                _tiles.Remove(removed);
                ItemUserControlFactory?.ItemUserControlDestroyed(child);
            }

            _panel.Children.Clear();
            foreach (object item in items)
            {
                if (!_tiles.TryGetValue(item, out Border tile))
                {
                    tile = CreateTile(item);
                    _tiles[item] = tile;
                }
                _panel.Children.Add(tile);
            }

            if (_selectedItems.Any(i => !itemSet.Contains(i)))
            {
                SetSelection(_selectedItems.Where(itemSet.Contains), false);
            }
            UpdateSelectionBorders();
        }

        private Border CreateTile(object item)
        {
            UIElement child = ItemUserControlFactory != null ? ItemUserControlFactory.CreateItemUserControl(item) : new TextBlock { Text = item?.ToString() };
            var tile = new Border { Child = child, BorderThickness = new Thickness(2), Tag = item };
            tile.MouseLeftButtonDown += Tile_MouseLeftButtonDown;
            return tile;
        }

        private void Tile_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            object item = ((Border)sender).Tag;
            Focus();
            if (e.ClickCount == 2)
            {
                ItemActivated?.Invoke(this, new ItemEventArgs(item));
                return;
            }

            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                var selection = new HashSet<object>(_selectedItems);
                if (!selection.Remove(item))
                {
                    selection.Add(item);
                }
                SetSelection(selection, true);
            }
            else
            {
                SetSelection(new[] { item }, true);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter && _selectedItems.Count == 1)
            {
                ItemActivated?.Invoke(this, new ItemEventArgs(_selectedItems.First()));
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        private void SetSelection(IEnumerable<object> items, bool isUserTriggered)
        {
            var newSelection = new HashSet<object>(items);
            var selected = newSelection.Where(i => !_selectedItems.Contains(i)).ToList();
            var deselected = _selectedItems.Where(i => !newSelection.Contains(i)).ToList();
            _selectedItems = newSelection;
            if (selected.Count == 0 && deselected.Count == 0)
            {
                return;
            }
            UpdateSelectionBorders();
            SelectedItemsChanged?.Invoke(this, new SelectedItemsChangedEventArgs(selected, deselected, isUserTriggered));
        }

        private void UpdateSelectionBorders()
        {
            foreach (var pair in _tiles)
            {
                pair.Value.CornerRadius = ItemCornerRadius;
                pair.Value.BorderBrush = _selectedItems.Contains(pair.Key) ? ItemFocussedBorderBrush : Brushes.Transparent;
            }
        }

        /// <summary>
        /// As many columns of ItemSize's width as fit (at least one) share the width; the height keeps ItemSize's ratio.
        /// </summary>
        private void UpdateActualItemSize()
        {
            Size requested = ItemSize;
            double width = AvailableWidth;
            if (requested.Width <= 0 || width <= 0)
            {
                return;
            }
            int columns = Math.Max(1, (int)Math.Floor(width / requested.Width));
            double itemWidth = width / columns;
            var size = new Size(itemWidth, requested.Height * itemWidth / requested.Width);
            _panel.ItemWidth = size.Width;
            _panel.ItemHeight = size.Height;
            if (size != _actualItemSize)
            {
                _actualItemSize = size;
                ActualItemSizeChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
