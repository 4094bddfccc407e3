namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// The <see cref="VideoOS.Platform.SDK.Export.MarkedDataForUser.MarkedDataDeleteCompleted" /> event handler.
    /// </summary>
    public delegate void MarkedDataDeleteCompletedEventHandler(object sender, IMarkedDataDeleteCompletedEventArgs e);
}
