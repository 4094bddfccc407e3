using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the base class for stopping a framerate setting.
	/// </summary>
	public class ActionStopFramerateBase : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the delay duration control.
		/// </summary>
		const int Delay = 0;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="functionName">Function name of the action.</param>
		public ActionStopFramerateBase(string functionName)
		{
			// Must equal the start base function name so GetDefinition finds the paired start
			// action.
			FunctionName = functionName;
			HasCounterAction = true;
			// Only the delay is editable; devices come from the start action.
			ReadOnly = true;

			// Create the link description parameters, includes what type and the text used as the default selection
			// text in parentheses.
			DescriptionLink = new LinkParameter[]
			{
				// what 0, link 0
				new LinkParameter(
					PickerType.RelativeTime,
					PickerParameterRelativeTime.Positive,
					RuleActions.PickerDefaultOnTime,
					"0")
			};
		}

		/// <summary>
		/// <para>Create action specific XML containing the element 'ruleproc:ActionParameters'.</para>
		/// <para>Ex: all device ids for a device group should be expanded into a 'DeviceIds' element.</para>
		/// <para>See VmsRuleProcessingClient.dtd.xml for action specific details.</para>
		/// </summary>
		/// <returns>Client XML describing the action.</returns>
		public override string GetXml()
		{
			string deviceIdList = string.Empty;
			string deviceGroupIdList = string.Empty;

			// Link 0 is the start base's Devices link; keep that index aligned.
			string triggeringSourceSelection = iSelection.GetDefinition(FunctionName).DescriptionLink[0].Selection;
			switch (iSelection.SelectedStopRuleType)
			{
				case RuleType.Event:
					// With triggering devices chosen, the written sources depend on the stop
					// event's sources.
					if (RuleXmlHelper.SourceIsTriggeringDevice(triggeringSourceSelection))
					{
						//If same source-list as selected for start-action then use this
						if (RuleXmlHelper.SourceXmlIsIdentical(iSelection.SelectedSources, iSelection.SelectedStopSources))
							RuleXmlHelper.SourceSplitToCommaLists(triggeringSourceSelection, ref deviceIdList, ref deviceGroupIdList);
						else //Use the triggering events sources
							RuleXmlHelper.SourceSplitToCommaLists(iSelection.SelectedSources, ref deviceIdList, ref deviceGroupIdList);
					}
					else //Split selection to defined sources
						RuleXmlHelper.SourceSplitToCommaLists(triggeringSourceSelection, ref deviceIdList, ref deviceGroupIdList);
					break;
				case RuleType.TimeInterval:
					RuleXmlHelper.SourceSplitToCommaLists(triggeringSourceSelection, ref deviceIdList, ref deviceGroupIdList);
					break;
				case RuleType.Always:
					RuleXmlHelper.SourceSplitToCommaLists(triggeringSourceSelection, ref deviceIdList, ref deviceGroupIdList);
					break;
			}

			// Any other stop rule type leaves the device and group lists empty.
			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new string[] { "State", "DeviceIds", "DeviceGroupIds", "Delay" },
				new string[] { "Off", deviceIdList, deviceGroupIdList, DescriptionLink[Delay].Selection });
		}

		/// <summary>
		/// Set the selection parameters for the controls in the wizard.
		/// </summary>
		/// <param name="xml">The xml that contains the definition.</param>
		public override bool SetXml(string xml)
		{
			ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

			// Only the delay is restored; devices are rebuilt in GetXml.
			DescriptionLink[Delay].Selection = parameters["Delay"];
			return true;
		}
	}
}
