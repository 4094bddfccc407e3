/*
 * Formats the range of items shown on the current page as "start - end" from three bound ints:
 * page size, zero-based page index and the number of items on the page. Any other input yields an
 * empty string.
 */
namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    public class PageInfoConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // check that we have all the parameters we need
            if (values.Length == 3 && values[0] is int && values[1] is int && values[2] is int)
            {
                var pageSize = (int)values[0];
                var currentPage = (int)values[1];
                var currentTotalItems = (int)values[2];

                int displayStart, displayEnd;
                // An empty first page shows "0 - 0" instead of "1 - 0".
                if (currentPage == 0 && currentTotalItems == 0)
                {
                    displayStart = 0;
                    displayEnd = 0;
                }
                else
                {
                    // Example: with size 50, page 2 and 12 items, this gives 101 - 112. With 0
                    // items on a later page, the end falls back to a full page, giving 101 - 150.
                    displayStart = pageSize * currentPage + 1;
                    displayEnd = currentTotalItems == 0 ? pageSize * (currentPage + 1) : pageSize * currentPage + currentTotalItems;
                }
#pragma warning disable MSG0028 // Formatting strings with invariant content should use CultureInfo.InvariantCulture or be localizable
                return string.Format(CultureInfo.CurrentCulture, "{0} - {1}", displayStart, displayEnd);
#pragma warning restore MSG0028 // Formatting strings with invariant content should use CultureInfo.InvariantCulture or be localizable
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
