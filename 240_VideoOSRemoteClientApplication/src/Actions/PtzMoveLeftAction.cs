/*
 * Turns one relative left step of a PTZ camera into a single method built on PtzMoveActionBase,
 * and MethodInfo hands it out by reflection. The method sends PtzMoveRelativeTypes.Left, aliased
 * from the platform SDK config namespace, to ExecutePtzMoveAction.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveLeftAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveLeftAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("A2F2F206-F775-4f55-836F-64A1F1793B5D");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // GetMethod needs this exact string and returns null when the method name differs.
            get { return GetType().GetMethod("PtzMoveLeft"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }
        public void PtzMoveLeft(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // The default Guid.Empty routes to the short overload, dropping forceHardwareMove, so
            // PtzMoveLeft(Guid.Empty, true) behaves like PtzMoveLeft().
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Left);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Left, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
