using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.MultiSelectComboBoxControl
{
    /// <summary>
    /// This is needed to put one extra layer on the converted values, because the underlying ItemsControl
    /// treats IEnumerable differently.
    /// </summary>
    public class MultiSelectComboBoxDataContextConverter : IValueConverter
    {
        /// <summary>
        /// One row holds the whole collection, so the drop-down shows a single
        /// MultiSelectComboBoxItem. A value that is not IEnumerable&lt;Item&gt; yields a list
        /// holding one null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new List<IEnumerable<Item>>() { value as IEnumerable<Item> };
        }

        /// <summary>
        /// The binding is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
