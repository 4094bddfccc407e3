using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.LPR.Plugin.Client.Communication;

namespace VideoOS.LPR.Plugin.Converters
{
    /// <summary>
    /// Converter returning true when the value is a ListModel with a non-empty list id.
    /// </summary>
    public class SelectionBoolValueConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The pattern match already rejects null. A ListModel whose ListId is Guid.Empty
            // counts as not selected.
            if (value != null && value is ListModel item && item.ListId != Guid.Empty)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// One-way only; returning null means bindings should not rely on write-back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // not useful in this case.
            return null;
        }
        #endregion
    }
}
