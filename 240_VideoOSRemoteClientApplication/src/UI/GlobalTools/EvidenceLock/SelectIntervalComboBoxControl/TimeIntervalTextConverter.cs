/*
 * Multi-value converter that builds the evidence-lock custom interval label from a from-time
 * string and a to-time string. It uses a localized format string and the current culture, not the
 * culture the binding passes in.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.SelectIntervalComboBoxControl
{
    public class TimeIntervalTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A third value that is a bool is required, but only the first two values go into the
            // text. Any other count or type, such as an unset binding value, yields an empty
            // string.
            if (values.Length == 3 && values[0] is string && values[1] is string && values[2] is bool)
            {
                var fromTime = (string)values[0];
                var toTime = (string)values[1];

                return string.Format(CultureInfo.CurrentCulture, Strings.EvidenceLockCustomIntervalFormat, fromTime, toTime);
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported; ConvertBack throws.
            throw new NotImplementedException();
        }
    }
}
