using System;

namespace VideoOS.Common.Proxy.Server.WCF.Net
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.1.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "RecorderInfo", Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    internal class RecorderInfo : object, VideoOS.Platform.SDK.Interface.IRecorderInfo
    {
        private CameraInfo[] CamerasField;

        private int DefaultRecordingTimeSecondsField;

        private string DescriptionField;
        private HardwareInfo[] HardwareField;
        private string HostNameField;

        private InputInfo[] InputsField;

        private DateTime LastModifiedField;

        private MetadataDeviceInfo[] MetadataDevicesField;

        private MicrophoneInfo[] MicrophonesField;

        private string NameField;

        private OutputInfo[] OutputsField;

        private Guid RecorderIdField;

        private Guid ServiceIdField;

        private SpeakerInfo[] SpeakersField;

        private string TimeZoneNameField;

        private string WebServerUriField;

        private string XmlEncodingField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CameraInfo[] Cameras
        {
            get
            {
                return CamerasField;
            }
            set
            {
                CamerasField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DefaultRecordingTimeSeconds
        {
            get
            {
                return DefaultRecordingTimeSecondsField;
            }
            set
            {
                DefaultRecordingTimeSecondsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description
        {
            get
            {
                return DescriptionField;
            }
            set
            {
                DescriptionField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public HardwareInfo[] Hardware
        {
            get
            {
                return HardwareField;
            }
            set
            {
                HardwareField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HostName
        {
            get
            {
                return HostNameField;
            }
            set
            {
                HostNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public InputInfo[] Inputs
        {
            get
            {
                return InputsField;
            }
            set
            {
                InputsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime LastModified
        {
            get
            {
                return LastModifiedField;
            }
            set
            {
                LastModifiedField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceInfo[] MetadataDevices
        {
            get
            {
                return MetadataDevicesField;
            }
            set
            {
                MetadataDevicesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneInfo[] Microphones
        {
            get
            {
                return MicrophonesField;
            }
            set
            {
                MicrophonesField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return NameField;
            }
            set
            {
                NameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public OutputInfo[] Outputs
        {
            get
            {
                return OutputsField;
            }
            set
            {
                OutputsField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid RecorderId
        {
            get
            {
                return RecorderIdField;
            }
            set
            {
                RecorderIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Guid ServiceId
        {
            get
            {
                return ServiceIdField;
            }
            set
            {
                ServiceIdField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerInfo[] Speakers
        {
            get
            {
                return SpeakersField;
            }
            set
            {
                SpeakersField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TimeZoneName
        {
            get
            {
                return TimeZoneNameField;
            }
            set
            {
                TimeZoneNameField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WebServerUri
        {
            get
            {
                return WebServerUriField;
            }
            set
            {
                WebServerUriField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string XmlEncoding
        {
            get
            {
                return XmlEncodingField;
            }
            set
            {
                XmlEncodingField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.ICameraInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Cameras
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ICameraInfo[] temp = Cameras;

                return temp;
            }
            set
            {
                Cameras = (CameraInfo[])value;
            }
        }

        VideoOS.Platform.SDK.Interface.IInputInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Inputs
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IInputInfo[] temp = Inputs;

                return temp;
            }
            set
            {
                Inputs = (InputInfo[])value;
            }
        }

        VideoOS.Platform.SDK.Interface.IOutputInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Outputs
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IOutputInfo[] temp = Outputs;

                return temp;
            }
            set
            {
                Outputs = (OutputInfo[])value;
            }
        }

        VideoOS.Platform.SDK.Interface.IMicrophoneInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Microphones
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMicrophoneInfo[] temp = Microphones;

                return temp;
            }
            set
            {
                Microphones = (MicrophoneInfo[])value;
            }
        }

        VideoOS.Platform.SDK.Interface.ISpeakerInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Speakers
        {
            get
            {
                VideoOS.Platform.SDK.Interface.ISpeakerInfo[] temp = Speakers;

                return temp;
            }
            set
            {
                Speakers = (SpeakerInfo[])value;
            }
        }

        VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.MetadataDevices
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IMetadataDeviceInfo[] temp = MetadataDevices;

                return temp;
            }
            set
            {
                MetadataDevices = (MetadataDeviceInfo[])value;
            }
        }

        VideoOS.Platform.SDK.Interface.IHardwareInfo[] VideoOS.Platform.SDK.Interface.IRecorderInfo.Hardware
        {
            get
            {
                VideoOS.Platform.SDK.Interface.IHardwareInfo[] temp = Hardware;

                return temp;
            }
            set
            {
                Hardware = (HardwareInfo[])value;
            }
        }

        ///<summary>
        /// Remove camera
        ///</summary>
        ///<param name="deviceId">Device that should be removed</param>
        public void RemoveCamera(System.Guid deviceId)
        {
            CameraInfo[] cameras = Cameras;
            if (cameras == null || !Array.Exists(cameras, c => c.DeviceId.Equals(deviceId))) return;
            Cameras = new CameraInfo[cameras.Length - 1];
            for (int i = 0, j = 0; i < cameras.Length && j < cameras.Length - 1; i++)
            {
                if (!cameras[i].DeviceId.Equals(deviceId))
                {
                    Cameras[j] = cameras[i];
                    j++;
                }
            }
        }

        ///<summary>
        /// Remove Microphone
        ///</summary>
        ///<param name="deviceId">Device that should be removed</param>
        public void RemoveMicrophone(System.Guid deviceId)
        {
            MicrophoneInfo[] microphones = Microphones;
            if (microphones == null || !Array.Exists(microphones, m => m.DeviceId.Equals(deviceId))) return;
            Microphones = new MicrophoneInfo[microphones.Length - 1];
            for (int i = 0, j = 0; i < microphones.Length && j < microphones.Length - 1; i++)
            {
                if (!microphones[i].DeviceId.Equals(deviceId))
                {
                    Microphones[j] = microphones[i];
                    j++;
                }
            }
        }

        ///<summary>
        /// Remove speaker
        ///</summary>
        ///<param name="deviceId">Device that should be removed</param>
        public void RemoveSpeaker(System.Guid deviceId)
        {
            SpeakerInfo[] speakers = Speakers;
            if (speakers == null || !Array.Exists(speakers, s => s.DeviceId.Equals(deviceId))) return;
            Speakers = new SpeakerInfo[speakers.Length - 1];
            for (int i = 0, j = 0; i < speakers.Length && j < speakers.Length - 1; i++)
            {
                if (!speakers[i].DeviceId.Equals(deviceId))
                {
                    Speakers[j] = speakers[i];
                    j++;
                }
            }
        }

    }
}
