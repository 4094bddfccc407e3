/*
 * Multi-binding converter that shows a "no filters selected" text only when there is something to
 * select but nothing is selected. It expects exactly two int values, the total count first and the
 * selected count second; any other input collapses the element.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    class NoFiltersSelectedTextVisibilityConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Returning itself lets XAML use the converter directly as a markup extension, without
        /// declaring a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2)
            {
                return Visibility.Collapsed;
            }

            // Entries that are not ints are dropped, so a single binding that does not yield an
            // int leaves fewer than two values.
            int[] castedValues = values.OfType<int>().ToArray();

            if (castedValues.Length != 2)
            {
                return Visibility.Collapsed;
            }

            int totalItemsCount = castedValues[0];
            int selectedItemsCount = castedValues[1];

            // For example, total 5 and selected 0 gives Visible, while total 0 and selected 0
            // gives Collapsed.
            if (totalItemsCount > 0 && selectedItemsCount == 0)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
