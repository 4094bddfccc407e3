namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// GetViewGroupsCompleted event handler type definition.
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event args.</param>
    public delegate void GetViewGroupsCompletedEventHandler(object sender, IGetViewGroupsCompletedEventArgs e);
}
