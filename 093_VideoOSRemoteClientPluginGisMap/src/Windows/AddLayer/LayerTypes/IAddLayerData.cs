namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes
{
    /// <summary>
    /// The data of one layer type in the add-layer window (AddLayerDataBase).
    /// </summary>
    public interface IAddLayerData
    {
    }
}
