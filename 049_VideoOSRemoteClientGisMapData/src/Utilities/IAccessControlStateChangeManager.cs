namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public interface IAccessControlStateChangeManager
    {
    }
}
