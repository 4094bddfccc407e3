/*
 * Code-behind for a multi-select combo box whose DataContext is an ObservableCollection of Item,
 * with one RootItem acting as the select-all entry. On the first DataContext assignment it selects
 * every item and keeps a snapshot of the full list. Filtering then replaces DataContext with
 * subsets of that snapshot and always keeps the root. Update brings the root's check state into
 * line with the other visible items, writes a summary to the text block and tooltip, and raises
 * SelectedItemsChanged.
 */
namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
    using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;

    /// <summary>
    /// Interaction logic for SelectAliasComboBox.xaml
    /// </summary>
    public partial class SelectAliasComboBox
    {
        private static readonly DependencyProperty ComboBoxStyleProperty = DependencyProperty.Register(
            nameof(ComboBoxStyle),
            typeof(Style),
            typeof(SelectAliasComboBox));

        private static readonly DependencyProperty TextBlockStyleProperty =
            DependencyProperty.Register("SelectAliasTextBlockStyle", typeof(Style), typeof(SelectAliasComboBox), new PropertyMetadata(null));

        private List<Item> _originalDataContext;
        /// <summary>
        /// The DataContext must be an ObservableCollection of Item; any other type makes this cast
        /// throw.
        /// </summary>
        private IEnumerable<Item> TypedDataContext => (ObservableCollection<Item>)DataContext;

        private bool IsInitialBinding => _originalDataContext == null;

        /// <summary>
        /// The all and none labels apply only when the visible list is as long as the snapshot;
        /// with 3 of 5 items shown and all selected, the text lists the three names instead.
        /// </summary>
        private bool AreOriginalItemsListedAndSelected => TypedDataContext.All(x => x.IsSelected) &&
                                                          TypedDataContext.Count().Equals(_originalDataContext.Count);

        private bool AreOriginalItemsListedAndUnSelected => TypedDataContext.All(x => !x.IsSelected) &&
                                                            TypedDataContext.Count().Equals(_originalDataContext.Count);

        public Style ComboBoxStyle
        {
            get => (Style)GetValue(ComboBoxStyleProperty);
            set => SetValue(ComboBoxStyleProperty, value);
        }

        public Style TextBlockStyle
        {
            get => (Style)GetValue(TextBlockStyleProperty);
            set => SetValue(TextBlockStyleProperty, value);
        }

        public event EventHandler SelectedItemsChanged;

        public string NoItemsSelectedLabel { get; set; }

        public string AllItemsSelectedLabel { get; set; }

        public SelectAliasComboBox()
        {
            InitializeComponent();
            SetResourceReference(ComboBoxStyleProperty, "ScComboBoxFlatNormalState");
            // SetFilter assigns DataContext, so this handler also runs after every filter change.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the first binding takes the snapshot; later assignments are filtered subsets
            // and must not replace it.
            if (IsInitialBinding)
            {
                Initialize();
            }
            Update();
        }

        private void OnSelectedItemsChanged(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void OnSelectAll(object sender, RoutedEventArgs e)
        {
            // Only checkboxes bound to the RootItem are handled; the root's current state is
            // copied to each child.
            if (!(e.Source is CheckBox { DataContext: RootItem item }))
            {
                return;
            }
            foreach (var child in item.Children)
            {
                child.IsSelected = item.IsSelected;
            }

            Update();
        }

        public void Update()
        {
            // Single throws unless exactly one RootItem is visible. The root counts as selected
            // only when every other visible item is, which also holds when no other item is
            // visible.
            TypedDataContext.OfType<RootItem>().Single().IsSelected = TypedDataContext.Where(x => x is not RootItem).All(x => x.IsSelected);

            var allSelectedText = AreOriginalItemsListedAndSelected
                ? AllItemsSelectedLabel
                : AreOriginalItemsListedAndUnSelected
                    ? NoItemsSelectedLabel
                    : string.Join(", ", TypedDataContext.Where(x => !(x is RootItem) && x.IsSelected).Select(x => x.Text));
            ComboBoxTextBlock.Text = allSelectedText;
            ComboBox.ToolTip = allSelectedText;
            SelectedItemsChanged?.Invoke(this, EventArgs.Empty);
        }
        private void SetFilter(string filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                // An empty or null filter restores the full snapshot in its original order.
                DataContext = new ObservableCollection<Item>(_originalDataContext);
            }
            else
            {
                // Matching is a case-insensitive substring test in the current culture; the loop
                // below keeps the snapshot order and always keeps the root.
                var filteredItems = _originalDataContext.Where(x => !(x is RootItem) && x.Text.IndexOf(filter, 0, StringComparison.CurrentCultureIgnoreCase) != -1).ToList();
                var visibleItems = new List<Item>();
                foreach (var item in _originalDataContext)
                {
                    if (filteredItems.Contains(item) || item is RootItem)
                    {
                        visibleItems.Add(item);
                    }
                }
                DataContext = new ObservableCollection<Item>(visibleItems);
            }
        }
        private void Initialize()
        {
            // Every item, the root included, starts selected.
            TypedDataContext.ToList().ForEach(x => x.IsSelected = true);
            _originalDataContext = TypedDataContext.ToList();
        }
        private void OnFilterChanged(object sender, EventArgs e)
        {
            if (e is TextChangedEventArgs args)
            {
                // A source that is not a TextBox gives null text, which restores the full list.
                var text = (args.Source as TextBox)?.Text;
                SetFilter(text);
            }
            // Update runs again here even though the new DataContext has already triggered it.
            Update();
        }
    }
}
