namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// The <see cref="VideoOS.Platform.SDK.Export.MarkedDataForUser.MarkedDataGetNewReferenceCompleted" /> event handler.
    /// </summary>
    public delegate void MarkedDataGetNewReferenceCompletedEventHandler(object sender, IMarkedDataGetNewReferenceCompletedEventArgs e);
}
