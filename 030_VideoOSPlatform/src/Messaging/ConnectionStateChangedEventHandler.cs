namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Delegate for event handling triggered when a connection state changes.
    /// </summary>
    /// <param name="sender">Sender of this event,</param>
    /// <param name="connectionStateChangedEventArgs">Event argument.</param>
    public delegate void ConnectionStateChangedEventHandler(object sender, ConnectionStateChangedEventArgs connectionStateChangedEventArgs);
}
