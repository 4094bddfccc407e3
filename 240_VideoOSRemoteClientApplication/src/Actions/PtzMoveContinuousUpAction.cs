/*
 * Turns a continuous up PTZ move into a start method and a stop method built on
 * PtzMoveContinuousActionBase. MethodInfo exposes the start method and MethodInfo2 the stop
 * method, and both are fetched by name through reflection. Each method sends its move type to
 * ExecutePtzMoveContinuousAction and picks the overload by whether a camera id was given.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveContinuousUpAction : PtzMoveContinuousActionBase, IPluginExporter
    {
        public PtzMoveContinuousUpAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("0109DD80-139A-48b3-93D1-9DCB4F9EAA20");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // GetMethod needs the exact method name here and returns null when it does not match.
            get { return GetType().GetMethod("PtzMoveContinuousUpStart"); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousUpStop"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveContinuousUpStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Guid.Empty, which is also the default, routes to the short overload, so
            // forceHardwareMove and ptzMoveSpeed have effect only when a camera id is given.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Up);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Up, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public void PtzMoveContinuousUpStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Sends Stop, not Up, so the stop path carries no direction.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public bool IncludeInExport => true;
    }
}
