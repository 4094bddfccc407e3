namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Marks a datagram that only the client keeps: it is left out of the keys sent to the GIS service.
    /// </summary>
    public interface ILocalDatagram
    {
    }
}
