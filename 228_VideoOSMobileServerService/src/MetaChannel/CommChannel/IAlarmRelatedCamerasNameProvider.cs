/*
 * Resolves a camera's display name from its Guid.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal interface IAlarmRelatedCamerasNameProvider
    {
        string CameraName(Guid cameraId);
    }
}
