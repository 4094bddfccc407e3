/*
 * Works like SelectedFormatToIsEnableMultiConverter but takes a third binding value, a bool placed
 * between the format and the output type. When the format and output checks pass, it returns that
 * bool instead of true. A wrong value count, a non-bool second value, a wrong output type, MKV
 * output or any other format gives false.
 */
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    using VideoOS.RemoteClient.Application.Data.Export;
    using VideoOS.RemoteClient.Application.UI.Export.Formats;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "This is how I want it to be")]
    public class SelectedFormatToIsEnableMultiConverter2 : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 3)
                return false;
            // The boxed value must be exactly a bool, so a null or nullable source fails this
            // check rather than being treated as false.
            if (values[1].GetType() != typeof(bool))
                return false;
            if (values[2].GetType() != typeof(OutputType))
                return false;

            var selectedFormat = values[0] as AVIFormat;
            var isEnable = (bool)values[1];
            var outputType = values[2] as OutputType;
            if (outputType != null && outputType.Type == VideoClipFormatData.OutputTypes.MKV)
                return false;
            if (selectedFormat != null)
            {
                var format = selectedFormat.Format;
                switch (format)
                {
                    case VideoClipFormatData.Format.None:
                    case VideoClipFormatData.Format.VideoAudio:
                        // For example, an AVIFormat with None, isEnable false and a non-MKV output
                        // gives false; the same input with isEnable true gives true.
                        return isEnable;
                }
            }

            return false;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
