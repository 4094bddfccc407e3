using System;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// Connection state of an image viewer to its image provider.
    /// </summary>
    public enum AdminImageState
    {
        /// <summary>Connection to image provider in progress.</summary>
        Connecting,
        /// <summary>Connected to image provider.</summary>
        Connected,
        /// <summary>Not connected to image provider.</summary>
        Closed,
        /// <summary>Between two states, as the admin client's image viewer shows while it connects.</summary>
        Transition,
        /// <summary>Images are available from the image provider.</summary>
        Available,
    }

    /// <summary>
    /// Delegate to inform a newly received frames
    /// </summary>
    /// <param name="sender">Sender of this message.</param>
    /// <param name="e">Event args containing a <see cref="VideoInfoArgs"/> object</param>
    public delegate void FrameReceivedHandler(object sender, VideoInfoArgs e);
}
