/*
 * Event data carrying the timestamp of a received image.
 */
using System;

namespace VideoOS.Platform.SDK.UI
{
    internal class OnImageReceivedEventArgs : EventArgs
    {
        public DateTime ImageTime { get; set; }
    }
}
