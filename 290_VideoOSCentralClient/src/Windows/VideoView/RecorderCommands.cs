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
    /// Defines the commands used when jumping from one spot to another in the video.
    /// </summary>
    enum RecorderCommands
    {
        /// <summary>
        /// Go to the start of the video.
        /// </summary>
        GoToStart = 0,

        /// <summary>
        /// Go to the end of the video.
        /// </summary>
        GoToEnd = 1,

        /// <summary>
        /// Go to the next image for all ImageViewerContainers, Only one image for each container.
        /// </summary>
        GoToNext = 2,

        /// <summary>
        /// Go to the previous image for all ImageViewerContainers, Only one image for each container.
        /// </summary>
        GoToPrevious = 3,

        /// <summary>
        /// Go to the next image.根据Group顺序显示
        /// </summary>
        GoToNextSquence = 4,

        /// <summary>
        /// Go to the privious image.
        /// </summary>
        GotoPreviousSquence = 5,
    }
}
