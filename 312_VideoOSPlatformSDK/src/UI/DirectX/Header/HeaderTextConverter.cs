/*
 * Builds the header caption from multi-binding values in a fixed order: player mode, HeaderOptions
 * flags, camera name, image timestamp and time zone.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace VideoOS.Platform.SDK.UI.DirectX.Header
{
    internal class HeaderTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays empty when no rule below matches, for example in live mode with only
            // ShowPlaybackImageTimestamp set.
            var text = string.Empty;

            var mode = (VideoOS.UI.Common.WPF.VideoPlayer.Mode)values[0];
            var options = (HeaderOptions)values[1];
            // Outside live mode, with both flags and a real timestamp, the text is "name - time".
            // Otherwise it is the name if ShowCameraName is set, or else the time outside live
            // mode if its flag is set. Playback with both flags but a MinValue timestamp gives
            // just the name.
            var timestamp = (DateTime)values[3];
            var timezone = values[4];

            // for backward compatibility
            if (options.HasFlag(HeaderOptions.ShowCameraName) && mode != VideoOS.UI.Common.WPF.VideoPlayer.Mode.Live &&
                options.HasFlag(HeaderOptions.ShowPlaybackImageTimestamp) && timestamp != DateTime.MinValue)
                text = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", values[2], TimeConverter.ConvertAndFormat("G", (TimeZoneInfo)timezone, timestamp, true, false));
            else if (options.HasFlag(HeaderOptions.ShowCameraName))
                text = values[2].ToString();
            else if (mode != VideoOS.UI.Common.WPF.VideoPlayer.Mode.Live && options.HasFlag(HeaderOptions.ShowPlaybackImageTimestamp))
                text = TimeConverter.ConvertAndFormat("G", (TimeZoneInfo)timezone, timestamp, true, false);

            return text;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
