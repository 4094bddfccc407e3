/*
 * Declares part of the recorder navigator control: two static fields that every instance of the
 * class shares, and a nested static class of string constants. The constants name the action,
 * preview, stream and tree expand/collapse entries.
 */
using System;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Navigator overview component.
	/// </summary>
	public partial class UserControlRecorder : FrameworkUserControl
	{
		/// <summary>
		/// Static, so one value is shared by every instance of UserControlRecorder; it starts as
		/// the empty Guid.
		/// </summary>
		private static Guid SavedNavigateId = Guid.Empty;
		/// <summary>
		/// Static flag shared across instances; it starts as false.
		/// </summary>
		private static bool isInstanceOfUserControlRecorder = false;

		/// <summary>
		/// Each constant's value equals its name, except ExpandTree and CollapseTree, whose values
		/// carry an "Action" prefix, so look them up by value and not by name.
		/// </summary>
		private static class MenuItem
		{
			public const string ACTION = "Action";
			public const string ActionHardwareDetection = "ActionHardwareDetection";
			public const string ActionEditHardware = "ActionEditHardware";
			public const string ActionChangeHardwarePassword = "ActionChangeHardwarePassword";
			public const string ActionChangeHardwarePasswordRecorder = "ActionChangeHardwarePasswordRecorder";
			public const string ActionUpdateFirmware = "ActionUpdateFirmware";
			public const string ActionRemoveHardware = "ActionRemoveHardware";
			public const string ActionReplaceHardware = "ActionReplaceHardware";
			public const string ActionUpdateHardware = "ActionUpdateHardware";
			public const string ActionMoveHardwareHardware = "ActionMoveHardwareHardware";
			public const string ActionMoveHardwareRecorder = "ActionMoveHardwareRecorder";
			public const string ActionRemoveAll = "ActionRemoveAll";
			public const string ActionEnabled = "ActionEnabled";
			public const string ActionRemoveRecorder = "ActionRemoveRecorder";
			public const string ActionRestartRecorder = "ActionRestartRecorder";
			public const string PreviewWindow = "PreviewWindow";
			public const string ShowRecStreams = "ShowRecStreams";
			public const string ActionRenameRecorder = "ActionRenameRecorder";
			public const string ActionRenameHardware= "ActionRenameHardware";
			public const string ActionRenameDevice = "ActionRenameDevice";
			public const string ExpandTree = "ActionExpandTree";
			public const string CollapseTree = "ActionColapseTree";

		}
	}
}
