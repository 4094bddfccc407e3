/*
 * Describes the start action that turns on recording of all frames for chosen cameras;
 * ActionStopRecordAllFrames shares its FunctionName and reads this class's device selection at
 * index 0. When the definition is selected, the Selected setter may preselect the triggering
 * device. GetXml and SetXml convert the device selection to and from the DeviceIds and
 * DeviceGroupIds parameters.
 */
using System;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
	[RuleDefinition(RuleType.Action, DefinitionType.ActionStart)]
	public class ActionStartRecordAllFrames : WizDefinitionTxtBase
	{
		public const int Devices = 0;

		//Constructor. This constructor initialises the wizard description with all the default values.
		public ActionStartRecordAllFrames()
		{
			FunctionName = "VideoOS.RecordAllFrames";
			HasCounterAction = true;
			SelectionText = RuleActions.ActionStartRecordAllFramesSelection;
			DescriptionTextLines = new[]
			{
				RuleActions.ActionStartRecordAllFramesDescription
			};
			DescriptionLink = new LinkParameter[]
			{
				new LinkParameter(PickerType.Devices, PickerParameterDevices.CameraDevices, RuleActions.PickerDefaultRecordingDevice)
			};
		}

		public override bool Selected
		{
			get => base.Selected;
			set
			{
				// If this definition has been selected, mark the device as the triggering devices, if all sources are from cameras.
				base.Selected = value;
				// Acts only when selecting and when the user has not yet picked devices, so an
				// existing device choice is not overwritten.
				if (value && !DescriptionLink[0].IsSelected)
				{
					var eventType = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.EventTypes[
						new Guid(iSelection.SelectedEvent)];
					if (eventType != null)
					{
						var eventDefinition = eventType.Definition;
						// Starts true and is ANDed for each source: an unregistered source type or
						// a non-camera type makes it false, while an event with no sources leaves
						// it true and still gets the triggering device.
						var allSourcesAreCameras = true;
						foreach (EventSource eventSource in eventDefinition.Sources)
						{
							var registeredDeviceType = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.RegisteredDeviceTypes[eventSource.Type];
							allSourcesAreCameras = allSourcesAreCameras && registeredDeviceType != null && 
													RegisteredDeviceType.IsCamera(registeredDeviceType.DeviceType);
						}

						if (allSourcesAreCameras)
						{
							DescriptionLink[0].SetSelection(RuleXmlHelper.TriggeringSourceListXml(), "");
						}
					}
				}
			}
		}

		public override string GetXml()
		{
			var devices = "";
			var deviceGroups = "";
			RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[0].Selection, ref devices, ref deviceGroups);

			// State is fixed to On and Delay to 0; the device selection is split into separate
			// comma lists of devices and device groups.
			return RuleXmlHelper.MakeActionXml(
				FunctionName, 
				new[] {"State","DeviceIds","DeviceGroupIds", "Delay"},
				new [] {"On",  devices, deviceGroups, "0" } );
		}

		// Create wizard description from the xml (when the user wants to edit the rule).
		public override bool SetXml(string xml)
		{
			var parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
			DescriptionLink[0].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["DeviceIds"],parameters["DeviceGroupIds"]);
			return true;
		}
	}
}
