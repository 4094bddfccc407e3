/*
 * Event data for a video double-click, carrying the element that contains the video so handlers
 * can act on that container.
 */
using System;
using System.Windows;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.PreviewPlayer
{
    public partial class VideoDoubleClickedEventArgs : EventArgs
    {

        public FrameworkElement VideoContainer { get; }

        public VideoDoubleClickedEventArgs(FrameworkElement videoContainer)
        {
            VideoContainer = videoContainer;
        }
    }
}
