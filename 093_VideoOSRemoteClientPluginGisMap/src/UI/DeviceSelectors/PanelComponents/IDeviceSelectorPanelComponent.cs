namespace VideoOS.RemoteClient.Plugin.GisMap.UI.DeviceSelectors.PanelComponents
{
    /// <summary>
    /// One panel of a device selector window (DeviceSelectorPanelComponent).
    /// </summary>
    public interface IDeviceSelectorPanelComponent
    {
    }
}
