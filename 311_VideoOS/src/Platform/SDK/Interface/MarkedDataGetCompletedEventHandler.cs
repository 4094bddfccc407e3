namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// The <see cref="VideoOS.Platform.SDK.Export.MarkedDataForUser.MarkedDataGetCompleted" /> event handler.
    /// </summary>
    public delegate void MarkedDataGetCompletedEventHandler(object sender, IMarkedDataGetCompletedEventArgs e);
}
