using System;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.Common;



namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Start feed' action.
	/// Use to start live feed from one or more devices/drivers.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.Service)]
	public class ActionStartDeviceFeed : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the device control.
		/// </summary>
		public const int Devices = 0;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStartDeviceFeed()
		{
			// Shared by start and stop feed; the State value selects which one runs.
			FunctionName = "VideoOS.DeviceStartStopFeed";
			// Paired with Stop Feed, which reads this action's device link.
			HasCounterAction = true;
			SelectionText = RuleActions.ActionStartDeviceFeedSelection;
			DescriptionTextLines = new string[] { RuleActions.ActionStartDeviceFeedDescription };
			// Create the link description parameters, includes what type and the text used as the default selection
			// text in parentheses.
			DescriptionLink = new LinkParameter[]
			{
				// what 0, link 0
				new LinkParameter(
					PickerType.Devices,
					PickerParameterDevices.RecordingDevices,
					RuleActions.PickerDefaultRecordingDevice)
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
				// The base state is set first; defaults follow only when selected.
				base.Selected = value;
				if (value)
				{
					// Update selection based on the event that has been selected (only first time)
					if (!DescriptionLink[Devices].IsSelected)
					{
						// Throws if SelectedEvent is not a valid GUID string; an unknown event
						// gives null and is skipped.
						EventType evt = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.EventTypes[new Guid(iSelection.SelectedEvent)];
						if (evt != null)
						{
							EventDefinition definition = evt.Definition;

							//Check if all event sources, are recording devices
							bool allSourcesAreRecordingDevices = true;
							// An event with no sources leaves the flag true and so defaults to
							// triggering devices.
							foreach (EventSource s in definition.Sources)
							{
								RegisteredDeviceType deviceType = ((IServerConfiguration)StaticApp.App.ServerManager).OfflineConfigurationManager.RegisteredDeviceTypes[s.Type];
								// An unknown device type counts as not recording.
								allSourcesAreRecordingDevices &= (deviceType != null && deviceType.IsRecordingDevice);
							}

							if (allSourcesAreRecordingDevices)
							{
								//  Reset Devices link to source selection = 'Triggering devices'.
								DescriptionLink[Devices].SetSelection(RuleXmlHelper.TriggeringSourceListXml(), string.Empty);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// <para>Create action specific XML containing the element 'ruleproc:ActionParameters'.</para>
		/// <para>Ex: Device list given in 'DeviceIds' element.</para>
		/// <para>See VmsRuleProcessingClient.dtd.xml for action specific details.</para>
		/// </summary>
		/// <returns>Client XML describing the action.</returns>
		public override string GetXml()
		{
			string deviceIdList = "";
			string deviceGroupIdList = "";
			RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref deviceIdList, ref deviceGroupIdList);

			// State is fixed to On; no delay is written for starting a feed.
			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new string[] { "State", "DeviceIds", "DeviceGroupIds" },
				new string[] { "On", deviceIdList, deviceGroupIdList });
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
			// Always reports success.
			return true;
		}
	}
}
