/*
 * Turns one relative up step of a PTZ camera into a single method built on PtzMoveActionBase, and
 * MethodInfo exposes it by reflection. The method sends PtzMoveRelativeTypes.Up, aliased from the
 * platform SDK config namespace, to ExecutePtzMoveAction.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveUpAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveUpAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("54324578-E13A-4d07-8517-25B3AB4DB9E6");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // GetMethod looks the method up by this exact string and gives null on a mismatch.
            get { return GetType().GetMethod("PtzMoveUp"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveUp(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // Guid.Empty, which is also the default, takes the short overload, so
            // PtzMoveUp(Guid.Empty, true) ignores the true and acts like PtzMoveUp().
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Up);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.Up, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
