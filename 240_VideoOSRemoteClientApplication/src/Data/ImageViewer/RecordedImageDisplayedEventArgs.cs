/*
 * Immutable event data carrying three image times, previous, current and next, each passed and
 * kept as a string and not parsed; only the constructor sets them.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    public class RecordedImageDisplayedEventArgs : EventArgs
    {
        public RecordedImageDisplayedEventArgs(string previousImageMilliseconds, string currentImageMilliseconds, string nextImageMilliseconds)
        {
            this.PreviousImageMilliseconds = previousImageMilliseconds;
            this.CurrentImageMilliseconds = currentImageMilliseconds;
            this.NextImageMilliseconds = nextImageMilliseconds;
        }

        public string PreviousImageMilliseconds { get; }
        public string CurrentImageMilliseconds { get; }
        public string NextImageMilliseconds { get; }
    }
}
