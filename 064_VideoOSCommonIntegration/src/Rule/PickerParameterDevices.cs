namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Pickers parameter for Device Pickers
    /// </summary>
    public class PickerParameterDevices : PickerParameterBase
    {
        /// <summary>
        /// Gets all recording device types including remote.
        /// </summary>
        /// <value>The recordingdevices.</value>
        public static PickerParameterDevices RecordingDevices
        {
            get
            {
                // Each static property returns a new instance, so callers never share one
                // parameter object. Devices from child sites are not shown here.
                return new PickerParameterDevices(new string[] { "Camera", "AudioInput", "AudioOutput", "Metadata" },
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    false, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// Gets all recording device types and allow a none selection, including remote
        /// </summary>
        /// <value>The recordingdevicesand none.</value>
        /// <remarks>This combination is not very useful for rules unless settings from metadata is allowed in order to obtain a none value from an action</remarks>
        public static PickerParameterDevices RecordingDevicesAndNone
        {
            get
            {
                // Same as RecordingDevices but with a none choice. This is mainly useful together
                // with metadata values, which is why UseDevicesFromMetadata stays true.
                return new PickerParameterDevices(new string[] { "Camera", "AudioInput", "AudioOutput", "Metadata" },
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    true, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// Gets all camera device types and allow a none selection, including remote
        /// </summary>
        /// <value>The cameradevicesand none.</value>
        public static PickerParameterDevices CameraDevicesAndNone
        {
            get
            {
                // Cameras only, with the triggering device, none and metadata choices allowed.
                return new PickerParameterDevices(new string[] { "Camera" },
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    true, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// Gets all audio device types and allow a none selection, including remote
        /// </summary>
        /// <value>The cameradevicesand none.</value>
        public static PickerParameterDevices AudioDevicesAndNone
        {
            get
            {
                // Both audio directions, plus the none choice.
                return new PickerParameterDevices(new string[] { "AudioInput", "AudioOutput" },
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    true, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// Gets only audio out device type, including remote
        /// </summary>
        /// <value>The audiooutdevices.</value>
        public static PickerParameterDevices AudioOutDevices
        {
            get
            {
                // Speakers only. No none choice.
                return new PickerParameterDevices(new string[] { "AudioOutput" },
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    false, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// Gets only camera device type, including remote
        /// </summary>
        /// <value>The cameradevices.</value>
        public static PickerParameterDevices CameraDevices
        {
            get
            {
                // Cameras only. Only the local site is offered.
                return new PickerParameterDevices(new string[] { "Camera" },
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    false, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// Gets only camera device type, including remote
        /// </summary>
        /// <value>The cameradevices.</value>
        public static PickerParameterDevices CameraAndSiteDevices
        {
            get
            {
                // The same as CameraDevices except ShowChildSites is true, so cameras on other
                // sites or servers can be picked.
                return new PickerParameterDevices(new string[] { "Camera" },
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    false, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    true // ShowChildSites
                );
            }
        }

        /// <summary>
        /// Gets only ptz camera device type, including remote
        /// </summary>
        /// <value>The PTZ devices.</value>
        public static PickerParameterDevices PtzDevices
        {
            get
            {
                // The PtzDevicesOnly flag narrows the camera list further to PTZ devices.
                return new PickerParameterDevices(new string[] { "Camera" },
                    true, // UseTriggeringDevice
                    true, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    false, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// Gets only ptz camera device type, including remote but a single selection
        /// </summary>
        /// <value>The cameras.</value>
        public static PickerParameterDevices PtzDevice
        {
            get
            {
                // Exactly one PTZ camera must be picked directly. Neither the triggering device
                // nor metadata may supply it.
                return new PickerParameterDevices(new string[] { "Camera" },
                               false, // UseTriggeringDevice
                               true, // PtzDevicesOnly
                               false, // EdgeStorageDevicesOnly
                               false, // UseNoneDevice
                               false, // UseDevicesFromMetadata
                               true, // OneDeviceOnly
                               false  // ShowChildSites
                               );
            }
        }

        /// <summary>
        /// Gets only device types that support edge storage requests (Told is Cameras, microphones, speakers)
        /// </summary>
        /// <value>The cameras.</value>
        public static PickerParameterDevices EdgeStorageDevices
        {
            get
            {
                // Lists every recording type, so the EdgeStorageDevicesOnly flag has to do the
                // narrowing.
                return new PickerParameterDevices(new string[] { "Camera", "AudioInput", "AudioOutput", "Metadata" },
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    true, // EdgeStorageDevicesOnly
                    false, // UseNoneDevice
                    true, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// All device types, including remote
        /// </summary>
        /// <value>All devices.</value>
        public static PickerParameterDevices AllDevices
        {
            get
            {
                // Adds Input and Output to the recording types. Metadata cannot supply the device
                // here.
                return new PickerParameterDevices(new string[] { "Camera", "AudioInput", "AudioOutput", "Metadata", "Input", "Output"},
                    true, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    false, // UseNoneDevice
                    false, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// All device types, including remote. This will have every device filled out but device selection is not possible.
        /// </summary>
        /// <value>All devices.</value>
        public static PickerParameterDevices AllDevicesTriggerNotAllowed
        {
            get
            {
                // The same list as AllDevices, but "Triggering device" is not offered, so a
                // concrete device must be chosen.
                return new PickerParameterDevices(new string[] { "Camera", "AudioInput", "AudioOutput", "Metadata", "Input", "Output" },
                    false, // UseTriggeringDevice
                    false, // PtzDevicesOnly
                    false, // EdgeStorageDevicesOnly
                    false, // UseNoneDevice
                    false, // UseDevicesFromMetadata
                    false, // OneDeviceOnly
                    false  // ShowChildSites
                    );
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterDevices"/> class.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="useTriggeringDevice">if set to <c>true</c> [use triggering device].</param>
        /// <param name="ptzDevicesOnly">if set to <c>true</c> [PTZ devices only].</param>
        /// <param name="edgeStorageDevicesOnly">if set to <c>true</c> [EdgeStorage enabled devices only].</param>
        /// <param name="useNoneDevice">Indicates whether to include none device options in the picker</param>
        /// <param name="oneDeviceOnly"></param>
        /// <param name="useDevicesFromMetadata">if set to <c>true</c> [use devices from metadata].</param>
        /// <param name="showChildSites"></param>
        public PickerParameterDevices(string deviceType,
            bool useTriggeringDevice,
            bool ptzDevicesOnly,
            bool edgeStorageDevicesOnly,
            bool useNoneDevice,
            bool useDevicesFromMetadata,
            bool oneDeviceOnly, 
            bool showChildSites) : this(new string[] { deviceType },
                useTriggeringDevice,
                ptzDevicesOnly,
                edgeStorageDevicesOnly,
                useNoneDevice,
                useDevicesFromMetadata,
                oneDeviceOnly,
                showChildSites)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterDevices"/> class.
        /// </summary>
        /// <param name="deviceTypes">The device types.</param>
        /// <param name="useTriggeringDevice">if set to <c>true</c> [use triggering device].</param>
        /// <param name="ptzDevicesOnly">if set to <c>true</c> [PTZ devices only].</param>
        /// <param name="edgeStorageDevicesOnly">if set to <c>true</c> [EdgeStorage enabled devices only].</param>
        /// <param name="useNoneDevice">Indicates whether to include none device options in the picker</param>
        /// <param name="useDevicesFromMetadata">if set to <c>true</c> [use devices from metadata].</param>
        /// <param name="oneDeviceOnly"></param>
        /// <param name="showChildSites"></param>
        public PickerParameterDevices(string[] deviceTypes,
            bool useTriggeringDevice,
            bool ptzDevicesOnly,
            bool edgeStorageDevicesOnly,
            bool useNoneDevice,
            bool useDevicesFromMetadata,
            bool oneDeviceOnly,
            bool showChildSites)
        {
            // The array is stored as passed, not copied. Any later change to it by the caller
            // shows through DeviceTypes.
            DeviceTypes = deviceTypes;
            UseTriggeringDevice = useTriggeringDevice;
            PtzDevicesOnly = ptzDevicesOnly;
            UseNoneDevice = useNoneDevice;
            UseDevicesFromMetadata = useDevicesFromMetadata;
            OneDeviceOnly = oneDeviceOnly;
            EdgeStorageDevicesOnly = edgeStorageDevicesOnly;
            ShowChildSites = showChildSites;
        }

        /// <summary>
        /// Gets the device type.
        /// </summary>
        /// <value>The type of the device.</value>
        public string[] DeviceTypes { get; private set; }

        /// <summary>
        /// A value indicating whether it should be possible to select "Triggering device" in the dialog.
        /// </summary>
        public bool UseTriggeringDevice { get; private set; }

        /// <summary>
        /// Gets a value indicating only PTZ devices should be selectable.
        /// </summary>
        /// <value><c>true</c> if [PTZ devices only]; otherwise, <c>false</c>.</value>
        public bool PtzDevicesOnly { get; private set; }

        /// <summary>
        /// A value indicating whether it should be possible to select a device that represents none.
        /// </summary>
        public bool UseNoneDevice { get; private set; }

        /// <summary>
        /// A value indicating whether the picker should accept pulling a value from metadata
        /// </summary>
        public bool UseDevicesFromMetadata { get; private set; }

        /// <summary>
        /// A value indicating whether the picker should let the user select more than one device (i.e. a list) or just one device.
        /// </summary>
        /// <remarks>This could be used to structure the UI better so it is a little easier to use masss selection in the UI.</remarks>
        public bool OneDeviceOnly { get; private set; }

        /// <summary>
        /// Gets a value indicating whether to include only devices that supports metadatbased recording requests. (Microphones, speakers, and camera's supporting metadata)
        /// </summary>
        /// <remarks>
        /// If this value is set to any device which does not support metadata based recording request, a 
        /// VideoOS.Common.Configuration.Exceptions.DRARIVELException will be thrown upon calling the picker.
        /// </remarks>
        /// <value><c>true</c> if [EdgeStorage enabled devices only]; otherwise, <c>false</c>.</value>
        public bool EdgeStorageDevicesOnly { get; private set; }

        /// <summary>
        /// Indicates whether it should be possible to select devices from another site or server.
        /// </summary>
        public bool ShowChildSites { get; private set; }
    }
}
