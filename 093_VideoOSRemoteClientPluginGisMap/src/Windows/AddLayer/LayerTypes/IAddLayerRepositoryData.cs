namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    /// <summary>
    /// A layer type of the add-layer window whose files go to the map repository (CAD, shape file).
    /// </summary>
    public interface IAddLayerRepositoryData
    {
    }
}
