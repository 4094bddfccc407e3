using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// This class describes the 'Start Recording Framerate' action.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.Service)]
	public class ActionStartRecordingFramerate : ActionStartFramerateBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStartRecordingFramerate() : base("VideoOS.DeviceRecordingFramerate")
		{
			// Function name is set by the base; this only adds the display texts.
			SelectionText = RuleActions.ActionStartRecordingFramerateSelection;
			// Two description lines surround the links in the wizard text.
			DescriptionTextLines = new string[] { RuleActions.ActionStartRecordingFramerateDescription1, RuleActions.ActionStartRecordingFramerateDescription2 };
		}
	}

	/// <summary>
	/// This class describes the 'Stop Recording Framerate' action.
	/// </summary>
	[RuleDefinition(RuleType.Action, DefinitionType.CounterService)]
	public class ActionStopRecordingFramerate : ActionStopFramerateBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ActionStopRecordingFramerate() : base("VideoOS.DeviceRecordingFramerate")
		{
			// Uses the same function name as its start counterpart so the pair is matched.
			SelectionText = RuleActions.ActionStopRecordingFramerateSelection;
			DescriptionTextLines = new string[] { RuleActions.ActionStopRecordingFramerateDescription };
		}
	}
}
