/*
 * Holds a device's identity and its three retention rights (create, update, view) as read-only
 * values for the evidence lock views. The internal constructor takes the values directly, while
 * the public ones map a speaker, microphone or metadata device, each reading the rights from that
 * type's own access object. Equality and hashing use only DeviceId, so instances with the same id
 * count as one device in Distinct and hashed collections.
 */
namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    using System;
    using System.Diagnostics;
    using VideoOS.Shared.ServerAPI;
    using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

    /// <summary>
    /// Model describing a device.
    /// </summary>
    [DebuggerDisplay("DeviceName = {DeviceName}, DeviceId = {DeviceId}")]
    public class DeviceViewModel : ViewModelBase, IEquatable<DeviceViewModel>
    {
        #region Private Members

        private readonly Guid _deviceId;
        private readonly Guid _serverId;
        private readonly string _deviceName;
        private readonly bool _createRights;
        private readonly bool _updateRights;
        private readonly bool _viewRights;

        #endregion

        #region Initialization

        /// <summary>
        /// Values are stored as given with no checks, so DeviceName may be null if the caller
        /// passes null.
        /// </summary>
        internal DeviceViewModel(Guid id, Guid serverId, string name, bool createRights, bool updateRights, bool viewRights)
        {
            this._deviceId = id;
            this._serverId = serverId;
            this._deviceName = name;
            this._createRights = createRights;
            this._updateRights = updateRights;
            this._viewRights = viewRights;
        }

        public DeviceViewModel(Speaker speaker)
            : this(speaker.DeviceId, speaker.ServerId,
                   speaker.Name, speaker.SpeakerAccess.RetentionCreate,
                   speaker.SpeakerAccess.RetentionUpdate, speaker.SpeakerAccess.RetentionView)
        {
        }

        public DeviceViewModel(Microphone microphone)
            : this(microphone.DeviceId, microphone.ServerId,
                   microphone.Name, microphone.MicrophoneAccess.RetentionCreate,
                   microphone.MicrophoneAccess.RetentionUpdate, microphone.MicrophoneAccess.RetentionView)
        {
        }

        public DeviceViewModel(MetadataDevice metadataDevice)
            : this(metadataDevice.DeviceId, metadataDevice.ServerId,
                   metadataDevice.Name, metadataDevice.MetadataDeviceSecurity.RetentionCreate,
                   metadataDevice.MetadataDeviceSecurity.RetentionUpdate, metadataDevice.MetadataDeviceSecurity.RetentionView)
        {
        }

        #endregion

        #region Public Properties

        public Guid DeviceId { get { return this._deviceId; } }
        public Guid ServerId { get { return this._serverId; } }
        public string DeviceName { get { return this._deviceName; } }

        public bool CreateRights { get { return this._createRights; } }
        public bool UpdateRights { get { return this._updateRights; } }
        public bool ViewRights { get { return this._viewRights; } }

        #endregion

        #region IEquatable<DeviceViewModel>
        /// <summary>
        /// Name, server and rights are ignored: two instances with the same device id but different
        /// rights compare as equal.
        /// </summary>
        public bool Equals(DeviceViewModel other)
        {
            return this.DeviceId == other.DeviceId;
        }

        /// <summary>
        /// Hashes the same single field that Equals compares, so equal instances land in the same
        /// hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return this.DeviceId.GetHashCode();
        }
        #endregion
    }
}
