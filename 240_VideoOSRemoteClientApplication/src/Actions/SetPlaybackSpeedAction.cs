using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary>
	/// Action that changes the current playback speed
	/// </summary>
	public class SetPlayBackSpeedAction : ActionBase
	{
		/// <inheritdoc />
		public override Guid Id => new Guid("3A32C0FD-FECE-4959-B39C-02ED1BF56B8A");

		/// <inheritdoc />
		public override bool PluginLicenseOk => true;

		/// <inheritdoc />
		public override IActionGroup Group => ActionGroupManager.BrowseGroup;

		/// <inheritdoc />
		public override MethodInfo MethodInfo => GetType().GetMethod("SetPlayBackSpeed", BindingFlags.Instance| BindingFlags.Public);

		/// <inheritdoc />
		public override bool ApiVisible => true;

		/// <summary>
		/// Change current playback speed. (1.0 = single speed, 2.0 = double speed ...)
		/// </summary>
		/// <param name="speed">
		/// The speed to change to
		/// </param>
		public void SetPlayBackSpeed(double speed)
		{
			// Scripts may call this before the client is ready; the call is then ignored.
			if (!IsReady)
				return;

			// The instance form always acts on the selected tab; the static overload serves
			// callers that hold a different workroom.
			SetPlayBackSpeed(SelectedWorkroom, speed);
		}
		
		/// <summary>
		/// Change current playback speed. (1.0 = single speed, 2.0 = double speed ...)
		/// </summary>
		/// <param name="workroom">The workroom on which to change play back speed</param>
		/// <param name="speed">
		/// The speed to change to
		/// </param>
		public static void SetPlayBackSpeed([NotNull] IWorkroom workroom, double speed)
		{
			// Throws on a null workroom rather than failing later inside the browse controller.
			workroom.NullCheck();
			// The speed passes through unchecked, so range limits are left to the browse
			// controller.
			workroom.BrowseController.SetPlaybackSpeed(speed, true);
		}

		/// <inheritdoc />
		public bool IncludeInExport => true;

	}
}
