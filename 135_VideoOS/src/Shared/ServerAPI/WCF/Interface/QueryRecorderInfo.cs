namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void QueryRecorderInfoCompletedEventHandler(object sender, IQueryRecorderInfoCompletedEventArgs e);
}
