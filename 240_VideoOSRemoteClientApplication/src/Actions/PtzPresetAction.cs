/*
 * Moves the selected camera to a PTZ preset named by a string parameter. The string is first
 * matched exactly against preset names; failing that, it is read as a 1-based index into the
 * camera's preset list. Nothing is sent without system information, without the smart client
 * browse permission, without a selected camera, or when the camera has no presets. Types reports
 * the single string parameter the action expects.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzPresetAction : ActionBase, IButtonAction, IParameterAction
    {
        protected static VideoOSIconSourceBase _actionIcon;

        public PtzPresetAction()
        {
            
        }
        public override Guid Id => new Guid("7C659D94-0F92-42ea-9712-9EF93D3B6C97");
        public override bool PluginLicenseOk => !ControllerManager.ApplicationController.IsOffline;
        public override IActionGroup Group => ActionGroupManager.PtzGroup;

        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (_actionIcon == null)
                    _actionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_PTZ.png") };
                return _actionIcon;
            }
        }

		public override MethodInfo MethodInfo { get { return GetType().GetMethod("Preset"); } }
		public override bool ApiVisible => true;

        [ExcludeFromCodeCoverage]
        public void Preset(string preset)
		{
			if (ControllerManager.ApplicationController.SystemInformation == null)
				return;

			// Browse permission from the master server's application access is required before any
			// preset move.
			if (!ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerApplicationAccess.SmartClientSecurity.SmartClientBrowse)
				return;

			VideoOS.Shared.ServerAPI.Camera selectedCam = GetGlobalViewSelection.SelectedCamera;

			if (selectedCam == null)
				return;

			ReadOnlyCollection<Preset> presetList = selectedCam.PtzSettings.Presets;
			if (presetList == null || presetList.Count == 0)
				return;
			string presetToGoto = null;
			foreach (Preset p in presetList)
			{
				// String.Equals compares ordinally and is case-sensitive, so Door does not match
				// door. The first matching preset wins.
				if (p.Name.Equals(preset))
				{
					presetToGoto = preset;
					break;
				}
			}
			if (string.IsNullOrEmpty(presetToGoto))
			{
				//Text does not match, try to parse number:
				if (Int32.TryParse(preset, NumberStyles.Integer, CultureInfo.InvariantCulture, out int presetIndex))
				{
					if (presetIndex > 0 && presetList.Count >= presetIndex)
						presetToGoto = presetList[presetIndex - 1].Name;
				}
			}
			if (string.IsNullOrEmpty(presetToGoto))
				return;

			// The name sent is either the caller's matched string or the name taken from the list
			// by index.
			ControllerManager.ServerCommandController.AsyncPtzPresetMoveTo(selectedCam.DeviceId, presetToGoto, null, true);
		}
		/// <summary>
		/// A new collection is built on each read, so changes a caller makes to it do not carry
		/// over to later reads.
		/// </summary>
		public Collection<Type> Types
		{
			get
			{
				Collection<Type> types = new Collection<Type>();
				types.Add(typeof(string));
				return types;
			}
		}
    }
}
