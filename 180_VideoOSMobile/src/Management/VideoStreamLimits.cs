using System.Drawing;

namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// Security frame is a special DRARIVEL object that resides on both the management as well as the
    /// recording server.
    /// The security frame restricts limits for fps and/or image size so that mobile server can also apply
    /// these limits when streaming on limited bandwidth networks.
    /// </summary>
    public class VideoStreamLimits
    {
        /// <summary>
        /// Limit the frames per second
        /// </summary>
        public int FPS { get; set; }
        /// <summary>
        /// Limit the size of the returned images
        /// </summary>
        public Size ImageSize { get; set; }
    }
}
