using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Read-only stop half; it has no device picker of its own and takes its devices from the start
	/// definition with the same FunctionName.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.ActionEnd)]
	public class ActionStopRecordAllFrames : WizDefinitionTxtBase
	{
		private const int Delay = 0;

		//Constructor. This constructor initialises the wizard description with all the default values.
		public ActionStopRecordAllFrames()
		{
			FunctionName = "VideoOS.RecordAllFrames";
			HasCounterAction = true;
			ReadOnly = true;
			SelectionText = RuleActions.ActionStopRecordAllFramesSelection;
			DescriptionTextLines = new[]
			{
				RuleActions.ActionStopRecordAllFramesDescription,
			};
			DescriptionLink = new LinkParameter[]
			{
				new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, RuleActions.PickerDefaultOnTime, "0")
			};
		}

		public override string GetXml()
		{
			var devices = "";
			var deviceGroups = "";

			// Get the desription of the start action
			var definitionStart = iSelection.GetDefinition(FunctionName);
			// Index 0 is the start action's device link, so the start definition must keep its
			// device picker first.
			var definitionStartDeviceRelated = definitionStart.DescriptionLink[0].Selection;

			// Any other stop rule type leaves both lists empty, so the Off action then names no
			// devices.
			switch (iSelection.SelectedStopRuleType)
			{
				// Start event is an event type, find source(s) for start action
				case RuleType.Event:
				{
					if (RuleXmlHelper.SourceIsTriggeringDevice(definitionStartDeviceRelated))
					{
						if (RuleXmlHelper.SourceXmlIsIdentical(iSelection.SelectedSources, iSelection.SelectedStopSources))
						{
							// Stop is the same event as the start event, use the same source(s)
							RuleXmlHelper.SourceSplitToCommaLists(definitionStartDeviceRelated, ref devices, ref deviceGroups);

						}
						else
						{
							// Stop is different from the start event,
							// use the source(s) from the start event.
							RuleXmlHelper.SourceSplitToCommaLists(iSelection.SelectedSources, ref devices, ref deviceGroups);
						}
					}
					else
					{
						// The device is not the triggering device. 
						// Use the one this wizard defines (which is the same as the one used in the start action description).
						RuleXmlHelper.SourceSplitToCommaLists(definitionStartDeviceRelated, ref devices, ref deviceGroups);
					}
				}
				break;

				// Start event is a time profile.
				case RuleType.TimeInterval:
					RuleXmlHelper.SourceSplitToCommaLists(definitionStartDeviceRelated, ref devices, ref deviceGroups);
					break;

				// Start event is a always. Just set it off for same device as the start is set for.
				case RuleType.PeriodStart:
					RuleXmlHelper.SourceSplitToCommaLists(definitionStartDeviceRelated, ref devices, ref deviceGroups);
					break;
			}

			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new[] { "State", "DeviceIds", "DeviceGroupIds", "Delay" },
				new[] { "Off", devices, deviceGroups, DescriptionLink[0].Selection });
		}

		public override bool SetXml(string xml)
		{
			var parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
			// Only the delay is restored; the devices are recomputed from the start action each
			// time GetXml runs.
			DescriptionLink[0].Selection = parameters["Delay"];
			return true;
		}
	}
}
