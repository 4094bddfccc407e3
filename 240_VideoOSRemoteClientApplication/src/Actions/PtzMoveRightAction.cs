/*
 * Turns one relative right step of a PTZ camera into a single method built on PtzMoveActionBase,
 * and MethodInfo yields that method by reflection. The method passes PtzMoveRelativeTypes.Right,
 * aliased from the platform SDK config namespace, to ExecutePtzMoveAction.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveRightAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveRightAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("DE9EB885-DAD3-4d19-A9D4-51AE41B906AF");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // This literal must track the method name, or GetMethod returns null.
            get { return GetType().GetMethod("PtzMoveRight"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveRight(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // An empty id, which is also the default, calls the one-argument overload and discards
            // the hardware flag, so PtzMoveRight(Guid.Empty, true) acts like PtzMoveRight().
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Right);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Right, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
