using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{

    /// <summary>
    ///     Action that starts PTZ move down on selected camera
    /// </summary>
    public class PtzMoveContinuousDownAction : PtzMoveContinuousActionBase, IOverlayButtonCapability
    {
        /// <summary>
        ///     Constructor
        /// </summary>
        public PtzMoveContinuousDownAction()
        {
        }

        /// <summary>
        ///     Unique ID
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("C80E1920-EEB4-4c63-911B-8DCB784D7FE3"); }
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
            get { return GetType().GetMethod("PtzMoveContinuousDownStart"); }
        }

        /// <summary>
        ///     MethodInfo2 for plugin exporter
        /// </summary>
        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousDownStop"); }
        }

        public override bool ApiVisible => true;

        /// <summary>
        ///     Start Action - perform action
        /// </summary>
        public void PtzMoveContinuousDownStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            if (optionalCameraId.Equals(Guid.Empty))
            {
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Down);
                return;
            }

            ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Down, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        /// <summary>
        /// Stops any continuous move started through this instance, including its digital zoom
        /// timer. Without an id, the selected camera is used and the other arguments are ignored.
        /// </summary>
        public void PtzMoveContinuousDownStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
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
