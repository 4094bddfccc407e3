/*
 * Converts selected search results between a typed read-only list and a read-only list of objects,
 * in both directions, for WPF binding.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /// <summary>
    /// Converter to match view-model list of selected search results to XAML binding
    /// </summary>
    public class SelectedItemsValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any other input type yields an empty collection, never null; the items are
            // copied into a new list.
            return new ReadOnlyCollection<object>((value as ReadOnlyCollection<ISearchResultDataWrapper>)?.Cast<object>().ToList() ?? new List<object>());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Mirrors Convert; Cast throws if any item isn't a search result wrapper.
            return new ReadOnlyCollection<ISearchResultDataWrapper>((value as ReadOnlyCollection<object>)?.Cast<ISearchResultDataWrapper>().ToList() ?? new List<ISearchResultDataWrapper>());
        }
    }
}
