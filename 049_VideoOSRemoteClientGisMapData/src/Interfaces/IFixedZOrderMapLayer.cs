namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Marks a layer with a fixed place in the map's z-order (the background and built-in layers), which the user
    /// does not reorder.
    /// </summary>
    public interface IFixedZOrderMapLayer
    {
    }
}
