using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.Application.Actions
{
	/// <summary> The show evidence lock camera selector action. </summary>
	public class ShowEvidenceLockCameraSelectorAction : ActionBase
	{
		/// <inheritdoc />
		public override Guid Id => new Guid("62AE7AC0-3957-4C10-A936-13A02BBCFAAD");

		/// <inheritdoc />
		public override MethodInfo MethodInfo => GetType().GetMethod("ShowEvidenceLockCameraSelector");

		/// <inheritdoc />
		public override IActionGroup Group => ActionGroupManager.ApplicationGroup;

		/// <inheritdoc />
		public override bool PluginLicenseOk => true;

		/// <inheritdoc />
		public override bool ApiVisible => true;

		/// <summary>
		/// Show the evidence lock camera selector with the specified cameras selected.
		/// </summary>
		/// <param name="searchCameras">The cameras which should be shown as selected in the dialog. Leave empty to select all the cameras</param>
		/// <returns>The selected cameras when the user has accepted the dialog, otherwise null</returns>
		public IEnumerable<Shared.ServerAPI.Camera> ShowEvidenceLockCameraSelector(IEnumerable<Shared.ServerAPI.Camera> searchCameras)
		{
			// The dialog controller comes from the container at call time instead of being
			// injected.
			var dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
			// The dialog is owned by the currently active window.
			Window window = dialogController.GetWindowFromWindowContext(dialogController.GetWindowContextFromActiveWindow());
			// Returns null when the user cancels, so callers must check for it before using the
			// cameras.
			return SelectCamerasDialog.DoShowDialog(searchCameras, window);
		}

		/// <inheritdoc />
		public bool IncludeInExport => true;
	}
}
