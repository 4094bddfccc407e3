/*
 * Carries the camera clicked in a preview to event handlers; the constructor rejects null, so
 * ClickedCamera is always set once an instance exists.
 */
using VideoOS.UI.Common.WPF.Annotations;
using System;
using VideoOS.RemoteClient.Application.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Previews
{
    public class CameraClickedEventArgs : EventArgs
    {
        public CameraClickedEventArgs([NotNull] Camera camera)
        {
            // The NotNull attribute does not itself block a null argument, so this runtime check
            // enforces it.
            if (camera != null)
            {
                ClickedCamera = camera;
            }
            else
            {
                throw new ArgumentNullException();
            }
        }

        [NotNull]
        public Camera ClickedCamera { get; }
    }
}
