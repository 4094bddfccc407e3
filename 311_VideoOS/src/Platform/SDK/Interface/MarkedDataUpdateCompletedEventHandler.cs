namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// The <see cref="VideoOS.Platform.SDK.Export.MarkedDataForUser.MarkedDataUpdateCompleted" /> event handler.
    /// </summary>
    public delegate void MarkedDataUpdateCompletedEventHandler(object sender, IMarkedDataUpdateCompletedEventArgs e);
}
