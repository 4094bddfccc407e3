/*
 * Wraps one ExportResult for display in the export UI: it looks up the device name, picks an icon
 * from the message level, and passes the message and time interval through unchanged.
 */
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export {
	internal class ExportResultViewModel : ViewModelBase {

		private readonly ExportResult _result;

		public ExportResultViewModel(ExportResult result) {
			_result = result;
		}

		public string DeviceName {
			get {
				// The lookup runs again on every read; a device that isn't found gives an empty
				// name.
				var device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(_result.DeviceId);
				return device != null ? device.Name : string.Empty;
			}
		}

		public VideoOSIconBuiltInSource ResultIconBuiltInSource {
			get {
				// Warning and Error share the alert icon; every other level, including values
				// outside the enum, gets a default icon source.
				switch (_result.MessageLevel) {
					case MessageLevel.Warning:
					case MessageLevel.Error:
						return new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.Alert, Appearance = VideoOSIconBuiltInSource.Appearances.Normal};
					case MessageLevel.ImportantInfo:
					case MessageLevel.Info:
					default:
						return new VideoOSIconBuiltInSource();
				}
			}
		}

		public string Message => _result.Message;

		public TimeInterval TimeInterval => _result.TimeInterval;
	}
}
