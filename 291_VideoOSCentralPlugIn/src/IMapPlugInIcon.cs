using System;

namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// This interface defines the icon(s) that is associated with the PlugIns. A
    /// PlugIn can support many icon instances.
    /// </summary>
    public interface IMapPlugInIcon
    {
        /// <summary>
        /// Gets the GUID for the icon. Used to identify the icon.
        /// </summary>
        Guid IconID { get; }

        /// <summary>
        /// Gets the byte stream from the icon. Typically here the representation of a bitmap file
        /// should be found.
        /// </summary>
        byte[] Data { get; }
    }
}
