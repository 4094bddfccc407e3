namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void QueryChangesCompletedEventHandler(object sender, IQueryChangesCompletedEventArgs e);
}
