using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Start Device Framerate' action.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.Service)]
	public class ActionStartDeviceFramerate : ActionStartFramerateBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStartDeviceFramerate() : base("VideoOS.DeviceFramerate")
		{
			// Function name is set by the base; this only adds the display texts.
			SelectionText = RuleActions.ActionStartDeviceFramerateSelection;
			// Two description lines are shown with the base links.
			DescriptionTextLines = new string[] { RuleActions.ActionStartDeviceFramerateDescription1, RuleActions.ActionStartDeviceFramerateDescription2 };
		}
	}

	/// <summary>
	/// This class describes the 'Stop Device Framerate' action.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.CounterService)]
	public class ActionStopDeviceFramerate : ActionStopFramerateBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStopDeviceFramerate() : base("VideoOS.DeviceFramerate")
		{
			// Uses the same function name as Start Device Framerate so the pair is matched.
			SelectionText = RuleActions.ActionStopDeviceFramerateSelection;
			DescriptionTextLines = new string[] { RuleActions.ActionStopDeviceFramerateDescription };
		}
	}
}
