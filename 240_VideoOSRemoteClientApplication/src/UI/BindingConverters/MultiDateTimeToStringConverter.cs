/*
 * Turns the span between two DateTime bindings, with values[0] as the start and values[1] as the
 * end, into one localized duration such as a count of hours. With no parameter it reports the unit
 * one step below the largest whole unit reached. With the parameter "MostSignificant" it reports
 * that largest unit itself. ToTimeString picks singular or plural wording and returns an empty
 * string for zero.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.BindingConverters
{
    public class MultiDateTimeToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than exactly two DateTime values, including unset bindings, yields an
            // empty string instead of an error.
            if (values.Length != 2 || !(values[0] is DateTime) || !(values[1] is DateTime))
            {
                return string.Empty;
            }

            var isClipOlderExport = false;
            var param = parameter as string;
            if (param != null && param == "MostSignificant")
                isClipOlderExport = true;

            TimeSpan timeDifference = (DateTime)values[1] - (DateTime)values[0];
            var days = timeDifference.TotalDays >= 1;
            var hours = timeDifference.TotalHours >= 1;
            var minutes = timeDifference.TotalMinutes >= 1;

            if (isClipOlderExport && days)
            {
                return ToTimeString(timeDifference.Days, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportPanelDuration_Day, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportPanelDuration_Days);
            }
            if ((isClipOlderExport && hours) || (!isClipOlderExport && days))
            {
                return ToTimeString(timeDifference.Hours, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportPanelDuration_Hour, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportPanelDuration_Hours);
            }
            // Example for a span of 2h30m15s: default mode fails the day tests and matches here
            // because hours is set, returning Minutes = 30. MostSignificant instead matched the
            // previous test and returned Hours = 2.
            if ((isClipOlderExport && minutes) || (!isClipOlderExport && hours))
            {
                return ToTimeString(timeDifference.Minutes, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportPanelDuration_Minute, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportPanelDuration_Minutes);
            }
            // For a span under one minute, default mode falls through to an empty string, while
            // MostSignificant still reports seconds. A negative span, with the end before the
            // start, fails every threshold and also lands here in MostSignificant mode.
            if (isClipOlderExport || (!isClipOlderExport && minutes))
            {
                return ToTimeString(timeDifference.Seconds, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportPanelDuration_Second, VideoOS.RemoteClient.Application.Data.Export.resources.Strings.ExportPanelDuration_Seconds);
            }

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        private static string ToTimeString(int value, string singularFormat, string pluralFormat)
        {
            switch (value)
            {
                case 0:
                    return string.Empty;
                case 1:
                    return string.Format(CultureInfo.CurrentCulture, singularFormat, value);
                default:
                    return string.Format(CultureInfo.CurrentCulture, pluralFormat, value);
            }
        }
    }
}
