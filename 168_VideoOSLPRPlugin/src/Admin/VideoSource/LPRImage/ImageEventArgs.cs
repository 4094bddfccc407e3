/*
 * Event arguments that carry one ImageModel to handlers, fixed at construction.
 */
using System;

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage
{
    public class ImageEventArgs : EventArgs
    {
        public ImageEventArgs(ImageModel image)
        {
            Image = image;
        }

        public ImageModel Image { get; private set; }
    }
}
