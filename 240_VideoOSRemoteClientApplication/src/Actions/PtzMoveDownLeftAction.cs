using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using PtzMoveRelativeTypes = VideoOS.Platform.SDK.Config.PtzMoveRelativeTypes;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// One-step down-left move; there is no stop method and no speed.
    /// </summary>
    public class PtzMoveDownLeftAction : PtzMoveActionBase, IPluginExporter
    {
        public PtzMoveDownLeftAction()
        {
        }

        public override Guid Id
        {
            get
            {
                // this build's own: the action's id is not in the tree
                return new Guid("ACE5EF05-9AC4-45A9-B75B-32F2B14DB241");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // Found by name through reflection; renaming PtzMoveDownLeft makes this null.
            get { return GetType().GetMethod("PtzMoveDownLeft"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveDownLeft(Guid optionalCameraId = default, bool forceHardwareMove = false)
        {
            // An empty Guid targets the current camera and drops forceHardwareMove.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveAction(PtzMoveRelativeTypes.DownLeft);
            else
                ExecutePtzMoveAction(PtzMoveRelativeTypes.DownLeft, optionalCameraId, forceHardwareMove);
        }

        public bool IncludeInExport => true;
    }
}
