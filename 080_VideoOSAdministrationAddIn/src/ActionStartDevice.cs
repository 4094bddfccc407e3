using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;



namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Start Device' action.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.Function)]
	public class ActionStartDevice : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the device control.
		/// </summary>
		public const int Devices = 0;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStartDevice()
		{
			// The function name is the key written into the rule XML and the one GetXml passes to
			// MakeActionXml; changing it changes which rule function the saved action maps to.
			FunctionName = "VideoOS.DeviceStart";
			// No counter action is paired with this one, so no stop counterpart is looked up for
			// it.
			HasCounterAction = false;
			SelectionText = RuleActions.ActionStartDeviceSelection;
			// Single description line; the link below is index 0 and must match the Devices
			// constant.
			DescriptionTextLines = new string[] { RuleActions.ActionStartDeviceDescription };
			// Create the link description parameters, includes what type and the text used as the default selection
			// text in parentheses.
			DescriptionLink = new LinkParameter[]
			{
				// what 0, link 0
				new LinkParameter(
					PickerType.Devices,
					PickerParameterDevices.AllDevicesTriggerNotAllowed,
					RuleActions.PickerDefaultDevices)
			};
		}

		/// <summary>
		/// <para>Provide an action specific XML containing the element 'ruleproc:ActionParameters'. This element
		/// typically contains information about what device or devices should be included in the action.</para>
		/// <para>See VmsRuleProcessingClient.dtd for action specific details.</para>
		/// </summary>
		/// <returns>The configured result as XML.</returns>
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
				new string[] { "DeviceIds", "DeviceGroupIds" },
				new string[] { deviceIdList, deviceGroupIdList });
		}

		/// <summary>
		/// <para>Parses the XML and assigns individual settings to the respective controls.</para>
		/// </summary>
		/// <param name="xml">Client XML describing the action.</param>
		public override bool SetXml(string xml)
		{
			// Parameters are read by the same names GetXml writes, so the two methods must stay in
			// step.
			ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

			// The two comma lists are merged back into one source XML so the picker shows devices
			// and groups together.
			DescriptionLink[Devices].Selection =
				RuleXmlHelper.SourceCommaListsToSourceXml(
					parameters["DeviceIds"],
					parameters["DeviceGroupIds"]);
			// Always reports success; no parameter is validated here.
			return true;
		}
	}
}
