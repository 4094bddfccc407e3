/*
 * Builds the configuration for one push video channel from an index and a settings dictionary. The
 * constructor first derives a default username, port and MAC from the index and leaves empty
 * camera and config ids. It then lets entries in the settings override those defaults, and
 * decrypts the driver password. GetParameters turns the result into a driver parameter dictionary.
 * That dictionary describes one H.264 camera, a GPS metadata device and a mono 8 kHz 16-bit PCM
 * microphone, with Username and DriverType added to it.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Utilities;
using VideoOS.Mobile.TrayController.Common;
using VideoOS.Platform.Data;
using VideoOS.Platform.Data.HardwareDeviceDefinitions;
using VideoOS.Platform.SDK;

namespace VideoOS.Mobile.Server.Service.VideoUpload
{
    class UploadServiceParams
    {
        /// <summary>
        /// Fixed camera capabilities advertised by GetParameters; the default fps 25 and quality 90
        /// lie inside the 1–30 and 1–100 ranges advertised with them.
        /// </summary>
        private const int FpsForVideoPushCamera = 25;
        private const int MinFps = 1;
        private const int MaxFps = 30;
        private const MediaContent CodecForVideoPushCamera = MediaContent.H264;
        private const int QualityForVideoPushCamera = 90;
        private const int MinQuality = 1;
        private const int MaxQuality = 100;
        private const string ResolutionForVideoPushCamera = @"Auto";

        private string _username;
        /// <summary>
        /// Starts as the OEM resource value and is replaced only when the settings carry the driver
        /// password entry.
        /// </summary>
        private string _driverPassword = OemResources.Instance.VideoPushChannelPassword;
        private int _port;
        private string _mac;
        private Guid _cameraId;
        private Guid _configId;

        /// <summary>
        /// Bases offset by the channel index, so index 3 gives port 40004, username "3" and a MAC
        /// string of StartMac + 3 in decimal digits.
        /// </summary>
        public const int StartPort = 40001;
        public const long StartMac = 112233445566;
        private const string Instance1SecretKey = @"<SECRET_KEY>";

        public string UserName
        {
            get { return _username; }
        }
        internal string DriverPassword
        {
            get { return _driverPassword; }
        }
        public int Port
        {
            get { return _port; }
        }
        public string MAC
        {
            get { return _mac; }
        }
        public Guid CameraId
        {
            get { return _cameraId; }
        }
        public Guid ConfigId
        {
            get { return _configId; }
        }

        public UploadServiceParams(Dictionary<string, string> settings, int index)
        {
            // The order matters: the index defaults must be in place before InitFromSettings,
            // which takes each field by ref and may overwrite it.
            InitFromIndex(index);
            InitFromSettings(settings, index);
        }

        private void InitFromIndex(int index)
        {
            _username = index.ToString();
            _port = StartPort + index;
            _mac = (StartMac + index).ToString();
            _cameraId = Guid.Empty;
            _configId = Guid.Empty;
        }

        private void InitFromSettings(Dictionary<string, string> settings, int index)
        {
            // Each entry is converted before it is stored. The username goes through
            // UserDomainNameHelper.GetUser and the MAC is normalized by PhysicalAddress.Parse. The
            // ids go through the Guid constructor, which, like int.Parse, throws FormatException
            // on malformed text.
            DictionaryHelper.InitFromSettings(ref _username, settings, index, Definitions.VideoUploadUsername, UserDomainNameHelper.GetUser);
            DictionaryHelper.InitFromSettings(ref _port, settings, index, Definitions.VideoUploadPort, int.Parse);
            DictionaryHelper.InitFromSettings(ref _mac, settings, index, Definitions.VideoUploadMac, s => PhysicalAddress.Parse(s).ToString());
            DictionaryHelper.InitFromSettings(ref _cameraId, settings, index, Definitions.VideoUploadCameraId, s => new Guid(s));
            DictionaryHelper.InitFromSettings(ref _configId, settings, index, Definitions.VideoUploadConfigId, s => new Guid(s));

            // The key's UTF-8 bytes seed PBE, which decrypts the stored password. Unlike the other
            // lookups, this one passes null rather than the index.
            var pbe = new PBE(System.Text.Encoding.UTF8.GetBytes(Instance1SecretKey));
            DictionaryHelper.InitFromSettings(ref _driverPassword, settings, null, Definitions.VideoUploadDriverPassword, x => pbe.GetDecryptedValue(x));
        }

        /// <summary>
        /// Reparses MAC into a PhysicalAddress for the hardware definition. Every device range is
        /// fixed around the single value offered.
        /// </summary>
        public IDictionary<string, string> GetParameters()
        {
            // note: 'Username' and 'DriverType' are appended to the driver specific parameters
            var hd = new HardwareDefinition(PhysicalAddress.Parse(MAC), @"VideoAndMetadataProvider")
            {
                Firmware = @"v10",
                CameraDevices =
                {
                    new CameraDeviceDefinition
                    {
                        Codec = CodecForVideoPushCamera, 
                        CodecSet = {CodecForVideoPushCamera},
                        Fps = FpsForVideoPushCamera,
                        FpsRange = new Tuple<double, double>(MinFps, MaxFps),
                        Quality = QualityForVideoPushCamera,
                        QualityRange = new Tuple<int, int>(MinQuality, MaxQuality),
                        Resolution = ResolutionForVideoPushCamera,
                        ResolutionSet = {ResolutionForVideoPushCamera}
                    }
                },
                MetadataDevices =
                {
                    MetadataDeviceDefintion.CreateGpsDevice()
                },
                MicrophoneDevices =
                {
                    new PcmMicrophoneDeviceDefinition
                    {
                        // Each range has equal bounds, so 8000 Hz, 16-bit, one-channel audio is
                        // the only format offered.
                        SampleRate = 8000,
                        SampleRateRange = new Tuple<uint, uint>(8000, 8000),
                        BitsPerSample = 16,
                        BitsPerSampleSet = {16},
                        NumberOfChannels = 1,
                        NumberOfChannelsRange = new Tuple<uint, uint>(1, 1)
                    }
                }
            };
            var p = hd.GenerateParameters();
            // Under the IDictionary contract, Add throws if GenerateParameters already produced
            // these keys.
            p.Add(@"Username", UserName);
            p.Add(@"DriverType", @"PUSH");

            return p;
        }
    }
}
