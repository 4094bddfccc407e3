/*
 * Turns one relative up-left step of a PTZ camera into a single method built on PtzMoveActionBase,
 * and MethodInfo returns it by reflection. The method passes PtzMoveRelativeTypes.UpLeft, aliased
 * from the platform SDK config namespace, to ExecutePtzMoveAction.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveUpLeftAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveUpLeftAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("119F5BD3-D31C-4ede-B1D3-3A01070167DF");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // The string must match the method name exactly, or the lookup yields null.
            get { return GetType().GetMethod("PtzMoveUpLeft"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveUpLeft(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // A missing id equals Guid.Empty and selects the one-argument overload, so
            // forceHardwareMove counts only with a camera id: PtzMoveUpLeft(Guid.Empty, true)
            // drops the true.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.UpLeft);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.UpLeft, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
