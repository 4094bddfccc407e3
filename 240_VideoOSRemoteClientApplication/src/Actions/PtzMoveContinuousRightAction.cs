/*
 * Turns a continuous right PTZ move into a start method and a stop method built on
 * PtzMoveContinuousActionBase. MethodInfo returns the start method and MethodInfo2 the stop
 * method, both located by name through reflection. Each method hands its move type to
 * ExecutePtzMoveContinuousAction and picks the overload by whether a camera id was supplied.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveContinuousRightAction : PtzMoveContinuousActionBase, IPluginExporter
    {
        public PtzMoveContinuousRightAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("BFFD0061-1676-46df-BE17-E2F387CEBDFB");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // Reflection finds the method by this exact string; a rename that misses it leaves the
            // property null.
            get { return GetType().GetMethod("PtzMoveContinuousRightStart"); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousRightStop"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveContinuousRightStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // With no id, the value is Guid.Empty and the one-argument overload runs, so speed and
            // the hardware flag are lost: Start(Guid.Empty, false, 7) ignores the 7.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Right);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Right, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public void PtzMoveContinuousRightStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Passes Stop rather than Right, so stopping is the same for every direction.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public bool IncludeInExport => true;
    }
}
