namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// SetViewGroupDataCompleted event handler type definition.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event args.</param>
    public delegate void SetViewGroupDataCompletedEventHandler(object sender, ISetViewGroupDataCompletedEventArgs e);
}
