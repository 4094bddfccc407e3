namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// The <see cref="VideoOS.Platform.SDK.Export.MarkedDataForUser.MarkedDataSearchCompleted" /> event handler.
    /// </summary>
    public delegate void MarkedDataSearchCompletedEventHandler(object sender, IMarkedDataSearchCompletedEventArgs e);
}
