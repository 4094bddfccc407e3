/*
 * Decides whether a map host is visible from an AlarmRelated value. The converter parameter names
 * which host is being asked about.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer.Converters
{
    public class MapAlarmRelatedToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibleArtifact = AlarmRelated.None;
            var map = parameter != null
                ? parameter.ToString()
                : string.Empty;

            // Without a parameter the value is ignored, and the result falls through to Collapsed.
            if (!string.IsNullOrEmpty(map) && value is AlarmRelated related) visibleArtifact = related;

            // Worked through: value GisMap with parameter Map gives Collapsed, and with parameter
            // GisMap gives Visible. Any other parameter text gives Collapsed.
            return map.Equals(AlarmRelated.Map.ToString())
                ? visibleArtifact == AlarmRelated.Map ? Visibility.Visible : Visibility.Collapsed
                : map.Equals(AlarmRelated.GisMap.ToString())
                    ? visibleArtifact == AlarmRelated.GisMap ? Visibility.Visible : Visibility.Collapsed
                    : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
