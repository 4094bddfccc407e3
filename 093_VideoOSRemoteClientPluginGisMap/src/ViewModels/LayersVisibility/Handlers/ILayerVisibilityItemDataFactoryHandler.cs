namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.Handlers
{
    /// <summary>
    /// One link of the chain that creates the layer visibility item of a map layer.
    /// </summary>
    public interface ILayerVisibilityItemDataFactoryHandler
    {
    }
}
