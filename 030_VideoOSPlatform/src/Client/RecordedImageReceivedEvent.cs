using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Delegate for event handling triggered when an RecordedImageReceived event appear.
    /// </summary>
    /// <param name="sender">Sender of this event,</param>
    /// <param name="e">Event argument.</param>
    public delegate void RecordedImageReceivedHandler(object sender, RecordedImageReceivedEventArgs e);
}
