/*
 * Turns a continuous up-right PTZ move into a start method and a stop method built on
 * PtzMoveContinuousActionBase. MethodInfo yields the start method and MethodInfo2 the stop method,
 * both found by name through reflection. Each method passes its move type to
 * ExecutePtzMoveContinuousAction and selects the overload by whether a camera id was supplied.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveContinuousUpRightAction : PtzMoveContinuousActionBase, IPluginExporter
    {
        public PtzMoveContinuousUpRightAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("520F4E0E-30E7-4201-B583-E4493EF9492E");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // GetMethod looks the method up by this exact string, so the two names must change
            // together or the result is null.
            get { return GetType().GetMethod("PtzMoveContinuousUpRightStart"); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousUpRightStop"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveContinuousUpRightStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // The default id equals Guid.Empty and calls the short overload, so the speed and
            // hardware flag go unused: Start(Guid.Empty, false, 2) ignores the 2.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.UpRight);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.UpRight, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public void PtzMoveContinuousUpRightStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Sends Stop rather than UpRight.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public bool IncludeInExport => true;
    }
}
