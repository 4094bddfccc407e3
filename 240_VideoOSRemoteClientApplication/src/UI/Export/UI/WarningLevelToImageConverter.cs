/*
 * Maps a MessageLevel to an image. Only Error yields a bitmap, loaded from a pack URI in the
 * application assembly. Info, ImportantInfo, any other level and any value not of type
 * MessageLevel give null, so no image is shown. ConvertBack throws, so the converter is one-way.
 */
using System;
using System.Globalization;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
    public class WarningLevelToImageConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value.GetType() != typeof(MessageLevel))
                return null;

            switch ((MessageLevel)value)
            {
                case MessageLevel.Info:
                case MessageLevel.ImportantInfo:
                    return null;
                case MessageLevel.Error:
                    // A new BitmapImage is created on every conversion, not cached.
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/Content/ClientMessageArea/resources/Error24.png", UriKind.Absolute));
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
