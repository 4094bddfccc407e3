/*
 * Two WPF converters that enable a bound control only when the selected AVIFormat is VideoOnly or
 * VideoAudio; the multi-value one also requires its second input to be true. Any other input,
 * including null or a value that is not an AVIFormat, gives false, and neither converts back.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Data.Export;

namespace VideoOS.RemoteClient.Application.UI.Export.Formats
{
    /// <summary>
    /// Used for setting the ToggleButton's IsEnabled property to false if no AVI format.
    /// </summary>
    public class SelectedFormatToIsEnableConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of another type becomes null through as and falls through to false.
            var selected = value as AVIFormat;
            if (selected != null)
            {
                switch (selected.Format)
                {
                    case VideoClipFormatData.Format.VideoOnly:
                    case VideoClipFormatData.Format.VideoAudio:
                        {
                            return true;
                        }
                }
            }
            return false;
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Supports one-way bindings only; reverse conversion throws.
            throw new NotImplementedException();
        }
        #endregion
    }

    /// <summary>
    /// Used for setting the ToggleButton's IsEnabled property to false if no AVI format.
    /// </summary>
    public class SelectedFormatToIsEnableMultiConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects the selected format first and the state flag second; any other count of
            // values gives false.
            if (values.Length != 2)
            {
                return false;
            }
            // A second value that is not a bool disables the control.
            if (values[1].GetType() != typeof(bool))
            {
                return false;
            }

            var isOkState = (bool)values[1];
            var selected = values[0] as AVIFormat;
            if (selected != null)
            {
                switch (selected.Format)
                {
                    case VideoClipFormatData.Format.VideoOnly:
                    case VideoClipFormatData.Format.VideoAudio:
                        {
                            // For an AVI format the result follows the flag: VideoAudio with false
                            // gives false, and with true gives true.
                            return isOkState;
                        }
                }
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
