namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// GetViewGroupDataCompleted event handler type definition.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event args.</param>
    public delegate void GetViewGroupDataCompletedEventHandler(object sender, IGetViewGroupDataCompletedEventArgs e);
}
