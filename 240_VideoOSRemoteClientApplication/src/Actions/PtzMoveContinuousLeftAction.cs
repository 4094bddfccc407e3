/*
 * Turns a continuous left PTZ move into a start method and a stop method built on
 * PtzMoveContinuousActionBase. MethodInfo hands out the start method and MethodInfo2 the stop
 * method, both looked up by name through reflection. Each method passes its move type to
 * ExecutePtzMoveContinuousAction and chooses the overload by whether a camera id was given.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveContinuousLeftAction : PtzMoveContinuousActionBase, IPluginExporter
    {
        public PtzMoveContinuousLeftAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("49202CB2-2DB7-46be-8F8E-3506076DD006");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // The string must match the method name exactly, or GetMethod returns null.
            get { return GetType().GetMethod("PtzMoveContinuousLeftStart"); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousLeftStop"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveContinuousLeftStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Guid.Empty, which is also the default, selects the short overload and discards
            // forceHardwareMove and ptzMoveSpeed: Start(Guid.Empty, true, 3) acts like Start().
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Left);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Left, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public void PtzMoveContinuousLeftStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Stop is sent in place of Left, so the stop call needs no direction.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public bool IncludeInExport => true;
    }
}
