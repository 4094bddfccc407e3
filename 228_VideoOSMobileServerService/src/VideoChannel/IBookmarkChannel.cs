/*
 * Exposes the Guid of the camera that a bookmark channel belongs to.
 */
using System;

namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    public interface IBookmarkChannel
    {
        Guid CameraId { get; }
    }
}
