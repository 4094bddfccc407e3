/*
 * Builds a grid of selectable search categories from the DataContext when opened, removes it when
 * closed, and raises events for a new search, adding to a search, or cancelling. The opened
 * handler wraps each SearchFilterCategory in a SearchCategoryItem and subscribes to its
 * PropertyChanged. The closed handler unsubscribes and empties the grid, so each opening starts
 * from nothing. Every selection change re-evaluates which buttons are enabled. Button clicks send
 * telemetry about the selected categories and filters before raising their event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SearchCategorySelect
{
    public partial class SelectSearchCategoryLayout 
    {
        /// <summary>
        /// Backing field; the Add to search button is enabled only when this is true and at least
        /// one category is selected.
        /// </summary>
        private bool __enableAddToSearchButton;
        /// <summary>
        /// When true, both action buttons are collapsed and each selection change raises
        /// NewSearchSelected straight away.
        /// </summary>
        private bool __singleSelection;

        public event EventHandler<EventArgs<List<SearchFilterCategory>>> NewSearchSelected;
        public event EventHandler<EventArgs<List<SearchFilterCategory>>> AddToSearchSelected;
        public event EventHandler CancelSelected;

        public SelectSearchCategoryLayout()
        {
            InitializeComponent();
        }

        public bool EnableAddToSearchButton
        {
            get => __enableAddToSearchButton;
            set
            {
                // Returning on an unchanged value skips a needless scan of the grid children.
                if (__enableAddToSearchButton == value)
                    return;

                __enableAddToSearchButton = value;
                UpdateButtonStates();
            }
        }

        public bool SingleSelection
        {
            get => __singleSelection;
            set
            {
                if (__singleSelection == value)
                    return;

                __singleSelection = value;
                UpdateButtonVisibility();
            }
        }

        internal void SelectSearchCategoryLayout_OnOpened(object sender, EventArgs e)
        {
            CreateAttributeCategoriesGrid();
            _closeButton.Focus();
        }

        internal void SelectSearchCategoryLayout_OnClosed(object sender, EventArgs e)
        {
            // Without this clearing, the next opening would add a second set of rows, columns and
            // items on top of the old ones.
            ClearAttributeCategoriesGrid();
        }

        private void SelectSearchCategoryLayout_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mark events as handled to avoid propagation to parent controls.
            e.Handled = true;
        }

        private void SelectSearchCategoryLayout_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape only sets IsOpen; unlike the close button, it raises no CancelSelected
                // event.
                IsOpen = false;
            }
        }

        private void SearchCategoryItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to IsSelected matter; any other property change leaves the buttons and
            // events untouched.
            if (e.PropertyName != nameof(SearchCategoryItem.IsSelected)) return;

            UpdateButtonStates();
            // Deselecting also changes IsSelected, so in this mode the event can carry an empty
            // list.
            if (SingleSelection)
            {
                NewSearchSelected?.Invoke(this, new EventArgs<List<SearchFilterCategory>>(GetSelectedSearchCategories()));
            }
        }

        /// <summary>
        /// Example: category A with filters X and Y yields Category_A = Selected and
        /// Category_A_Filters = X|Y. Categories with the same name overwrite each other's entries
        /// rather than throwing.
        /// </summary>
        private static Dictionary<string, string> GetCategoriesAndFiltersForTelemetry(List<SearchFilterCategory> categories)
        {
            var telemetryData = new Dictionary<string, string>();

            foreach (var category in categories)
            {
                telemetryData[$"Category_{category.Name}"] = "Selected";

                // A category whose Filters is null or empty gets only its Selected entry.
                if (category.Filters != null && category.Filters.Any())
                {
                    var filterNames = string.Join("|", category.Filters.Select(f => f.Name));
                    telemetryData[$"Category_{category.Name}_Filters"] = filterNames;
                }
            }

            return telemetryData;
        }

        private void _addToSearchButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Both buttons follow the same order: collect the selection, log telemetry, then raise
            // the event with that same list.
            var selectedSearchCategories = GetSelectedSearchCategories();
            var telemetryProperties = GetCategoriesAndFiltersForTelemetry(selectedSearchCategories);
            ClientControl.Instance.TelemetryClient.TrackEvent("Add to existing search", telemetryProperties);
            AddToSearchSelected?.Invoke(this, new EventArgs<List<SearchFilterCategory>>(selectedSearchCategories));
        }

        private void _newSearchButton_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedSearchCategories = GetSelectedSearchCategories();
            var telemetryProperties = GetCategoriesAndFiltersForTelemetry(selectedSearchCategories);
            ClientControl.Instance.TelemetryClient.TrackEvent("New search", telemetryProperties);
            NewSearchSelected?.Invoke(this, new EventArgs<List<SearchFilterCategory>>(selectedSearchCategories));
        }

        private void CloseButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            CancelSelected?.Invoke(this, EventArgs.Empty);
        }

        private void ClearAttributeCategoriesGrid()
        {
            // CreateAttributeCategoriesGrid adds only SearchCategoryItem children, so the cast in
            // this loop holds.
            foreach (SearchCategoryItem item in _searchCategoryItemsGrid.Children)
            {
                // Unsubscribing before removal stops discarded items from calling back into this
                // control.
                item.PropertyChanged -= SearchCategoryItem_PropertyChanged;
            }
            _searchCategoryItemsGrid.Children.Clear();
            _searchCategoryItemsGrid.ColumnDefinitions.Clear();
            _searchCategoryItemsGrid.RowDefinitions.Clear();
        }

        private void CreateAttributeCategoriesGrid()
        {
            // If DataContext is not a category sequence, or the sequence is empty, no grid is
            // built. The button states are still refreshed, which disables both buttons.
            if (DataContext is IEnumerable<SearchFilterCategory> enumerableSearchCategoryItems)
            {
                var categoryList = enumerableSearchCategoryItems.ToList();
                // The layout gives about twice as many rows as columns. For 10 categories, sqrt(5)
                // ≈ 2.24 becomes 3 columns, and ceil(10 / 3) gives 4 rows. For 2 categories, this
                // gives 1 column and 2 rows.
                if (categoryList.Any())
                {
                    // Determine the number of columns and rows based on the categoryList count
                    int columnCount = (int)Math.Ceiling(Math.Sqrt(categoryList.Count / 2.0));
                    int rowCount = (int)Math.Ceiling((double)categoryList.Count / columnCount);

                    for (var i = 0; i < columnCount; i++)
                    {
                        // A single column stretches to the full width; with several columns, each
                        // one sizes to its content.
                        _searchCategoryItemsGrid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width = columnCount > 1 ? GridLength.Auto : new GridLength(1, GridUnitType.Star)
                        });
                    }

                    for (var i = 0; i < rowCount; i++)
                    {
                        _searchCategoryItemsGrid.RowDefinitions.Add(new RowDefinition
                        {
                            Height = GridLength.Auto
                        });
                    }

                    for (int i = 0; i < categoryList.Count; i++)
                    {
                        // Items fill the grid row by row. With 3 columns, index 4 lands in row 1,
                        // column 1.
                        int columnIndex = i % columnCount;
                        int rowIndex = i / columnCount;

                        SearchCategoryItem searchCategoryItem = new SearchCategoryItem(categoryList[i])
                        {
                            Margin = new Thickness(5),
                            MinWidth = 188
                        };

                        searchCategoryItem.PropertyChanged += SearchCategoryItem_PropertyChanged;

                        Grid.SetColumn(searchCategoryItem, columnIndex);
                        Grid.SetRow(searchCategoryItem, rowIndex);

                        // Each item's automation id is its category name, so UI automation can
                        // find items by category.
                        System.Windows.Automation.AutomationProperties.SetAutomationId(searchCategoryItem, categoryList[i].Name);
                        _searchCategoryItemsGrid.Children.Add(searchCategoryItem);
                    }
                }
            }
            // This runs whether or not items were added, so enabled states from a previous opening
            // are reset.
            UpdateButtonStates();
        }

        private List<SearchFilterCategory> GetSelectedSearchCategories()
        {
            var selectedSearchCategories = new List<SearchFilterCategory>();
            // The result follows the order of the grid children, which is the DataContext order.
            foreach (SearchCategoryItem searchCategoryItem in _searchCategoryItemsGrid.Children)
            {
                if (searchCategoryItem.IsSelected)
                {
                    selectedSearchCategories.Add(searchCategoryItem.SearchFilterCategory);
                }
            }

            return selectedSearchCategories;
        }

        private void UpdateButtonStates()
        {
            var hasSelectedCategories = GetSelectedSearchCategories().Any();
            _addToSearchButton.IsEnabled = EnableAddToSearchButton && hasSelectedCategories;
            _newSearchButton.IsEnabled = hasSelectedCategories;
        }

        private void UpdateButtonVisibility()
        {
            // In single-selection mode, a selection already starts a new search, so neither button
            // is shown.
            _addToSearchButton.Visibility = SingleSelection ? Visibility.Collapsed : Visibility.Visible;
            _newSearchButton.Visibility = SingleSelection ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
