/*
 * Exposes, for binding in its XAML, how many cameras a search includes and which search filter
 * categories are included. The Grid-derived control holds two dependency properties: a camera
 * count defaulting to 0 and a category sequence defaulting to null. Any value must be supplied by
 * the owner or by a binding.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using VideoOS.Platform.Search;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
    /// <summary>
    /// Interaction logic for IncludedSearchFiltersCategoriesDisplay.xaml
    /// </summary>
    public partial class IncludedSearchFiltersCategoriesDisplay : Grid
    {
        public static readonly DependencyProperty IncludedCameraCountProperty = DependencyProperty.Register(nameof(IncludedCameraCount), typeof(int), typeof(IncludedSearchFiltersCategoriesDisplay), new PropertyMetadata(0));
        public int IncludedCameraCount
        {
            get => (int)GetValue(IncludedCameraCountProperty);
            set => SetValue(IncludedCameraCountProperty, value);
        }

        /// <summary>
        /// Typed as IEnumerable, so any sequence of SearchFilterCategory can be bound; the view
        /// does not copy it.
        /// </summary>
        public static readonly DependencyProperty SearchFilterCategoriesProperty = DependencyProperty.Register(nameof(SearchFilterCategories), typeof(IEnumerable<SearchFilterCategory>), typeof(IncludedSearchFiltersCategoriesDisplay), new PropertyMetadata(null));
        public IEnumerable<SearchFilterCategory> SearchFilterCategories
        {
            get => (IEnumerable<SearchFilterCategory>)GetValue(SearchFilterCategoriesProperty);
            set => SetValue(SearchFilterCategoriesProperty, value);
        }
        public IncludedSearchFiltersCategoriesDisplay()
        {
            InitializeComponent();
        }
    }
}
