/*
 * Carries the relative move direction for a digital-zoom PTZ step, raised by
 * DigitalZoomController.DigitalZoomPtz before the application-wide PTZ notification.
 */
using System;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.RemoteClient.Application.Controllers.DigitalZoomController
{
    public class DigitalZoomPtzEventArgs : EventArgs
    {
        public DigitalZoomPtzEventArgs(PtzMoveRelativeTypes ptzMoveRelativeType)
        {
            PtzMoveRelativeType = ptzMoveRelativeType;
        }

        public PtzMoveRelativeTypes PtzMoveRelativeType { get; }
    }
}
