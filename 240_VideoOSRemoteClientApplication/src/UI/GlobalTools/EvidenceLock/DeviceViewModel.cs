/*
 * Holds immutable view models for devices in evidence-lock views. DeviceViewModel stores a
 * device's id, its server id, its name and three retention rights, copied once from the access
 * object of a speaker, microphone or metadata device. CameraViewModel adds the edge-storage
 * playback flag, the retention options of the camera's server, and view models of its related
 * devices. Equality and hashing use only the device id, so two view models for the same device
 * match even if their names or rights differ.
 */
namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using RemoteClient.UI.Common.WPF.Utils.MvvmHelpers;
    using Shared.ServerAPI;

    [DebuggerDisplay("DeviceName = {DeviceName}, DeviceId = {DeviceId}")]
    public class DeviceViewModel : ViewModelBase, IEquatable<DeviceViewModel>
    {
        private readonly Guid _deviceId;
        private readonly Guid _serverId;
        private readonly string _deviceName;
        private readonly bool _createRights;
        private readonly bool _updateRights;
        private readonly bool _viewRights;

        /// <summary>
        /// Every public constructor funnels into this one. Being internal, it can also build a view
        /// model without a server device object.
        /// </summary>
        internal DeviceViewModel(Guid id, Guid serverId, string name, bool createRights, bool updateRights, bool viewRights)
        {
            _deviceId = id;
            _serverId = serverId;
            _deviceName = name;
            _createRights = createRights;
            _updateRights = updateRights;
            _viewRights = viewRights;
        }

        /// <summary>
        /// RetentionCreate, RetentionUpdate and RetentionView from the speaker's access object map,
        /// in that order, to the create, update and view flags.
        /// </summary>
        public DeviceViewModel(Speaker speaker)
            : this(
                speaker.DeviceId,
                speaker.ServerId,
                speaker.Name,
                speaker.SpeakerAccess.RetentionCreate,
                speaker.SpeakerAccess.RetentionUpdate,
                speaker.SpeakerAccess.RetentionView)
        {
        }

        public DeviceViewModel(Microphone microphone)
            : this(
                microphone.DeviceId,
                microphone.ServerId,
                microphone.Name,
                microphone.MicrophoneAccess.RetentionCreate,
                microphone.MicrophoneAccess.RetentionUpdate,
                microphone.MicrophoneAccess.RetentionView)
        {
        }

        /// <summary>
        /// The metadata device uses the same mapping, but reads its rights from
        /// MetadataDeviceSecurity rather than an access object.
        /// </summary>
        public DeviceViewModel(MetadataDevice metadataDevice)
            : this(
                metadataDevice.DeviceId,
                metadataDevice.ServerId,
                metadataDevice.Name,
                metadataDevice.MetadataDeviceSecurity.RetentionCreate,
                metadataDevice.MetadataDeviceSecurity.RetentionUpdate,
                metadataDevice.MetadataDeviceSecurity.RetentionView)
        {
        }

        public Guid DeviceId => _deviceId;

        public Guid ServerId => _serverId;

        public string DeviceName => _deviceName;

        public bool CreateRights => _createRights;

        public bool UpdateRights => _updateRights;

        public bool ViewRights => _viewRights;

        /// <summary>
        /// Only DeviceId is compared; server id, name and rights play no part.
        /// </summary>
        public bool Equals(DeviceViewModel other)
        {
            return DeviceId == other.DeviceId;
        }

        /// <summary>
        /// The hash uses the same single field as Equals, which keeps the two consistent for
        /// hash-based collections.
        /// </summary>
        public override int GetHashCode()
        {
            return DeviceId.GetHashCode();
        }
    }

    public class CameraViewModel : DeviceViewModel, IEquatable<CameraViewModel>
    {
        private readonly DeviceViewModel[] _relatedDevices;
        private readonly RetentionOptionViewModel[] _availableRetentionOptions;
        private readonly bool _isEdgeStorage;

        internal CameraViewModel(Guid id, Guid serverId, bool isEdgeStorage, string name, bool createRights, bool updateRights, bool viewRights,
            IEnumerable<RetentionOptionViewModel> retentionOptions, IEnumerable<DeviceViewModel> relatedDevices)
            :base(id, serverId, name, createRights, updateRights, viewRights)
        {
            // Both sequences are materialized into arrays here. As a result, lazy inputs such as
            // the ToViewModels output or the Distinct query from FromCamera run exactly once, at
            // construction.
            _relatedDevices = relatedDevices.ToArray();
            _availableRetentionOptions = retentionOptions.ToArray();
            _isEdgeStorage = isEdgeStorage;
        }

        /// <summary>
        /// This overload fixes edge storage to false and takes the related devices as params.
        /// </summary>
        internal CameraViewModel(Guid id, Guid serverId, string name, bool createRights, bool updateRights, bool viewRights,
            IEnumerable<RetentionOptionViewModel> retentionOptions, params DeviceViewModel[] relatedDevices)
            : this(id, serverId, false, name, createRights, updateRights, viewRights, retentionOptions, relatedDevices)
        {
        }

        /// <summary>
        /// This overload has neither related devices nor edge storage.
        /// </summary>
        internal CameraViewModel(Guid id, Guid serverId, string name, bool createRights, bool updateRights, bool viewRights,
            IEnumerable<RetentionOptionViewModel> retentionOptions)
            : this(id, serverId, false, name, createRights, updateRights, viewRights, retentionOptions, new DeviceViewModel[0] )
        {
        }


        /// <summary>
        /// The parameter order differs here: name comes before isEdgeStorage, unlike in the main
        /// constructor.
        /// </summary>
        internal CameraViewModel(Guid id, Guid serverId, string name, bool isEdgeStorage, bool createRights, bool updateRights, bool viewRights,
            IEnumerable<RetentionOptionViewModel> retentionOptions)
            : this(id, serverId, isEdgeStorage, name, createRights, updateRights, viewRights, retentionOptions, new DeviceViewModel[0])
        {
        }

        /// <summary>
        /// Retention options come from the retention setting that the camera's ServerConfig holds
        /// for the camera's own server, with duplicate option view models removed by Distinct.
        /// </summary>
        public static CameraViewModel FromCamera(Camera camera)
        {
            // This empty sequence is kept when the server has no retention setting, so the camera
            // ends up with no options.
            var retentionOptions = Enumerable.Repeat<RetentionOptionViewModel>(null, 0);
            var retentionSetting = camera.ServerConfig.GetRetentionSetting(camera.ServerId);
            if (retentionSetting != null)
            {
                retentionOptions = retentionSetting.RetentionOptions
                    .Select(ro => new RetentionOptionViewModel(ro))
                    .Distinct();
            }
            // Related devices go through ToViewModels, so only cameras, speakers, microphones and
            // metadata devices among them are kept. Related cameras recursively get their own
            // options and related devices.
            return new CameraViewModel(
                camera.DeviceId,
                camera.ServerId,
                camera.EdgeStoragePlayback,
                camera.Name,
                camera.CameraAccess.RetentionCreate,
                camera.CameraAccess.RetentionUpdate,
                camera.CameraAccess.RetentionView,
                retentionOptions,
                camera.RelatedDevices.ToViewModels());
        }

        public IEnumerable<DeviceViewModel> RelatedDevices => _relatedDevices;

        public IEnumerable<RetentionOptionViewModel> AvailableRetentionOptions => _availableRetentionOptions;

        public bool EdgeStorage => _isEdgeStorage;

        /// <summary>
        /// Uses the same device-id comparison as the base class.
        /// </summary>
        public bool Equals(CameraViewModel other)
        {
            return base.Equals(other);
        }
    }
}
