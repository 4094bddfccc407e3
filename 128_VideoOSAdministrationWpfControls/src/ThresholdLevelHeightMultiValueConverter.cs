/*
 * Converts four bound doubles into the pixel height of the gap between two threshold levels:
 * values[0] is the maximum, values[1] the total height, values[2] the displayed value and
 * values[3] the other level's value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Administration.WpfControls
{
    public class ThresholdLevelHeightMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                throw new ArgumentNullException(nameof(values));
            if (values.Length != 4)
                throw new ArgumentException("ThresholdLevelHeightMultiConverter invalid number of input values");
            // A zero maximum would divide by zero and give infinity or NaN heights, so it is
            // rejected before any arithmetic.
            if ((double)values[0] == 0)
                throw new ArgumentException("ThresholdLevelHeightMultiConverter Max threshold value must not be zero");

            double maxThresholdValue, totalHeight, displayedValue, maxDisplayedValue;

            maxThresholdValue = (double)values[0];
            totalHeight = (double)values[1];
            displayedValue = (double)values[2];
            maxDisplayedValue = (double)values[3];

            // The two branches together take the absolute difference, so the order of the two
            // levels never yields a negative height.
            if (displayedValue >= maxDisplayedValue)
            {
                return totalHeight / maxThresholdValue * (displayedValue - maxDisplayedValue);
            }
            // With maximum 100, height 200 and levels 30 and 50, the gap is 200 / 100 * 20 = 40
            // pixels; swapping the levels gives the same 40.
            return totalHeight / maxThresholdValue * (maxDisplayedValue - displayedValue);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
