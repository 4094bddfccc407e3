namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Marks a layer of map items, which stands above the background layers in a fixed z-order.
    /// </summary>
    public interface IFixedZOrderMapItemLayer
    {
    }
}
