/*
 * Describes a start action and a stop action for PTZ patrolling that share one FunctionName.
 * ActionStartPatrolling collects a device, a patrolling profile and a priority, and writes State
 * On. ActionStopPatrolling holds only a delay; when building its XML, it fetches the start
 * definition through iSelection to reuse that definition's device and profile, and writes State
 * Off. The stop class therefore depends on the start class keeping the device at picker index 0
 * and the profile at index 1.
 */
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	[RuleDefinition(RuleType.Action, DefinitionType.ActionStart)]
	public class ActionStartPatrolling : WizDefinitionTxtBase
	{
		/// <summary>
		/// Indexes into DescriptionLink in constructor order; ActionStopPatrolling reads indexes 0
		/// and 1 of this definition directly.
		/// </summary>
		public const int Device = 0;
		public const int PatrollingSchema = 1;
		public const int Priority = 2;
		private const string PATROLLINGSCHEMAIDTXT = "PatrollingSchemaId";

		//Constructor. This constructor initialises the wizard description with all the default values.
		public ActionStartPatrolling()
		{
			FunctionName = "VideoOS.DeviceStartStopPatrolling";
			HasCounterAction = true;
			int maxValue;

			// The upper bound of the priority picker comes from a feature parameter: when it is
			// absent the bound falls back to 3, otherwise it is capped at 32000, so 50000 becomes
			// 32000 and 10 stays 10.
			if (!StaticApp.App.FeatureManager.TryGetFeatureParameterValue<int>("PTZPriority", "PTZPriorityLimit", out maxValue))
				maxValue = 3;
			else 
				maxValue = maxValue > 32000 ? 32000 : maxValue;
				
			SelectionText = RuleActions.ActionStartPatrollingSelection;
			DescriptionTextLines = new[]
			{
				RuleActions.ActionStartPatrollingDescription
			};
			DescriptionLink = new[]
			{
				new LinkParameter(PickerType.Devices, PickerParameterDevices.PtzDevice, RuleActions.PickerDefaultDevice),
				new LinkParameter(PickerType.PatrollingProfile, RuleActions.PickerDefaultProfile, 0, RuleActions.PickerDeviceDependency),
				new LinkParameter(PickerType.Integer, new PickerParameterInteger(RuleActions.PickPriority, 1, maxValue, 0), RuleActions.PickerDefaultPriority)
			};

		}

		// Certain GUI elements in the wizard are connected. This methods handles that.
		public override void SelectionChanged(string linkId)
		{
			// The profile picker is built with a dependency on the device, so picking a new device
			// clears any profile already chosen.
			if (DescriptionLink[0].LinkId == linkId && DescriptionLink[1].IsSelected)
			{
				// When the device is selected, remove any profile selected.
				DescriptionLink[1].SetSelection("","");
			}
		}

		//Fetch Xml from the wizard description.
		public override string GetXml()
		{
			var devices = "";
			var deviceGroups = "";
			RuleXmlHelper.SourceSplitToCommaLists(DescriptionLink[Device].Selection, ref devices, ref deviceGroups);

			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new[]
				{
					"State", PATROLLINGSCHEMAIDTXT, "DeviceId", "Priority"
				},
				new[]
				{
					"On", DescriptionLink[PatrollingSchema].Selection, 
					devices, DescriptionLink[Priority].Selection
				});
		}

		// Create wizard description from the xml (when the user wants to edit the rule).
		public override bool SetXml(string xml)
		{
			var parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
			// The XML stores a single DeviceId value and no groups, so the source selection is
			// rebuilt with an empty group list.
			DescriptionLink[Device].Selection = RuleXmlHelper.SourceCommaListsToSourceXml(parameters["DeviceId"], string.Empty);
			DescriptionLink[PatrollingSchema].Selection = parameters[PATROLLINGSCHEMAIDTXT];
			DescriptionLink[Priority].Selection = parameters["Priority"];
			return true;
		}
	}

	[RuleDefinition(RuleType.Action, DefinitionType.ActionEnd)]
	public class ActionStopPatrolling : WizDefinitionTxtBase
	{
		private const int Delay = 0;
		private const string PatrollingSchemaIdText = "PatrollingSchemaId";

		//Constructor. This constructor initialises the wizard description with all the default values.
		public ActionStopPatrolling()
		{
			FunctionName = "VideoOS.DeviceStartStopPatrolling";
			SelectionText = RuleActions.ActionStopPatrollingSelection;
			HasCounterAction = true;
			ReadOnly = true;
			DescriptionTextLines = new[]
			{
				RuleActions.ActionStopPatrollingDescription
			};
			DescriptionLink = new[]
			{
				new LinkParameter(PickerType.RelativeTime, PickerParameterRelativeTime.Positive, RuleActions.PickerDefaultOnTime, "0")
			};
		}

		public override string GetXml()
		{
			// Finds the start definition by the shared FunctionName; its device and profile
			// selections, not anything on this class, decide which device and schema are stopped.
			var definitionStart = iSelection.GetDefinition(FunctionName);
			var patrolingSchemaId = definitionStart.DescriptionLink[1].Selection;

			var devices = "";
			var deviceGroups = "";
			RuleXmlHelper.SourceSplitToCommaLists(definitionStart.DescriptionLink[0].Selection, ref devices, ref deviceGroups);

			return RuleXmlHelper.MakeActionXml(
				FunctionName,
				new[] { "State", PatrollingSchemaIdText, "DeviceId", "Delay" },
				new[] 
				{
					"Off", patrolingSchemaId, devices, DescriptionLink[0].Selection
				});
		}

		// Create wizard description from the xml (when the user wants to edit the rule).
		public override bool SetXml(string xml)
		{
			var parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
			// Only the delay is stored on this class, since the device and the profile are taken
			// from the start definition when GetXml runs.
			DescriptionLink[0].Selection = parameters["Delay"];
			return true;
		}
	}
}
