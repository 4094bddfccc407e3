using System;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;



namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Start Recording' action.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.Service)]
	public class ActionStartRecording : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the device control.
		/// </summary>
		public const int Devices = 0;

		/// <summary>
		/// Link index to the delay duration control.
		/// </summary>
		private const int Delay = 1;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStartRecording()
		{
			// Shared with Stop Recording; only the State value On or Off tells the two apart.
			FunctionName = "VideoOS.DeviceRecording";
			// Paired with Stop Recording, which reads this action's device link through
			// GetDefinition.
			HasCounterAction = true;
			SelectionText = RuleActions.ActionStartRecordingSelection;
			DescriptionTextLines = new string[]{RuleActions.ActionStartRecordingDescription};
			// Create the link description parameters, includes what type and the text used as the default selection
			// text in parentheses.
			DescriptionLink = new LinkParameter[]
			{
				// what 0, link 0
				new LinkParameter(
					PickerType.Devices,
					PickerParameterDevices.RecordingDevices,
					RuleActions.PickerDefaultRecordingDevice),
				new LinkParameter(
					PickerType.RelativeTime,
					PickerParameterRelativeTime.Negative,
					RuleActions.PickerDefaultOnTime,
					"0")
			};
		}

		/// <summary>
		/// Set the selection parameters for the controls in the wizard.
		/// </summary>
		/// <param name="value">Boolean value, selected or not.</param>
		public override bool Selected
		{
			get
			{
				return base.Selected;
			}
			set
			{
				// The base state is set before the defaults below, so the rest runs only on
				// selection.
				base.Selected = value;
				// Deselection leaves the device link as it was.
				if (value)
				{
					// Update selection based on the event that has been selected (only first time)
					if (!DescriptionLink[Devices].IsSelected)
					{
						// Throws if SelectedEvent is not a valid GUID string; an unknown event
						// gives null and is skipped below.
						EventType evt = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.EventTypes[new Guid(iSelection.SelectedEvent)];
						if (evt != null)
						{
							VideoOS.Management.Common.EventDefinition definition = evt.Definition;

							//Check if all event sources, are recording devices
							bool allSourcesAreRecordingDevices = true;
							// An event with no sources leaves the flag true and so still defaults
							// to triggering devices.
							foreach (VideoOS.Management.Common.EventSource s in definition.Sources)
							{
								RegisteredDeviceType deviceType = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.RegisteredDeviceTypes[s.Type];
								// An unregistered source type counts as not recording, which keeps
								// the default off.
								allSourcesAreRecordingDevices &= (deviceType != null && deviceType.IsRecordingDevice);
							}

							if (allSourcesAreRecordingDevices)
							{
								//  Reset Devices link to source selection = 'Triggering devices'.
								DescriptionLink[Devices].SetSelection(
									RuleXmlHelper.TriggeringSourceListXml(), string.Empty);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// <para>Create action specific XML containing the element 'ruleproc:ActionParameters'.</para>
		/// <para>Ex: all device ids for a device group should be expanded into a 'DeviceIds' element.</para>
		/// <para>See VmsRuleProcessingClient.dtd.xml for action specific details.</para>
		/// </summary>
		/// <returns>Client XML describing the action.</returns>
		public override string GetXml()
		{
			string deviceIdList = "";
			string deviceGroupIdList = "";
			RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref deviceIdList, ref deviceGroupIdList);

			// State is fixed to On; the stop action writes Off under the same function name.
			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new string[]{"State", "DeviceIds", "DeviceGroupIds", "Delay"},
				new string[] {"On", deviceIdList, deviceGroupIdList, DescriptionLink[Delay].Selection });
		}

		/// <summary>
		/// Set the selection parameters for the controls in the wizard.
		/// </summary>
		/// <param name="xml">The xml that contains the definition.</param>
		public override bool SetXml(string xml)
		{
			ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

			DescriptionLink[Devices].Selection =
				RuleXmlHelper.SourceCommaListsToSourceXml(
					parameters["DeviceIds"],
					parameters["DeviceGroupIds"]);

			// The delay is restored as the raw string that GetXml wrote.
			DescriptionLink[Delay].Selection = parameters["Delay"];
			return true;
		}
	}
}
