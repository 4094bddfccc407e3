namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A layer that the user places on the map by moving, scaling and rotating it.
    /// </summary>
    public interface IRepositionableMapLayer : IMapLayer
    {
        bool IsRepositionMode { get; set; }
    }
}
