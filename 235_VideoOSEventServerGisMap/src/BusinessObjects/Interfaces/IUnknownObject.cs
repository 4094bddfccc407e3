namespace VideoOS.EventServer.GisMap.BusinessObjects.Interfaces
{
    /// <summary>
    /// Marks a map object of a type this server does not know (a map, layer, building, level, item
    /// or repository stored by a newer version): it is loaded and kept, but never sent to a client,
    /// audited or written back.
    /// </summary>
    public interface IUnknownObject
    {
    }
}
