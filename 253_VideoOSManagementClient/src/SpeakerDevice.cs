using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Speaker device attached to a hardware unit
    /// </summary>
    public sealed class SpeakerDevice : RecordingDeviceBase, IUpdatable
    {
        internal SpeakerDevice(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state) : base(parentCollection, key, state)
        {
        }

        #region IUpdatable Members

        /// <summary>
        /// Updates a existing object
        /// 
        /// The object must be either locked explicitly or the VMS client only connection must be based
        /// on the standard login authorization
        /// </summary>
        public void Update()
        {
            // Per the summary, the object must be locked or the connection must use standard
            // login.
            UpdateInternal();
        }

        #endregion
    }
}
