namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IFixedZOrderMapItemLayer
    {
    }
}
