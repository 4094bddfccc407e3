namespace VideoOS.Management.Client
{
    /// <summary>
    /// The RecordingDevice provides recording capabilities for a devices.
    /// </summary>
    public abstract class RecordingDeviceBase : DeviceBase
    {
        #region Object model properties and methods

        /// <summary>
        /// A value indicating if recording enabled for this device.
        /// </summary>
        public bool IsRecordingEnabled => DeviceInfoContract.DeviceOptions.RecordingEnabled;

        /// <summary>
        /// A value indicating if Prebuffer Recording enabled for this device
        /// </summary>
        public bool IsPrebufferEnabled => DeviceInfoContract.DeviceOptions.PrebufferEnabled;

        /// <summary>
        /// A value indicating if Edge Storage Recording enabled for this device
        /// </summary>
        public bool IsEdgeStorageEnabled => DeviceInfoContract.DeviceOptions.EdgeStorageEnabled;

        /// <summary>
        /// A value indicating if Edge Storage Playback enabled for this device
        /// </summary>
        public bool IsEdgeStoragePlaybackEnabled => DeviceInfoContract.DeviceOptions.EdgeStoragePlayback;

        /// <summary>
        /// Storage ID of current storage
        /// </summary>
        public System.Guid RecordingStorage => new System.Guid(DeviceInfoContract.DeviceOptions.RecordingStorage);

        /// <summary>
        /// The target framerate of recording (default 5 fps). 0 denotes maximum framerate.
        /// </summary>
        public double RecordingFramerate
        {
            get { return DeviceInfoContract.DeviceOptions.RecordingFramerate; }
            // This only changes the local contract. UpdateVmoObject sends it to the server.
            set { DeviceInfoContract.DeviceOptions.RecordingFramerate = value; }
        }

        /// <summary>
        /// Prebuffer recording at start of device: Disabled (0 secs), 1 sec, 2 sec, 3 sec, 5 sec, or 15 sec.
        /// </summary>
        public int PrebufferSeconds
        {
            get { return DeviceInfoContract.DeviceOptions.PrebufferSeconds; }
            set { DeviceInfoContract.DeviceOptions.PrebufferSeconds = value; }
        }
        #endregion

        #region Construction

        internal RecordingDeviceBase(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        #endregion

        #region Device specific APIs

        /// <summary>
        /// Enable recording for enabled video channels howing on devices.
        /// </summary>
        public void EnableRecording()
        {
            EnableRecording(true);
        }

        /// <summary>
        /// Disable recording for enabled video channels howing on devices.
        /// </summary>
        public void DisableRecording()
        {
            EnableRecording(false);
        }

        /// <summary>
        /// The server call comes first. The local flag only changes if that call returns without
        /// throwing, so a failure leaves local state as it was.
        /// </summary>
        private void EnableRecording(bool enable)
        {
            var proxy = this.GetProxy<VideoOS.Management.Client.Proxy.DeviceClient>();
            proxy.EnableRecording(GetObjectId(), enable);
            DeviceInfoContract.DeviceOptions.RecordingEnabled = enable;
        }

        /// <summary>
        /// Enable Prebuffer recording for enabled video channels howing on devices.
        /// </summary>
        public void EnablePrebuffer()
        {
            EnablePrebuffer(true);
        }

        /// <summary>
        /// Disable Prebuffer recording for enabled video channels howing on devices.
        /// </summary>
        public void DisablePrebuffer()
        {
            EnablePrebuffer(false);
        }

        private void EnablePrebuffer(bool enable)
        {
            var proxy = this.GetProxy<VideoOS.Management.Client.Proxy.DeviceClient>();
            proxy.EnablePrebuffer(GetObjectId(), enable);
            DeviceInfoContract.DeviceOptions.PrebufferEnabled = enable;
        }

        /// <summary>
        /// Enable Edge Storage recording for enabled video channels howing on devices.
        /// </summary>
        public void EnableEdgeStorage()
        {
            EnableEdgeStorage(true);
        }

        /// <summary>
        /// Disable Edge Storage recording for enabled video channels howing on devices.
        /// </summary>
        public void DisableEdgeStorage()
        {
            EnableEdgeStorage(false);
        }

        private void EnableEdgeStorage(bool enable)
        {
            var proxy = this.GetProxy<VideoOS.Management.Client.Proxy.DeviceClient>();
            proxy.EnableEdgeStorage(GetObjectId(), enable);
            DeviceInfoContract.DeviceOptions.EdgeStorageEnabled = enable;
        }

        /// <summary>
        /// Enable Edge Storage Playback for enabled video channels howing on devices.
        /// </summary>
        public void EnableEdgeStoragePlayback()
        {
            EdgeStoragePlayback(true);
        }

        /// <summary>
        /// Disable Edge Storage Playback for enabled video channels howing on devices.
        /// </summary>
        public void DisableEdgeStoragePlayback()
        {
            EdgeStoragePlayback(false);
        }

        private void EdgeStoragePlayback(bool playback)
        {
            var proxy = this.GetProxy<VideoOS.Management.Client.Proxy.DeviceClient>();
            proxy.EdgeStoragePlayback(GetObjectId(), playback);
            DeviceInfoContract.DeviceOptions.EdgeStoragePlayback = playback;
        }

        /// <summary>
        /// Delete all data on the device storage (Normally only able in AT2.2b and forward).
        /// </summary>
        /// <returns>A task object to monitor progress</returns>
        public TruncateDeviceStorageTask TruncateData()
        {
            TruncateDeviceStorageTask task;
            var mgmtServer = GetManagementServerObject();
            // Servers whose major version is below 6 run the task through the management server.
            // Version 6 and later run it through Parent.Parent, the hardware's parent.
            if (mgmtServer.ConnectionContext.ServerVersion.Major < 6)
            {
                //earlier than ATS 6
                task = TruncateDeviceStorageTask.StartNew(mgmtServer, Id);
            }
            else
            {
                //ES and later
                task = TruncateDeviceStorageTask.StartNew(Parent.Parent, Id);
            }
            return task;
        }

        /// <summary>
        /// Move this device from its current storage to a new storage (Normally only able in AT2.2b and forward).
        /// </summary>
        /// <param name="targetStorageId">The storage ID of the target storage</param>
        /// <param name="moveData">Move existing data to the target storage or not</param>
        /// <returns>A task object to monitor progress</returns>
        public MoveDeviceTask ChangeRecordingStorage(System.Guid targetStorageId, bool moveData)
        {
            MoveDeviceTask task;
            var mgmtServer = GetManagementServerObject();
            if (mgmtServer.ConnectionContext.ServerVersion.Major < 6)
            {
                //earlier than ATS 6
                task = MoveDeviceTask.StartNew(mgmtServer, Id, targetStorageId, moveData);
            }
            else
            {
                //ES and later
                task = MoveDeviceTask.StartNew(Parent.Parent, Id, targetStorageId, moveData);
            }
            // The local storage id is set as soon as the task starts, before the move finishes.
            DeviceInfoContract.DeviceOptions.RecordingStorage = targetStorageId.ToString();
            return task;
        }

        /// <summary>
        /// This lets a client to request retrieval of device edge storage data (Normally only able in ES and later).
        /// </summary>
        /// <param name="startTime">Start time of requested data</param>
        /// <param name="endTime">End time of requested data</param>
        /// <param name="metadata">Optional metadata in XML format to accompany the request. Can be null.</param>
        /// <returns>A task object to monitor progress</returns>
        public RequestEdgeStorageTask RequestEdgeStorageRetrieval(System.DateTime startTime, System.DateTime endTime, string metadata)
        {
            // There is no version check here; the task always starts from Parent.Parent.
            var task = RequestEdgeStorageTask.StartNew(Parent.Parent, this.GetObjectId(), startTime, endTime, metadata);

            return task;
        }
        #endregion
    }
}
