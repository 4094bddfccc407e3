/*
 * Typed RecordingServer collection that hands its load delegate's Invoke, parent object and
 * initialized flag straight to the base class.
 */
namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of RecordingServer objects.
    /// </summary>
    public class RecordingServerCollection : VmoObjectGuidBasedCollection<RecordingServer>
    {
        internal RecordingServerCollection(LoadMethod loadRecorders, VmoObject parent, bool isInitialized)
            :base(loadRecorders.Invoke, parent, isInitialized)
        {
        }
    }
}
