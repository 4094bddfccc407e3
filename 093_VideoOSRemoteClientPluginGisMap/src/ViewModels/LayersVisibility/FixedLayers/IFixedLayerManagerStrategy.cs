namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels.LayersVisibility.FixedLayers
{
    /// <summary>
    /// Decides which layers are fixed (always shown) in the layer visibility list.
    /// </summary>
    public interface IFixedLayerManagerStrategy
    {
    }
}
