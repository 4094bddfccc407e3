/*
 * Event data carrying a single camera, fixed at construction and exposed read-only.
 */
using System;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    public class CameraEventArgs : EventArgs
    {
        public CameraEventArgs(Camera camera)
        {
            Camera = camera;
        }

        public Camera Camera { get; }
    }
}
