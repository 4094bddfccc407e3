/*
 * Turns a continuous zoom-out into a start method and a stop method built on
 * PtzMoveContinuousActionBase. MethodInfo returns the start method and MethodInfo2 the stop
 * method, both resolved by name through reflection. Each method hands its move type to
 * ExecutePtzMoveContinuousAction and chooses the overload by whether a camera id was passed.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveContinuousZoomOutAction : PtzMoveContinuousActionBase, IPluginExporter
    {
        public PtzMoveContinuousZoomOutAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("A849B353-821A-4fc5-8825-D320D0F77C14");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // Reflection needs this exact name; if the method is renamed and this is not, the
            // property returns null.
            get { return GetType().GetMethod("PtzMoveContinuousZoomOutStart"); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousZoomOutStop"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveContinuousZoomOutStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // With the default Guid.Empty id, the short overload runs and the last two arguments
            // are dropped: Start(Guid.Empty, true, 8) passes on neither value.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.ZoomOut);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.ZoomOut, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public void PtzMoveContinuousZoomOutStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Passes Stop rather than ZoomOut.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public bool IncludeInExport => true;
    }
}
