namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Handler for GotoLineRelative
    /// </summary>
    public delegate void GotoLineRelativeHandler(object sender, GotoLineRelativeEventArgs e);

}
