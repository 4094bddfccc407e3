/*
 * Converts four bound values into a pixel height for one segment of a threshold bar: values[0] is
 * the displayed value, values[1] the maximum, values[2] the total height and values[3] a flag that
 * selects which side of the value is measured.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls
{
    public class ThresholdBottomLevelHeightMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));
            if (values.Length != 4)
                throw new ArgumentException("ThresholdLevelHeightMultiConverter invalid number of input values");
            // The first three values must be boxed doubles; any other type, such as a boxed int,
            // fails the unboxing cast with InvalidCastException.
            if ((double)values[1] == 0)
                throw new ArgumentException("ThresholdLevelHeightMultiConverter Max threshold value must not be zero");

            double displayedValue, maxThresholdValue, totalHeight;

            displayedValue = (double)values[0];
            maxThresholdValue = (double)values[1];
            totalHeight = (double)values[2];

            // With the flag true the height covers the part up to the value; with it false it
            // covers the rest. With height 200, max 100 and value 30, true gives 60 and false
            // gives 140.
            if (values[3] is bool)
            {
                if ((bool)values[3])
                {
                    return totalHeight / maxThresholdValue * displayedValue;
                }
                return totalHeight / maxThresholdValue * (maxThresholdValue - displayedValue);
            }
            // When the flag is not a bool, such as UnsetValue during binding setup, a boxed int 0
            // is returned.
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
