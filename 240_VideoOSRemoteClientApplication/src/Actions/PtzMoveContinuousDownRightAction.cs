/*
 * Turns a continuous down-right PTZ move into a start method and a stop method built on
 * PtzMoveContinuousActionBase. MethodInfo points at the start method and MethodInfo2 at the stop
 * method, and both are found by name through reflection. Each method sends its move type to
 * ExecutePtzMoveContinuousAction and picks the overload by whether a camera id was passed.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveContinuousDownRightAction : PtzMoveContinuousActionBase, IPluginExporter
    {
        public PtzMoveContinuousDownRightAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("1FE09341-4583-46dc-8729-E441C02F2BBD");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // GetMethod matches this string exactly, so renaming the method without changing the
            // string makes the property return null.
            get { return GetType().GetMethod("PtzMoveContinuousDownRightStart"); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousDownRightStop"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveContinuousDownRightStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // An omitted id defaults to Guid.Empty and takes the one-argument overload, which
            // drops the other two values: Start(Guid.Empty, true, 5) passes on neither true nor 5.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.DownRight);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.DownRight, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public void PtzMoveContinuousDownRightStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Sends Stop rather than DownRight, so ending the move carries no direction.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public bool IncludeInExport => true;
    }
}
