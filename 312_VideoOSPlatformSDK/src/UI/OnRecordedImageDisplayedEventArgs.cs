/*
 * Event data with the previous, current and next image times for a displayed recorded image.
 */
using System;

namespace VideoOS.Platform.SDK.UI
{
    internal class OnRecordedImageDisplayedEventArgs : EventArgs
    {
        public DateTime PreviousImageTime { get; set; }
        public DateTime CurrentImageTime { get; set; }
        public DateTime NextImageTime { get; set; }
    }
}
