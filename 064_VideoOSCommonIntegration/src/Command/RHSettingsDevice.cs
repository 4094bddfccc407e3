using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Describes aditional activation information for device being changed/added as a part of ReplaceHardwareCommand.
	/// </summary>
    [DataContract]
	[System.Serializable]
    public class RHSettingsDevice
    {
	    #region Fields, properties

	    /// <summary>
	    /// Name of device in new hardware
	    /// </summary>
	    [DataMember]
        public Guid DeviceId { get; private set; }

	    [DataMember]
        public string DeviceName { get; private set; }

        /// <summary>
        /// Inherited device setting values. They should be copied to device that was inherited on activation
        /// </summary>
        [DataMember]
        public RHSettingValue[] InheritedDeviceSettingValues { get; private set; }

        /// <summary>
        /// Default device setting values. They should be copied to device that was newly added on activation
        /// </summary>
        [DataMember]
        public RHSettingValue[] DefaultDeviceSettingValues { get; private set; }

        /// <summary>
        /// Inherited device stream setting values. They should be copied to device streams that were inherited on activation
        /// </summary>
        [DataMember]
        public RHSettingValue[] InheritedDeviceStreamSettingValues { get; private set; }

        /// <summary>
        /// Default device stream setting values. They should be copied to device streams that were newly added on activation
        /// </summary>
        [DataMember]
        public RHSettingValue[] DefaultDeviceStreamSettingValues { get; private set; }

        /// <summary>
        /// Inherited device metadata item setting values. They should be copied to device metadata that where inherited on activation
        /// </summary>
        [DataMember]
        public RHSettingValue[] InheritedDeviceMetadataItemSettingValues { get; private set; }

        /// <summary>
        /// Default device metadata item setting values. They should be copied to device metadata that where newly added on activation
        /// </summary>
        [DataMember]
        public RHSettingValue[] DefaultDeviceMetadataItemSettingValues { get; private set; }

        /// <summary>
        /// Inherited ptz pro presets. They should be to activation of device settings
        /// </summary>
        [DataMember]
        public string[] InheritedPatrollingProfiles { get; private set; }

        /// <summary>
        /// Deleted ptz pro presets. They should be copied to device settings activation
        /// </summary>
        [DataMember]
        public string[] DeletedPatrollingProfiles { get; private set; }

        /// <summary>
        /// Inherited device events. They should be matched by name id's with newly added events during activation of device settings.
        /// </summary>
        [DataMember]
        public RHEventValue[] InheritedEvents { get; private set; }

        /// <summary>
        /// Events that were in inherited/replaced hardware but are not there any more - after replacement. These are candidates for deletion on the final hardware.
        /// </summary>
        [DataMember]
        public RHEventValue[] DeletedEvents { get; private set; }

		#endregion Fields, properties

		#region Constructor

		/// <summary>
        /// Initializes an instance of <see cref="RHSettingsDevice" />.
        /// </summary>
        /// <param name="deviceName"><see cref="DeviceName" /></param>
        /// <param name="inheritedDeviceSettingValues"><see cref="InheritedDeviceSettingValues" /></param>
        /// <param name="defaultDeviceSettingValues"><see cref="DefaultDeviceSettingValues" /></param>
        /// <param name="inheritedDeviceStreamSettingValues"><see cref="InheritedDeviceStreamSettingValues" /></param>
        /// <param name="defaultDeviceStreamSettingValues"><see cref="DefaultDeviceStreamSettingValues" /></param>
        /// <param name="inheritedDeviceMetadataItemSettingValues"><see cref="InheritedDeviceMetadataItemSettingValues" /></param>
        /// <param name="defaultDeviceMetadataItemSettingValues"><see cref="DefaultDeviceMetadataItemSettingValues" /></param>
        /// <param name="inheritedPatrollingProfiles"><see cref="InheritedPatrollingProfiles" /></param>
        /// <param name="deletedPatrollingProfiles"><see cref="DeletedPatrollingProfiles" /></param>
        /// <param name="inheritedEvents"><see cref="InheritedEvents" /></param>
        /// <param name="deletedEvents"><see cref="DeletedEvents" /></param>
        public RHSettingsDevice(
                                Guid deviceId,
                                string deviceName,
                                RHSettingValue[] inheritedDeviceSettingValues,
                                RHSettingValue[] defaultDeviceSettingValues,
                                RHSettingValue[] inheritedDeviceStreamSettingValues,
                                RHSettingValue[] defaultDeviceStreamSettingValues,
                                RHSettingValue[] inheritedDeviceMetadataItemSettingValues,
                                RHSettingValue[] defaultDeviceMetadataItemSettingValues,
                                string[] inheritedPatrollingProfiles,
                                string[] deletedPatrollingProfiles,
                                RHEventValue[] inheritedEvents,
			                    RHEventValue[] deletedEvents)
            : this(deviceName, inheritedDeviceSettingValues, defaultDeviceSettingValues, inheritedDeviceStreamSettingValues, defaultDeviceStreamSettingValues,
                   inheritedDeviceMetadataItemSettingValues, defaultDeviceMetadataItemSettingValues, inheritedPatrollingProfiles, deletedPatrollingProfiles,
                   inheritedEvents, deletedEvents)
        {
            DeviceId = deviceId;
        }

        public RHSettingsDevice(
                                string deviceName,
                                RHSettingValue[] inheritedDeviceSettingValues,
                                RHSettingValue[] defaultDeviceSettingValues,
                                RHSettingValue[] inheritedDeviceStreamSettingValues,
                                RHSettingValue[] defaultDeviceStreamSettingValues,
                                RHSettingValue[] inheritedDeviceMetadataItemSettingValues,
                                RHSettingValue[] defaultDeviceMetadataItemSettingValues,
                                string[] inheritedPatrollingProfiles,
                                string[] deletedPatrollingProfiles,
                                RHEventValue[] inheritedEvents,
			                    RHEventValue[] deletedEvents)
        {
            // DeviceName is kept as given and may be null; it is the key that links this entry to
            // a device on the new hardware.
            this.DeviceName = deviceName;
            // Null arrays become empty ones so that activation code can loop over every list
            // without null checks. This holds for all of the arrays below.
            this.InheritedDeviceSettingValues = inheritedDeviceSettingValues ?? new RHSettingValue[0];
            this.DefaultDeviceSettingValues = defaultDeviceSettingValues ?? new RHSettingValue[0];
            // Stream and metadata item settings are kept in their own inherited and default pairs,
            // because each targets a different part of the device than the device settings above.
            this.InheritedDeviceStreamSettingValues = inheritedDeviceStreamSettingValues ?? new RHSettingValue[0];
            this.DefaultDeviceStreamSettingValues = defaultDeviceStreamSettingValues ?? new RHSettingValue[0];
            this.InheritedDeviceMetadataItemSettingValues = inheritedDeviceMetadataItemSettingValues ?? new RHSettingValue[0];
            this.DefaultDeviceMetadataItemSettingValues = defaultDeviceMetadataItemSettingValues ?? new RHSettingValue[0];
            // Patrolling profiles are plain strings, while events use RHEventValue so they can be
            // matched by name id.
            this.InheritedPatrollingProfiles = inheritedPatrollingProfiles ?? new string[0];
            this.DeletedPatrollingProfiles = deletedPatrollingProfiles ?? new string[0];
            // InheritedEvents are matched with newly added events, and DeletedEvents list events
            // that no longer exist after replacement. An event may need to be checked against both
            // lists.
            this.InheritedEvents = inheritedEvents ?? new RHEventValue[0];
			this.DeletedEvents = deletedEvents ?? new RHEventValue[0];
        }

        #endregion Constructor
    }
}
