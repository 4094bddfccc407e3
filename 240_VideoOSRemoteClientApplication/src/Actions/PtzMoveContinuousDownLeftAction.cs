using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{

    /// <summary>
    ///     Action that starts PTZ move down left on selected camera
    /// </summary>
    public class PtzMoveContinuousDownLeftAction : PtzMoveContinuousActionBase, IOverlayButtonCapability
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public PtzMoveContinuousDownLeftAction()
        {
        }

        /// <summary>
        ///     Unique ID
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("477D1BD3-D863-4b85-AE91-ABA97B1C01E8"); }
        }

        /// <summary>
        ///     Check license
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        ///     MethodInfo for plugin exporter
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // The exporter finds the start and stop methods by these strings, so renaming them
            // breaks the export.
            get { return GetType().GetMethod("PtzMoveContinuousDownLeftStart"); }
        }

        /// <summary>
        ///     MethodInfo2 for plugin exporter
        /// </summary>
        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousDownLeftStop"); }
        }

        public override bool ApiVisible => true;

        /// <summary>
        ///     Start Action - perform action
        /// </summary>
        public void PtzMoveContinuousDownLeftStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            if (optionalCameraId.Equals(Guid.Empty))
            {
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.DownLeft);
                return;
            }

            ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.DownLeft, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        /// <summary>
        /// Sends the shared Stop type, so a hardware camera is stopped on every axis. Without an
        /// id, the other arguments are ignored.
        /// </summary>
        public void PtzMoveContinuousDownLeftStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            if (optionalCameraId.Equals(Guid.Empty))
            {
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
                return;
            }

            ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        /// <summary>
        ///     Property that exports this action to DRARIVEL Macros if true.
        /// </summary>
        public bool IncludeInExport { get { return true; } }
    }
}
