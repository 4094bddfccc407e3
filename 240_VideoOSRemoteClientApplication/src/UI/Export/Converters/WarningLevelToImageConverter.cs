/*
 * Maps a MessageLevel to an image for the export UI: only Error gives an image, the error icon
 * from the application assembly. Info, ImportantInfo, Warning, any other level and input that
 * isn't a MessageLevel all return null, so no image is shown.
 */
using System;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;

namespace VideoOS.RemoteClient.Application.UI.Export.Converters {
	public class WarningLevelToImageConverter : IValueConverter {
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			if (value.GetType() != typeof(MessageLevel)) {
				return null;
			}
			MessageLevel level = (MessageLevel)value;
			switch (level) {
				case MessageLevel.Info:
					return null;
				case MessageLevel.ImportantInfo:
					return null;
				case MessageLevel.Warning:
					return null;
				case MessageLevel.Error:
					// A new BitmapImage is created on every conversion from a pack URI into the
					// application assembly.
					return new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/Content/ClientMessageArea/resources/Error24.png"));
			}
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
			throw new NotImplementedException();
		}
	}
}
