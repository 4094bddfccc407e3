using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options.Converters
{
    /// <summary>
    ///     Converter of <see cref="System.Windows.Controls.Primitives.DataGridColumnHeader.ActualWidth" /> to excess number in
    ///     non-negative number that is not greater than <see cref="System.Windows.FrameworkElement.ActualWidth" />
    /// </summary>
    public class ColumnWidthConverter : MarkupExtension, IValueConverter
    {
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Subtracts 6 from the width and clamps the result to 0, for example 4 gives 0 and 100
        /// gives 94.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var val = (double)value;
            return Math.Max(0, val - 6);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
