using System;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Handler for sources list
    /// </summary>
    public delegate void SourcesListUpdatedEventHandler(object sender, EventArgs e);
}
