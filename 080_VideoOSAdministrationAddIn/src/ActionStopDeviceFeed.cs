using System;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Stop feed' action.
	/// Use to stop live feed from one or more devices/drivers.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.CounterService)]
	public class ActionStopDeviceFeed : WizDefinitionTxtBase
	{
		/// <summary>
		/// Link index to the delay duration control.
		/// </summary>
		private const int Delay = 0;


		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStopDeviceFeed()
		{
			// Same function name as Start Feed; State Off marks the stop half.
			FunctionName = "VideoOS.DeviceStartStopFeed";
			HasCounterAction = true;
			// Only the delay is editable; devices follow the start action.
			ReadOnly = true;

			SelectionText = RuleActions.ActionStopDeviceFeedSelection;
			DescriptionTextLines = new string[] { RuleActions.ActionStopDeviceFeedDescription };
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

			// Link 0 of the start definition is its device link; keep that index aligned.
			string triggeringSourceSelection = iSelection.GetDefinition(FunctionName).DescriptionLink[0].Selection;
			switch (iSelection.SelectedStopRuleType)
			{
				case RuleType.Event:
					// With triggering devices chosen, the written sources depend on whether the
					// start and stop events match.
					if (RuleXmlHelper.SourceIsTriggeringDevice(triggeringSourceSelection))
					{
						//If same source-list as selected for start-action then use this
						if (RuleXmlHelper.SourceXmlIsIdentical(
							// The selected sources for the Start Feed action	
							iSelection.SelectedSources, 
							// the selected sources for the stop event
							iSelection.SelectedStopSources))
						{
							RuleXmlHelper.SourceSplitToCommaLists(
								triggeringSourceSelection,
								ref deviceIdList,
								ref deviceGroupIdList);
						}
						else //Use the triggering events sources
						{
							// The stop event differs, so the start event's sources are named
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

			// Only the delay is restored; devices are derived again in GetXml.
			DescriptionLink[Delay].Selection = parameters["Delay"];
			return true;
		}
	}
}
