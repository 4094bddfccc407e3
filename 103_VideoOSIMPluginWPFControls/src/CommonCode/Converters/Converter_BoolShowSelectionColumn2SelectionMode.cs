using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.IM.Plugin.WPFControls.CommonCode.Converters
{
    /// <summary>
    /// Convert bool into DataGridSelectionMode
    /// </summary>
    public class Converter_BoolShowSelectionColumn2SelectionMode : IValueConverter
    {
        /// <summary>
        /// Convert bool to DataGridSelectionMode
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than a boxed true, including null, gives Single.
            return value is bool && (bool)value ? DataGridSelectionMode.Extended : DataGridSelectionMode.Single;
        }

        /// <summary>
        /// Convert DataGridSelectionMode to bool
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Extended maps back to true.
            return (value is DataGridSelectionMode && (DataGridSelectionMode)value == DataGridSelectionMode.Extended);
        }
    }
}
