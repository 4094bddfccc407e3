using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Stop Plug-In' action
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.Function)]
	public class ActionStopPlugin : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the pluginType control.
		/// </summary>
		private const int Plugins = 0;

		/// <summary>
		/// Link index to the device control.
		/// </summary>
		private const int Devices = 1;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStopPlugin()
		{
			// HasCounterAction is not set here, so it keeps whatever default the base class gives.
			FunctionName = "VideoOS.DeviceStopPlugin";
			SelectionText = RuleActions.ActionStopPluginSelection;
			DescriptionTextLines = new string[] { RuleActions.ActionStopPluginDescription };
			// Create the link description parameters, includes what type and the text used as the default selection
			// text in parentheses.
			DescriptionLink = new LinkParameter[]
			{
				// what 0, link 0
				new LinkParameter(
					PickerType.Plugins,
					RuleActions.PickerDefaultPlugIn),
				// what 1, link 1
				new LinkParameter(
					PickerType.Devices,
					PickerParameterDevices.RecordingDevices,
					RuleActions.PickerDefaultRecordingDevice)
			};
		}

		/// <summary>
		/// <para>Provide an action specific XML containing the element 'ruleproc:ActionParameters'. This element
		/// typically contains information about what device or devices should be included in the action and what state
		/// the device should be in.</para>
		/// </summary>
		/// <returns>Client XML describing the action.</returns>
		public override string GetXml()
		{
			string deviceIdList = string.Empty;
			string deviceGroupIdList = string.Empty;
			// The link contains one or more devices or groups or events or alarms etc. that needs to be sent separately to the server
			// i.e. gather all involved devices in one string and groups in another and send individually
			RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Devices].Selection, ref deviceIdList, ref deviceGroupIdList);

			// The helper will combine all into the xml needed.
			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new string[] { "PluginIds", "DeviceIds", "DeviceGroupIds" },
				new string[] { DescriptionLink[Plugins].Selection, deviceIdList, deviceGroupIdList });
		}

		/// <summary>
		/// Set the selection parameters for the controls in the wizard.
		/// <para>Parses the XML and assigns the individual settings to the respective controls.</para>
		/// </summary>
		/// <param name="xml">Client XML describing the action.</param>
		public override bool SetXml(string xml)
		{
			ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

			// Plug-in ids go back into the picker unchanged, mirroring how GetXml writes them.
			DescriptionLink[Plugins].Selection = parameters["PluginIds"];
			DescriptionLink[Devices].Selection =
				RuleXmlHelper.SourceCommaListsToSourceXml(
					parameters["DeviceIds"],
					parameters["DeviceGroupIds"]);
			// Always reports success.
			return true;
		}
	}
}
