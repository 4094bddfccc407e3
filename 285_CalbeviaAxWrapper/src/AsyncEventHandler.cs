namespace Calbevia.AxWrapper
{
    /// <summary>
    /// Calbevia Enterprise API Asynchronous Event Handler Delegate
    /// </summary>
    /// <param name="sender">Source of event</param>
    /// <param name="e">Event arguments</param>
    public delegate void AsyncEventHandler(object sender, IAsyncEventArgs e);
}
