using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Delegate for event handling triggered when a connection request is made.
    /// </summary>
    /// <param name="sender">Sender of this event,</param>
    /// <param name="e">Event argument.</param>
    public delegate void ConnectResponseEventHandler(object sender, ConnectResponseEventEventArgs e);
}
