/*
 * Kinds of change to refresh: add, update or delete.
 */
namespace VideoOS.RemoteClient.GisMapData
{
    public enum RefreshEnum
    {
        Add,
        Update,
        Delete
    }
}
