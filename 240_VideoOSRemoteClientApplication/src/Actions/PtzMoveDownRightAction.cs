/*
 * Turns one relative down-right step of a PTZ camera into a single method built on
 * PtzMoveActionBase, and MethodInfo exposes that method by reflection. The method sends
 * PtzMoveRelativeTypes.DownRight, aliased from the platform SDK config namespace, to
 * ExecutePtzMoveAction.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveDownRightAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveDownRightAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("F68E2ED7-FEE9-4056-8740-DAA8FA4DB31C");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // The string must equal the method name exactly, or GetMethod returns null.
            get { return GetType().GetMethod("PtzMoveDownRight"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveDownRight(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // Guid.Empty, which is also the default, selects the short overload and ignores
            // forceHardwareMove, so PtzMoveDownRight(Guid.Empty, true) acts like
            // PtzMoveDownRight().
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.DownRight);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.DownRight, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
