/*
 * Turns a continuous zoom-in into a start method and a stop method built on
 * PtzMoveContinuousActionBase. MethodInfo gives the start method and MethodInfo2 the stop method,
 * both fetched by name through reflection. Each method sends its move type to
 * ExecutePtzMoveContinuousAction and picks the overload by whether a camera id was given.
 */
using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class PtzMoveContinuousZoomInAction : PtzMoveContinuousActionBase, IPluginExporter
    {
        public PtzMoveContinuousZoomInAction()
        {
        }

        public override Guid Id
        {
            get
            {
                return new Guid("21FB856B-876F-4c21-A465-320470995736");
            }
        }

        public override bool PluginLicenseOk => true;

        public override MethodInfo MethodInfo
        {
            // The name string must equal the method name exactly, or GetMethod yields null.
            get { return GetType().GetMethod("PtzMoveContinuousZoomInStart"); }
        }

        public override MethodInfo MethodInfo2
        {
            get { return GetType().GetMethod("PtzMoveContinuousZoomInStop"); }
        }

		public override bool ApiVisible
        {
            get { return true; }
        }

        public void PtzMoveContinuousZoomInStart(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Guid.Empty, which is also the default, picks the one-argument overload, so
            // forceHardwareMove and ptzMoveSpeed take effect only when a camera id is set:
            // Start(Guid.Empty, true, 6) behaves like Start().
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.ZoomIn);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.ZoomIn, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public void PtzMoveContinuousZoomInStop(Guid optionalCameraId = default, bool forceHardwareMove = false, int ptzMoveSpeed = 0)
        {
            // Stop is sent instead of ZoomIn, so the stop call names no move.
            if (optionalCameraId.Equals(Guid.Empty))
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop);
            else
                ExecutePtzMoveContinuousAction(PtzMoveContinuousTypes.Stop, optionalCameraId, forceHardwareMove, ptzMoveSpeed);
        }

        public bool IncludeInExport => true;
    }
}
