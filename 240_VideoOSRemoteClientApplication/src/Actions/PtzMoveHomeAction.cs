/*
 * Turns a relative home move of a PTZ camera into a single method built on PtzMoveActionBase, and
 * MethodInfo returns that method by reflection. The method passes PtzMoveRelativeTypes.Home,
 * aliased from the platform SDK config namespace, to ExecutePtzMoveAction.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveHomeAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveHomeAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("0A4AC095-A23B-4b9e-9749-048916D3A38D");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // Reflection finds the method by this exact name; a mismatch leaves the property null.
            get { return GetType().GetMethod("PtzMoveHome"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveHome(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // A missing id is Guid.Empty and takes the one-argument overload, so forceHardwareMove
            // applies only with a real camera id: PtzMoveHome(Guid.Empty, true) drops the true.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Home);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Home, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
