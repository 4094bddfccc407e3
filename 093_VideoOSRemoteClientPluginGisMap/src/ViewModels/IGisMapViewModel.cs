namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    /// <summary>
    /// The Smart Map view model as the map control, markers, overlays, windows and the content holder use it
    /// (GisMapViewModel).
    /// </summary>
    public interface IGisMapViewModel
    {
    }
}
