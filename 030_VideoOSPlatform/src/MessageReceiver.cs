namespace VideoOS.Platform
{
    /// <summary>
    /// Delegate for receiving messages.
    /// </summary>
    /// <param name="message">The message received.</param>
    /// <param name="destination">Destination of the message.</param>
    /// <param name="sender">Sender of the message.</param>
    /// <returns>Result of handling the message.</returns>
    public delegate object MessageReceiver(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender);
}
