using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.UI.BindingConverters
{
    /// <summary>
    /// We use VideoOSTable control, which use both SortDescription and Sort command to manage Sort,
    /// since list view using ListSortDirection as a standard to manage sort description, convert is necessary
    /// </summary>
    public class ListSortDirectionToVideoOSTableSortDirectionsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a ListSortDirection, including null, leaves the target
            // untouched instead of forcing a direction.
            if (!(value is ListSortDirection))
                return Binding.DoNothing;
            var listSortDirection = (ListSortDirection)value;
            // Only Ascending maps to Ascending; every other value becomes Descending.
            if (listSortDirection == ListSortDirection.Ascending)
                return VideoOSTable.SortDirections.Ascending;
            else
                return VideoOSTable.SortDirections.Descending;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values that are not SortDirections leave the source unchanged; every direction other
            // than Ascending maps back to Descending.
            if (!(value is VideoOSTable.SortDirections))
                return Binding.DoNothing;
            var targetDirection = (VideoOSTable.SortDirections)value;
            if (targetDirection == VideoOSTable.SortDirections.Ascending)
                return ListSortDirection.Ascending;
            else
            {
                return ListSortDirection.Descending;
            }
        }
    }
}
