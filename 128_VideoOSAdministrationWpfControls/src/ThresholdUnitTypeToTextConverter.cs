/*
 * Maps a threshold UnitType to the unit label shown next to a threshold value, taking most labels
 * from the localized resources; the binding is one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.Administration.WpfControls.SystemMonitorEventThresholds;

namespace VideoOS.Administration.WpfControls
{
    public class ThresholdUnitTypeToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not null but also not a UnitType fails the cast below with
            // InvalidCastException rather than this ArgumentException.
            if (value == null)
                throw new ArgumentException("Invalid converter value");

            var unitType = (UnitType)value;
            switch (unitType)
            {
                case UnitType.Bytes:
                    return SystemMonitorEventThresholdsResources.Bytes;
                case UnitType.MB:
                    return SystemMonitorEventThresholdsResources.MB;
                case UnitType.GB:
                    return SystemMonitorEventThresholdsResources.GB;
                case UnitType.TB:
                    return SystemMonitorEventThresholdsResources.TB;
                case UnitType.KB:
                    return SystemMonitorEventThresholdsResources.KB;
                case UnitType.Fps:
                    return SystemMonitorEventThresholdsResources.FPS;
                case UnitType.Percent:
                    // The percent sign is the same in every language, so it is a literal rather
                    // than a resource.
                    return "%";
                case UnitType.Day:
                    return SystemMonitorEventThresholdsResources.ThresholdUnitDays;
                default:
                    // Enum members without a case are returned unchanged, so the binding shows
                    // their enum name instead of a localized label.
                    return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
