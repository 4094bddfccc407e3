/*
 * Turns a continuous up-left PTZ move into a start method and a stop method built on
 * PtzMoveContinuousActionBase. MethodInfo returns the start method and MethodInfo2 the stop
 * method, both resolved by name through reflection. Each method sends its move type to
 * ExecutePtzMoveContinuousAction and chooses the overload by whether a camera id was passed.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveContinuousUpLeftAction : PtzMoveContinuousActionBase, IPluginExporter
    {
        public PtzMoveContinuousUpLeftAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("9A1EEFCC-A117-4d06-A267-0812E7497BD1");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // This literal must track the method name; a mismatch makes GetMethod return null.
            get { return GetType().GetMethod("PtzMoveContinuousUpLeftStart"); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousUpLeftStop"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveContinuousUpLeftStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // An empty id, which is also the default, takes the one-argument overload and drops
            // the rest: Start(Guid.Empty, true, 4) passes on neither true nor 4.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.UpLeft);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.UpLeft, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public void PtzMoveContinuousUpLeftStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Stop replaces UpLeft here, so ending the move names no direction.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public bool IncludeInExport => true;
    }
}
