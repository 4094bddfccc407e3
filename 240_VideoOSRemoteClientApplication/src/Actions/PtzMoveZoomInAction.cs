/*
 * Exposes zoom-in as a reflectively invoked action that can also serve as an overlay or camera
 * button and be included in export. The public method only picks one of two PtzMoveActionBase
 * overloads, and the base class builds and sends the actual zoom request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveZoomInAction : PtzMoveActionBase, IOverlayButtonCapability, ICameraButtonAction
    {
        public PtzMoveZoomInAction()
        {
           
        }
        public override Guid Id => new Guid("D06DDA54-09C8-4330-9EFB-32DBE7E17B24");
        public override bool PluginLicenseOk => true;

		/// <summary>
		/// The string must match the public method's name exactly, because GetMethod looks the
		/// method up by name and returns null when nothing matches.
		/// </summary>
		public override MethodInfo MethodInfo { get { return GetType().GetMethod("PtzMoveZoomIn"); } }
		public override bool ApiVisible => true;

        [ExcludeFromCodeCoverage]
        public void PtzMoveZoomIn(Guid optionalCameraId = default(Guid), bool forceHardwareMove = false)
        {
            // Guid.Empty is the parameter default and means no camera was given, so the overload
            // without a camera runs and forceHardwareMove is not passed on.
            if (optionalCameraId.Equals(Guid.Empty))
            {
                ExecutePtzMoveAction(PtzMoveRelativeTypes.ZoomIn);
                return;
            }
            ExecutePtzMoveAction(PtzMoveRelativeTypes.ZoomIn, optionalCameraId, forceHardwareMove);
        }
				
        [ExcludeFromCodeCoverage]
		public bool IncludeInExport { get { return true; } }
    }
}
