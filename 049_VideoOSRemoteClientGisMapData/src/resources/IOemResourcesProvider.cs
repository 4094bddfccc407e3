namespace VideoOS.RemoteClient.GisMapData.resources
{
    public interface IOemResourcesProvider
    {
    }
}
