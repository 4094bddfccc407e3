/*
 * Broadcasts the start-up of each image viewer to any listener through one static event that holds
 * no other state.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    public static class ImageViewerFactory
    {
        /// <summary>
        /// Gets its called when a new ImageViewer is initialized.
        /// </summary>
        public static event EventHandler InitializationEvent;

        static ImageViewerFactory()
        {
            // Seeds the event with an empty handler, so the direct invocation in
            // ImageViewerInitialized always has a non-null delegate, even with no subscribers.
            ImageViewerFactory.InitializationEvent = new EventHandler((a, b) => { });
        }

        public static void ImageViewerInitialized(IImageViewer imageViewer)
        {
            ImageViewerFactory.InitializationEvent(imageViewer, EventArgs.Empty);
        }
    }
}
