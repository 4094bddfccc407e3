namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Marks a map item that the user may delete from the map (the model controller's DeleteMapItems).
    /// </summary>
    public interface IDeletableMapItem
    {
    }
}
