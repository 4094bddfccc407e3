using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A map object that is loaded from, and saved to, its datagram (the data contract that the GIS service stores).
    /// </summary>
    public interface IPersistable
    {
        /// <summary>
        /// True when the object changed since it was loaded or saved.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Loads the object's data from its datagram; true if the data mappings were successful.
        /// </summary>
        bool Load(object datagram, UIContext context);

        /// <summary>
        /// Returns the object's datagram.
        /// </summary>
        object Save(UIContext context);
    }
}
