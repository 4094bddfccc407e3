using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Administration.WpfControls.SystemMonitorEventThresholds;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Maps the UnitType of a rule's calculation buffer (seconds, or days for the retention time
    /// rule) to its unit label.
    /// </summary>
    public class CalculationBufferUnitConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch ((UnitType)value)
            {
                case UnitType.Second:
                    return SystemMonitorEventThresholdsResources.CalculationBufferUnitSecond;
                case UnitType.Day:
                    return SystemMonitorEventThresholdsResources.CalculationBufferUnitDay;
                default:
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
