namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    /// <summary>
    /// The Smart Map setup window's view model (GisMapConfigureWindowViewModel).
    /// </summary>
    public interface IViewModel
    {
    }
}
