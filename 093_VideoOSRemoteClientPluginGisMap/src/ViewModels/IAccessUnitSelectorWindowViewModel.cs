namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    /// <summary>
    /// The access unit selector window's view model (AccessUnitSelectorWindowViewModel).
    /// </summary>
    public interface IAccessUnitSelectorWindowViewModel
    {
    }
}
