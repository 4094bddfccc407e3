using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;



namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Stop Recording' action.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.CounterService)]
	public class ActionStopRecording : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the delay duration control.
		/// </summary>
		private const int Delay = 0;


		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStopRecording()
		{
			// Same function name as Start Recording; State Off in GetXml marks this as the stop
			// half.
			FunctionName = "VideoOS.DeviceRecording";
			HasCounterAction = true;
			// Read-only: only the delay is edited; the devices come from the start action.
			ReadOnly = true;

			SelectionText = RuleActions.ActionStopRecordingSelection;
			DescriptionTextLines = new string[]{RuleActions.ActionStopRecordingDescription};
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
			string deviceIdList = "";
			string deviceGroupIdList = "";

			// Reads link 0 of the start definition, which is its device link, so that index must
			// stay aligned with Start Recording.
			string triggeringSourceSelection = iSelection.GetDefinition(FunctionName).DescriptionLink[0].Selection;
			switch (iSelection.SelectedStopRuleType)
			{
				case RuleType.Event:
					// With triggering devices chosen on the start side, the real sources depend on
					// the stop event.
					if (RuleXmlHelper.SourceIsTriggeringDevice(triggeringSourceSelection))
					{
						//If same source-list as selected for start-action then use this
						if (RuleXmlHelper.SourceXmlIsIdentical(
							// The selected sources for the Start Recording action	
							iSelection.SelectedSources, 
							// the selected sources for the stop event
							iSelection.SelectedStopSources))
						{
							// Same sources for start and stop events, so the start selection is
							// kept as it is.
							RuleXmlHelper.SourceSplitToCommaLists(
								triggeringSourceSelection,
								ref deviceIdList,
								ref deviceGroupIdList);
						}
						else //Use the triggering events sources
						{
							// Sources differ, so the start event's own sources are written out
							// explicitly.
							RuleXmlHelper.SourceSplitToCommaLists(
								iSelection.SelectedSources,
								ref deviceIdList,
								ref deviceGroupIdList);
						}
					}
					else //Split selection to defined sources
					{
						RuleXmlHelper.SourceSplitToCommaLists(
							triggeringSourceSelection,
							ref deviceIdList,
							ref deviceGroupIdList);
					}
					break;
				case RuleType.TimeInterval:
					RuleXmlHelper.SourceSplitToCommaLists(
						triggeringSourceSelection,
						ref deviceIdList,
						ref deviceGroupIdList);
					break;
				case RuleType.Always:
					RuleXmlHelper.SourceSplitToCommaLists(
						triggeringSourceSelection,
						ref deviceIdList,
						ref deviceGroupIdList);
					break;
			}

			// Any other stop rule type falls through the switch and writes empty device and group
			// lists.
			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new string[]{"State", "DeviceIds", "DeviceGroupIds", "Delay"},
				new string[] {"Off", deviceIdList, deviceGroupIdList, DescriptionLink[Delay].Selection });
		}

		/// <summary>
		/// Set the selection parameters for the controls in the wizard.
		/// </summary>
		/// <param name="xml">The xml that contains the definition.</param>
		public override bool SetXml(string xml)
		{
			ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);

			// Devices are not restored; they are rebuilt from the start action on each GetXml.
			DescriptionLink[Delay].Selection = parameters["Delay"];
			return true;
		}
	}
}
