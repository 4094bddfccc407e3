namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IPointMapItem : IMapItem, ISelectableMapItem
    {
    }
}
