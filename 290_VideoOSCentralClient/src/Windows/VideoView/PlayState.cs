using AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet;
using AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet;
using VideoOS.Central.Shared.Config;
using VideoOS.Central.Util;
using VideoOS.Central.ClientControl.Connection;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Shared;
using System.Drawing.Imaging;

namespace VideoOS.Central.Client.Windows.VideoView
{
    /// <summary>
    /// Defines the Forward and Reverse modes of playback.
    /// </summary>
    enum PlayState
    {
        /// <summary>
        /// Play the images in Reverse order.
        /// </summary>
        Reverse = -1,

        /// <summary>
        /// Don't play.
        /// </summary>
        Stop = 0,

        /// <summary>
        /// Play the images in Forward order.
        /// </summary>
        Forward = 1,

        /// <summary>
        /// Play the images in Forward order. (but display the next frame in sequence)
        /// </summary>
        ForwardOnNextFrame = 2,
    }
}
