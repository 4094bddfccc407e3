using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.UI.Common.WPF.VideoPlayer;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header
{
    /// <summary>
    /// Header text converter.
    /// </summary>
    public class HeaderTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts the specified values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted object.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty text is returned when neither the camera name nor a timestamp applies.
            string headerText = string.Empty;
            Mode mode = (Mode)values[0];
            HeaderOptions headerOptions = (HeaderOptions)values[1];
            // Index order follows the MultiBinding in HeaderControl.xaml; reordering the bindings
            // there breaks these casts.
            DateTime imageTimestamp = (DateTime)values[3];

            // The timestamp is shown only outside live mode, and only once an image has set it
            // away from DateTime.MinValue.
            if (headerOptions.HasFlag(HeaderOptions.ShowCameraName) && mode != Mode.Live && 
                headerOptions.HasFlag(HeaderOptions.ShowPlaybackImageTimestamp) && imageTimestamp != DateTime.MinValue)
            {
                headerText = string.Format(CultureInfo.CurrentCulture, "{0} - {1}", values[2], DateTimeFormatter.ConvertAndFormat("G", (TimeZoneInfo)values[4], imageTimestamp, true, false));
            }
            else if (headerOptions.HasFlag(HeaderOptions.ShowCameraName))
            {
                // This branch is also reached in live mode, or before the first image, when both
                // flags are set.
                headerText = values[2].ToString();
            }
            else if (mode != Mode.Live && headerOptions.HasFlag(HeaderOptions.ShowPlaybackImageTimestamp))
            {
                // Unlike the first branch, this does not check for DateTime.MinValue, so a
                // placeholder time can be formatted before any image arrives.
                headerText = DateTimeFormatter.ConvertAndFormat("G", (TimeZoneInfo)values[4], imageTimestamp, true, false);
            }

            return headerText;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted object.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
