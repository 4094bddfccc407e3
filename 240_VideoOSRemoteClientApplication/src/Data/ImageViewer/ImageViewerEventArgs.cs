using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// Base for viewer event arguments. PassToActiveX stays false unless the sender sets it.
    /// </summary>
    public class ImageViewerEventArgs : EventArgs
    {
        /// <summary>
        ///  Indicates if the event should be passeds to the parent (Activex) caller or eaten here.
        /// The idea is that if we start in WPF mode there is no active parent so the event might as well be eaten (PassToActiveX=false).
        /// If we start in Activex mode (old mode), the event is passed (PassToActiveX=true).
        /// </summary>
        public bool PassToActiveX { get; set; }
    }
}
