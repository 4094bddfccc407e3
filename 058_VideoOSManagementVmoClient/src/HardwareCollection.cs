namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The collection of <see cref="Hardware"/>
    /// </summary>
    /// <remarks>Cannot be created directly. Use during the configuration changes part of Plugin's lifetime.</remarks>
    public class HardwareCollection : VmoObjectGuidBasedCollection<Hardware>
    {
        /// <summary>
        /// Only the object model builds this collection; loadHardware supplies the items when they
        /// are first requested.
        /// </summary>
        internal HardwareCollection(LoadMethod loadHardware, VmoObject parent, bool isInitialized)
            : base(loadHardware.Invoke, parent, isInitialized)
        {}
    }
}
