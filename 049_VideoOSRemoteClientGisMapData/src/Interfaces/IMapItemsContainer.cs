namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IMapItemsContainer
    {
    }
}
