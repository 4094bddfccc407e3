/*
 * Caps a label's maximum width at a quarter of the bound width value and at most 200 units; the
 * conversion is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.TimelineLabels
{
    /// <summary>
    /// Converter that returns the smaller of a quarter of the value and 200.
    /// </summary>
    public class LabelMaxWidthConverterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var max = 200d;
            // Anything that is not a boxed double, including null, yields 200. For example, 600
            // gives 150, while 1000 gives 200 because 250 exceeds the cap.
            if (value is double)
            {
                var maxParent = (double)value;
                max = Math.Min(max, maxParent / 4);
            }
            return max;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
