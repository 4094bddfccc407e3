/*
 * Exposes zoom-out as a reflectively invoked action for the PTZ group, usable as an overlay or
 * camera button and included in export. The public method only chooses a PtzMoveActionBase
 * overload by whether a camera Guid was supplied, and the base class builds and sends the zoom
 * request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveZoomOutAction : PtzMoveActionBase, IOverlayButtonCapability, ICameraButtonAction
    {
        public PtzMoveZoomOutAction()
        {
           
        }
        public override Guid Id => new Guid("6A7F1F06-71DD-42b2-B39A-F41DBC0E69BC");
        public override bool PluginLicenseOk => true;
        public override IActionGroup Group => ActionGroupManager.PtzGroup;

		/// <summary>
		/// GetMethod resolves this action's entry point by name, so renaming PtzMoveZoomOut without
		/// changing this string breaks the action.
		/// </summary>
		public override MethodInfo MethodInfo { get { return GetType().GetMethod("PtzMoveZoomOut"); } }
		public override bool ApiVisible => true;

        [ExcludeFromCodeCoverage]
        public void PtzMoveZoomOut(Guid optionalCameraId = default(Guid), bool forceHardwareMove = false)
        {
            // With the default empty Guid the camera comes from the base overload's own choice,
            // and forceHardwareMove is dropped.
            if (optionalCameraId.Equals(Guid.Empty))
            {
                ExecutePtzMoveAction(PtzMoveRelativeTypes.ZoomOut);
                return;
            }
            ExecutePtzMoveAction(PtzMoveRelativeTypes.ZoomOut, optionalCameraId, forceHardwareMove);
        }
		
		[ExcludeFromCodeCoverage]
		public bool IncludeInExport { get { return true; } }
	}
}
