namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Delegate for event handling triggered when an image has been displayed.
    /// </summary>
    /// <param name="sender">Sender of this event,</param>
    /// <param name="e">Event argument.</param>
    public delegate void ImageDisplayedHandler(object sender, ImageDisplayedEventArgs e);
}
