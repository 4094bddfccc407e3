using System;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// An open floating camera preview that the map can close, with its camera and its controller.
    /// </summary>
    internal interface IClosingCameraPreviewWindow
    {
        void CloseWindow();

        Guid CameraID();

        PreviewFloatingWindowController PreviewController();
    }
}
