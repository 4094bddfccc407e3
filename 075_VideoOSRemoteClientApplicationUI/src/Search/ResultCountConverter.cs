/*
 * Turns a category name, a result count and a maximum count into one localized label through
 * resource format strings. Counts above the maximum are shown with an overflow format. The
 * converter also serves as its own markup extension, so XAML can create it inline without a
 * resource entry.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.RemoteClient.Application.UI.Search.resources;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    public class ResultCountConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // All three values must be present with exactly these runtime types. Anything else,
            // such as unset bindings, falls through to DoNothing.
            if (values.Length == 3 && values[0] is string categoryName && values[1] is int searchResultCount && values[2] is int searchResultMaxCount)
            {
                string searchResultCountText;
                // A count of 40 with a maximum of 50 is shown as "40". A count of 120 with a
                // maximum of 100 uses CountTooLargeStringFormat with 100.
                if (searchResultCount <= searchResultMaxCount)
                {
                    searchResultCountText = searchResultCount.ToString(culture);
                }
                else
                {
                    searchResultCountText = string.Format(culture, StringRes.CountTooLargeStringFormat, searchResultMaxCount);
                }

                return string.Format(culture, StringRes.SearchCategoryResultCountFormat, categoryName, searchResultCountText);
            }

            // DoNothing leaves the target property at its current value instead of setting an
            // empty label.
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning itself means each inline XAML use gets a fresh converter instance.
            return this;
        }
    }
}
