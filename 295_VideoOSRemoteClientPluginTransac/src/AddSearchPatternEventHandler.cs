using VideoOS.RemoteClient.Plugin.Transact.Base;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Handler for Add SearchPattern
    /// </summary>
    public delegate void AddSearchPatternEventHandler(object sender, SearchPatternEventArgs e);
}
