using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.Converters
{
    /// <summary>
    /// Convert string into Visibility class. If string is empty Visibility will be set to collapsed. Visible if not.
    /// </summary>
    internal class StringToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Convert string into visibility.
        /// </summary>
        /// <param name="value">Must be string, all other will return Visibility.Collapsed.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Visibility.Visible or Visibility.Collapsed.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string value becomes null here and is therefore collapsed. Whitespace-only
            // strings count as non-empty and stay visible.
            string str = value as string;
            if (!string.IsNullOrEmpty(str))
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Not used.
        /// </summary>
        /// <param name="value">n/a</param>
        /// <param name="targetType">n/a</param>
        /// <param name="parameter">n/a</param>
        /// <param name="culture">n/a</param>
        /// <returns>n/a</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One way only. Bindings using this converter must not write back to the source.
            throw new NotSupportedException();
        }

        #endregion
    }
}
