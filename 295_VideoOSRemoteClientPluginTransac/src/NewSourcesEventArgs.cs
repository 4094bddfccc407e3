namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Handler for NewSources
    /// </summary>
    public delegate void NewSourcesEventHandler(object sender, NewSourcesEventArgs e);
}
