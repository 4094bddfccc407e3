using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Stop Device' action.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.Function)]
	public class ActionStopDevice : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the device picker.
		/// </summary>
		private const int Devices = 0;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStopDevice()
		{
			// Stop Device uses its own function name rather than a state flag, unlike the
			// recording and feed actions.
			FunctionName = "VideoOS.DeviceStop";
			// No counter action is paired with this one.
			HasCounterAction = false;
			SelectionText = RuleActions.ActionStopDeviceSelection;
			DescriptionTextLines = new string[] { RuleActions.ActionStopDeviceDescription };
			// Create the link description parameters, includes what type and the text used as the default selection
			// text in parentheses.
			DescriptionLink = new LinkParameter[]
			{
				// what 0, link 0
				new LinkParameter(
					PickerType.Devices,
					PickerParameterDevices.AllDevices,
					RuleActions.PickerDefaultDevices)
			};
		}

		/// <summary>
		/// <para>Create action specific XML containing the element 'ruleproc:ActionParameters'.</para>
		/// <para>Ex: all device ids for a device group should be expanded into a 'DeviceIds' element.</para>
		/// <para>See VmsRuleProcessingClient.dtd for action specific details.</para>
		/// </summary>
		/// <returns>The configured definition as XML.</returns>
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
		/// Set the selection parameters for the controls in the wizard.
		/// </summary>
		/// <param name="xml">The xml that contains the definition.</param>
		public override bool SetXml(string xml)
		{
			// Parameter names here must match those written by GetXml.
			ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

			// Rebuilds one source selection from the device and group lists so the picker can show
			// it again.
			DescriptionLink[Devices].Selection =
				RuleXmlHelper.SourceCommaListsToSourceXml(
					parameters["DeviceIds"],
					parameters["DeviceGroupIds"]);
			// Always reports success without checking the parameters.
			return true;
		}
	}
}
