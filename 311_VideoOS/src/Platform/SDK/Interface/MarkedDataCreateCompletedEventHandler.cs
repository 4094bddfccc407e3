namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// The <see cref="VideoOS.Platform.SDK.Export.MarkedDataForUser.MarkedDataCreateCompleted" /> event handler.
    /// </summary>
    public delegate void MarkedDataCreateCompletedEventHandler(object sender, IMarkedDataCreateCompletedEventArgs e);
}
