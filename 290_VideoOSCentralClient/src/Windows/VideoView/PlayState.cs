using AudioPlayerDotNet_V1._1._2._1_axinterop;
using ImageViewerDotNet_V3._6._2._1_axinterop;
using VideoOS.Central.Client.Windows.Util;
using VideoOS.Central.Shared.Config;
using VideoOS.Central.Util;
using VideoOS.Central.EnvironmentManager.Common;
using VideoOS.Central.ClientControl.Connection;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Shared;
using System.Drawing.Imaging;
using VideoOS.VideoClient.Windows.Matrix;
using VideoOS.Central.Client.Windows.Matrix;
using VideoOS.Central.Client.Windows.Surveillance;
using VideoOS.Central.Shared.API;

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
