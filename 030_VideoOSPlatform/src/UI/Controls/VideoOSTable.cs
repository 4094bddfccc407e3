using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Controls.Tables.Internal;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A table of the elements of <see cref="ItemsSource"/>, one row each, shown by its <see cref="Columns"/>
    /// (by their text when it has none). The rows are held by an inner data grid whose items and selection
    /// follow this control.
    /// </summary>
    public class VideoOSTable : ContentControl
    {
        /// <summary>
        /// The height of the rows.
        /// </summary>
        public enum RowAppearances
        {
            Tall,
            Normal,
            Compact
        }

        /// <summary>
        /// Whether rows can be selected.
        /// </summary>
        public enum SelectionModes
        {
            None,
            Single
        }

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(VideoOSTable), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(VideoOSTable),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        private readonly VideoOSTableDataGrid _dataGrid;

        public VideoOSTable()
        {
            var dataGrid = _dataGrid = new VideoOSTableDataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = true,
                HeadersVisibility = DataGridHeadersVisibility.None,
                SelectionMode = DataGridSelectionMode.Single
            };
            // Without columns of its own, each row shows the text of its element.
            Loaded += (sender, e) =>
            {
                if (dataGrid.Columns.Count == 0)
                    dataGrid.Columns.Add(new DataGridTextColumn { Binding = new Binding("."), Width = new DataGridLength(1, DataGridLengthUnitType.Star) });
            };
            // The handlers see this table as the source of the change (ExportView reads e.Source), not the inner grid.
            dataGrid.SelectionChanged += (sender, e) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(e.RoutedEvent, e.RemovedItems, e.AddedItems) { Source = this });
            dataGrid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(ItemsSource)) { Source = this });
            dataGrid.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, new Binding(nameof(SelectedItem)) { Source = this, Mode = BindingMode.TwoWay });
            Content = dataGrid;
        }

        /// <summary>
        /// Raised when the selected row changes.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// The columns of the table.
        /// </summary>
        public ObservableCollection<DataGridColumn> Columns => _dataGrid.Columns;

        /// <summary>
        /// The elements of the selected rows.
        /// </summary>
        public IList SelectedItems => _dataGrid.SelectedItems;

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

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new VideoOSTableAutomationPeer(this);
        }
    }
}
