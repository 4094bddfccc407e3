/*
 * Shows an audio device's type and its name from the server configuration in a properties panel.
 * Callers use the static CanCreatePropertyViewModel as a gate: it confirms system information is
 * loaded and that the device id matches a microphone or a speaker. The constructor then looks the
 * device up again, choosing the list by the item's declared type. Both values go through
 * SetProperty, so bindings are told when they change.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel {
	public sealed class AudioPropertiesViewModel : ViewModelBase
	{
        #region Private members

		private string _deviceType;
		private string _deviceName;

		#endregion

		#region Internal methods

		internal static bool CanCreatePropertyViewModel( IControllerManager controllerManager, AudioViewItem viewItem )
		{
			// Returns false when system information is missing. A match in either list is enough,
			// whatever viewItem.DeviceType says.
			return controllerManager.ApplicationController.SystemInformation != null && ( controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone( viewItem.DeviceId ) != null || controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker( viewItem.DeviceId ) != null );
		}

		/// <summary>
		/// Reads SystemInformation without a null check, so it relies on CanCreatePropertyViewModel
		/// having returned true.
		/// </summary>
		internal AudioPropertiesViewModel(IControllerManager controllerManager, AudioViewItem viewItem)
		{
			DeviceType = viewItem.DeviceType.ToString();

			// If the id matches a speaker but DeviceType says Microphone, GetMicrophone returns
			// null and DeviceName becomes empty rather than the speaker's name.
			switch (viewItem.DeviceType)
			{
			    case AudioViewItem.AudioDeviceType.Microphone:
			        var mic = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(viewItem.DeviceId);
			        DeviceName = mic != null ? mic.Name : String.Empty;
			        break;
			    case AudioViewItem.AudioDeviceType.Speaker:
			        var sp = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetSpeaker(viewItem.DeviceId);
			        DeviceName = sp != null ? sp.Name : String.Empty;
			        break;
			    default:
			        DeviceName = String.Empty;
			        break;
			}
		}

		#endregion

        #region Public properties

		public string DeviceType
		{
			get { return _deviceType; }
			set { SetProperty(ref _deviceType, value, () => DeviceType); }
		}

		public string DeviceName
		{
			get { return _deviceName; }
			set { SetProperty(ref _deviceName, value, () => DeviceName); }
		}

        #endregion
	}
}
