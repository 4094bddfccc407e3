/*
 * Turns one relative up-right step of a PTZ camera into a single method built on
 * PtzMoveActionBase, and MethodInfo hands it out by reflection. The method sends
 * PtzMoveRelativeTypes.UpRight, aliased from the platform SDK config namespace, to
 * ExecutePtzMoveAction.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveUpRightAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveUpRightAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("F328FA2D-982A-46d7-981D-21D483D5048D");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // Reflection resolves the method by this exact name; renaming only one side makes
            // GetMethod return null.
            get { return GetType().GetMethod("PtzMoveUpRight"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveUpRight(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // The default Guid.Empty runs the short overload and ignores the hardware flag, so
            // PtzMoveUpRight(Guid.Empty, true) acts like PtzMoveUpRight().
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.UpRight);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.UpRight, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
