/*
 * Multi-value converter for a two-value binding: the selected format and the output type. It
 * returns true only when the output type is not MKV and the selected format is an AVIFormat whose
 * Format is None or VideoAudio. A different value count or any other input gives false, and
 * ConvertBack throws, so it suits one-way bindings only.
 */
using System.Windows.Data;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    using VideoOS.RemoteClient.Application.Data.Export;
    using VideoOS.RemoteClient.Application.UI.Export.Formats;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "This is how I want it to be")]
    public class SelectedFormatToIsEnableMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
                return false;
            // The check is an exact type match, so a subclass of OutputType also gives false.
            if (values[1].GetType() != typeof(OutputType))
                return false;

            var selectedFormat = values[0] as AVIFormat;
            var outputType = values[1] as OutputType;
            // MKV is checked before the format. For example, an AVIFormat with VideoAudio paired
            // with an MKV output gives false, while the same format with any other output type
            // gives true.
            if (outputType != null && outputType.Type == VideoClipFormatData.OutputTypes.MKV)
                return false;
            if (selectedFormat != null)
            {
                var format = selectedFormat.Format;
                switch (format)
                {
                    case VideoClipFormatData.Format.None:
                    case VideoClipFormatData.Format.VideoAudio:
                        return true;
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
