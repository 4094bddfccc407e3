using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Start half of pause/resume; Resume reads this definition's device link at index 0 via the
    /// shared FunctionName.
    /// </summary>
    [RuleDefinition(RuleType.Action, DefinitionType.ActionStart)]
    public class ActionPausePatrolling : WizDefinitionTxtBase
    {
        public const int Devices = 0;

		public ActionPausePatrolling()
		{
			FunctionName = "VideoOS.DevicePauseResumePatrolling";
			SelectionText = RuleActions.ActionPausePatrollingSelection;
			HasCounterAction = true;
			DescriptionTextLines = new[]
			{
				RuleActions.ActionPausePatrollingDescription
			};
			DescriptionLink = new[]
			{
				new LinkParameter(PickerType.Devices, PickerParameterDevices.PtzDevices, RuleActions.PickerDefaultDevices)
			};
		}

        public override string GetXml()
        {
            var devices = "";
            var deviceGroups = "";
            RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[0].Selection, ref devices, ref deviceGroups);

            // Pause always applies at once with delay "0"; only Resume has a delay picker.
            return RuleXmlHelper.MakeActionXml(
                FunctionName,
                new[]
                {
                    "State", "DeviceIds", "DeviceGroupIds", "Delay"
                },
                new[]
                {
                    "On", devices, deviceGroups, "0"
                });
        }

        public override bool SetXml(string xml)
        {
            var parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            // Requires both DeviceIds and DeviceGroupIds keys in the stored XML.
            DescriptionLink[0].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["DeviceIds"], parameters["DeviceGroupIds"]);
            return true;
        }
    }

    /// <summary>
    /// Read-only end half that mirrors the start action's devices and only adds its own delay.
    /// </summary>
    [RuleDefinition(RuleType.Action, DefinitionType.ActionEnd)]
    public class ActionResumePatrolling: WizDefinitionTxtBase
    {
        private const int Delay = 0;

        //Constructor. This constructor initialises the wizard description with all the default values.
        public ActionResumePatrolling()
        {
            FunctionName = "VideoOS.DevicePauseResumePatrolling";
            SelectionText = RuleActions.ActionResumePatrollingSelection;
            HasCounterAction = true;
			ReadOnly = true;
            DescriptionTextLines = new[]
            {
                RuleActions.ActionResumePatrollingDescription
            };
			DescriptionLink = new[]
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
			var definitionStartDeviceRelated = definitionStart.DescriptionLink[0].Selection;

			// Stop rule types other than Event, Time and PeriodStart fall through with empty
			// device lists.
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
            // Devices are not restored; GetXml derives them from the pause definition again.
            DescriptionLink[0].Selection = parameters["Delay"];
            return true;
        }
    }
}
