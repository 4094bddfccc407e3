namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    /// <summary>
    /// The device selector window's view model (DeviceSelectorWindowViewModel).
    /// </summary>
    public interface IDeviceSelectorWindowViewModel
    {
    }
}
