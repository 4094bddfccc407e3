/*
 * Reads a legacy INI configuration through the Win32 GetPrivateProfileString API and rewrites an
 * existing configuration object so that its cameras, microphones and speakers match the devices
 * listed in the INI file. Nested reader classes first load the Devices section and each device's
 * numbered item keys into a Device and DeviceItem tree. The audio and speaker lists then read
 * their own sections and keep only entries that resolve to an item in that tree, so the device
 * list must be built before either of them. ConvertIniFilesToConfigurationInfo walks these lists
 * and creates one offline source per entry, holding the media files it finds on disk. It then
 * replaces the arrays on the first recorder and on the first camera, microphone and speaker group.
 * Every INI read goes through GetProfileString, which returns the supplied default when nothing is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using VideoOS.Common.Proxy.Server;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// MediaPersistence configuration is partially stored in the survpro2.ini file.
    /// This class converts the INI format to a ConfigurationInfo tree.
    /// </summary>
    public static class IniFileConverter
    {
        /// <summary>
        /// Unicode P/Invoke; the return value is the number of characters copied into the buffer,
        /// not counting the terminating null.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileString", CharSet = CharSet.Unicode)]
        private static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

        /// <summary>
        /// Reads the NoDevices count from the Devices section and builds one Device per entry that
        /// exists; a non-numeric count makes Convert.ToInt32 throw a FormatException, which leaves
        /// the whole conversion.
        /// </summary>
        private class DeviceList
        {
            public List<Device> Devices = new List<Device>();

            public DeviceList(string survPro2IniPath)
            {
                int noDevicesEntry = Convert.ToInt32(GetProfileString(survPro2IniPath, "Devices", "NoDevices", "0"), CultureInfo.InvariantCulture);
                // The loop is zero-based, but the INI keys are one-based, hence i + 1: NoDevices=2
                // reads Device1 and Device2.
                for (int i = 0; i < noDevicesEntry; i++)
                {
                    Device device = new Device(survPro2IniPath, i + 1);
                    // "0" is the default Device uses when its DeviceN key is absent; such entries
                    // have no label or items and are dropped, so Devices can be shorter than
                    // NoDevices.
                    if (device.MacAddress == "0")
                        continue;
                    Devices.Add(device);
                }
            }
        }

        private class Device
        {
            public string MacAddress { get; private set; }

            public string DeviceLabel { get; private set; }

            public bool IPIXEnabled { get; private set; }

            public List<DeviceItem> Items = new List<DeviceItem>();

            /// <summary>
            /// The value of the DeviceN key is the MAC address, and it also names the device's own
            /// section, where Label, IPIXEnabled and NumberCams are read.
            /// </summary>
            public Device(string survPro2IniPath, int deviceNumber)
            {
                MacAddress = GetProfileString(survPro2IniPath, "Devices", String.Format(CultureInfo.InvariantCulture, "Device{0}", deviceNumber), "0");
                // Returning early leaves DeviceLabel null and Items empty; DeviceList discards the
                // object on the same sentinel.
                if (MacAddress == "0")
                    return;
                DeviceLabel = GetProfileString(survPro2IniPath, MacAddress, "Label", "No label");
                // Only the exact text "1" enables the device-level flag; values such as "true"
                // read as false.
                IPIXEnabled = GetProfileString(survPro2IniPath, MacAddress, "IPIXEnabled", "0") == "1";
                int numberCams = Convert.ToInt32(GetProfileString(survPro2IniPath, MacAddress, "NumberCams", "0"), CultureInfo.InvariantCulture);
                // Items are numbered from 1 to NumberCams; a missing or zero count gives a device
                // with no items.
                for (int i = 1; i <= numberCams; i++)
                {
                    DeviceItem item = new DeviceItem(survPro2IniPath, this, i);
                    Items.Add(item);
                }
            }
        }

        private class DeviceItem
        {
            public Device Device { get; private set; }

            public int ItemNumber { get; private set; }

            public bool IsDisabled { get; private set; }

            public bool IsVideoUnavailable { get; private set; }

            public string ItemLabel { get; private set; }

            public string Guid { get; private set; }

            public string DatabasePath { get; private set; }

            public IpixInfo IPIXInfo { get; private set; }

            public string AudioGuid { get; private set; }

            public string SpeakerGuid { get; private set; }

            /// <summary>
            /// Every key is suffixed with the item number and read from the device's section, so
            /// item 3 reads Disabled3, Label3, Guid3, DatabasePath3 and so on.
            /// </summary>
            public DeviceItem(string survPro2IniPath, Device device, int itemNumber)
            {
                Device = device;
                ItemNumber = itemNumber;
                IsDisabled = GetProfileString(survPro2IniPath, device.MacAddress, String.Format(CultureInfo.InvariantCulture, "Disabled{0}", itemNumber), "0") == "1";
                IsVideoUnavailable = GetProfileString(survPro2IniPath, device.MacAddress, String.Format(CultureInfo.InvariantCulture, "VideoUnavailable{0}", itemNumber), "0") == "1";
                ItemLabel = GetProfileString(survPro2IniPath, device.MacAddress, String.Format(CultureInfo.InvariantCulture, "Label{0}", itemNumber), "No label");
                // The value is upper-cased so that later comparisons see one form; a missing key
                // yields "NO LABEL", which the Guid constructor in the mapping code rejects, so
                // that mapping is dropped by its catch.
                Guid = GetProfileString(survPro2IniPath, device.MacAddress, String.Format(CultureInfo.InvariantCulture, "Guid{0}", itemNumber), "No label").ToUpperInvariant();
                // An empty value makes RootedDatabasePath resolve the item folder directly under
                // the INI file's directory.
                DatabasePath = GetProfileString(survPro2IniPath, device.MacAddress, String.Format(CultureInfo.InvariantCulture, "DatabasePath{0}", itemNumber), string.Empty);
                AudioGuid = GetProfileString(survPro2IniPath, device.MacAddress, String.Format(CultureInfo.InvariantCulture, "AudioGuid{0}", itemNumber), string.Empty);
                SpeakerGuid = GetProfileString(survPro2IniPath, device.MacAddress, String.Format(CultureInfo.InvariantCulture, "SpeakerGuid{0}", itemNumber), string.Empty);
                // Must run last because ReadIPIXInfo reads the Device and ItemNumber properties
                // set above.
                ReadIPIXInfo(survPro2IniPath);
            }

            /// <summary>
            /// Every item gets a non-null IpixInfo; its fields are filled only when both the
            /// device-level IPIXEnabled and the item-level IPIXEnabledN keys equal "1", otherwise
            /// it stays as freshly constructed.
            /// </summary>
            private void ReadIPIXInfo(string survPro2IniPath)
            {
                IPIXInfo = new IpixInfo();
                if (Device.IPIXEnabled)
                {
                    bool deviceIpixEnabled = GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXEnabled{0}", ItemNumber), "0") == "1";
                    if (deviceIpixEnabled)
                    {
                        IPIXInfo.IpixEnabled = true;
                        IPIXInfo.CeilingMounted = GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXCeilingMount{0}", ItemNumber), "0") == "1";
                        IPIXInfo.Hemisphere = new HemisphereInfo();
                        // The INI stores these as integers that are widened to double; a decimal
                        // value such as "12.5" makes Convert.ToInt32 throw a FormatException.
                        IPIXInfo.Hemisphere.CenterX = (double)Convert.ToInt32(GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXCx{0}", ItemNumber), "0"), CultureInfo.InvariantCulture);
                        IPIXInfo.Hemisphere.CenterY = (double)Convert.ToInt32(GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXCy{0}", ItemNumber), "0"), CultureInfo.InvariantCulture);
                        IPIXInfo.Hemisphere.RadiusX = (double)Convert.ToInt32(GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXRx{0}", ItemNumber), "0"), CultureInfo.InvariantCulture);
                        IPIXInfo.Hemisphere.RadiusY = (double)Convert.ToInt32(GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXRy{0}", ItemNumber), "0"), CultureInfo.InvariantCulture);
                        IPIXInfo.Homeposition = new PositionInfo();
                        IPIXInfo.Homeposition.Pan = (double)Convert.ToInt32(GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXPan{0}", ItemNumber), "0"), CultureInfo.InvariantCulture);
                        IPIXInfo.Homeposition.Tilt = (double)Convert.ToInt32(GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXTilt{0}", ItemNumber), "0"), CultureInfo.InvariantCulture);
                        IPIXInfo.Homeposition.Zoom = (double)Convert.ToInt32(GetProfileString(survPro2IniPath, Device.MacAddress, String.Format(CultureInfo.InvariantCulture, "IPIXZoom{0}", ItemNumber), "0"), CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        private class AudioDeviceList
        {
            public List<AudioDevice> AudioDevices = new List<AudioDevice>();

            /// <summary>
            /// Reads NoAudioDevices and the Audio1..AudioN entries, then binds each entry to the
            /// camera item whose Guid equals its DatabaseGuid on the device with the same MAC
            /// address; entries that cannot be bound are not kept.
            /// </summary>
            public AudioDeviceList(string survPro2IniPath, DeviceList deviceList)
            {
                int noAudioDevicesEntry = Convert.ToInt32(GetProfileString(survPro2IniPath, "AudioDevices", "NoAudioDevices", "0"), CultureInfo.InvariantCulture);
                for (int i = 0; i < noAudioDevicesEntry; i++)
                {
                    AudioDevice audioDevice = new AudioDevice(survPro2IniPath, i + 1);
                    if (audioDevice.MacAddress == "0")
                        continue;
                    if (!string.IsNullOrEmpty(audioDevice.DatabaseGuid))
                    {
                        foreach (Device device in deviceList.Devices)
                        {
                            if (device.MacAddress == audioDevice.MacAddress)
                            {
                                foreach (DeviceItem item in device.Items)
                                {
                                    // The comparison ignores case because item.Guid was
                                    // upper-cased while DatabaseGuid is used as read.
                                    if (String.Compare(item.Guid, audioDevice.DatabaseGuid, true, CultureInfo.InvariantCulture) == 0)
                                    {
                                        audioDevice.DeviceItem = item;
                                        break;
                                    }
                                }
                                // The search stops at the first device with a matching MAC
                                // address, whether or not any item matched, so later devices
                                // sharing that address are never checked.
                                break;
                            }
                        }
                    }
                    // Enabled is not checked here; disabled entries are kept in the list and
                    // skipped later during conversion.
                    if (audioDevice.DeviceItem != null)
                        AudioDevices.Add(audioDevice);
                }
            }
        }

        private class AudioDevice
        {
            public string Id { get; private set; }

            public string MacAddress { get; private set; }

            public string DisplayName { get; private set; }

            public bool Enabled { get; private set; }

            public string DatabaseGuid { get; private set; }

            public DeviceItem DeviceItem { get; set; }

            /// <summary>
            /// AudioN holds an id that names the section "Audio." + id, so Audio2=mic reads its
            /// Device, DisplayName, Enabled and DatabaseGuid keys from the section Audio.mic.
            /// </summary>
            public AudioDevice(string survPro2IniPath, int deviceNumber)
            {
                Id = GetProfileString(survPro2IniPath, "AudioDevices", String.Format(CultureInfo.InvariantCulture, "Audio{0}", deviceNumber), "");
                string section = "Audio." + Id;
                MacAddress = GetProfileString(survPro2IniPath, section, "Device", "0");
                DisplayName = GetProfileString(survPro2IniPath, section, "DisplayName", "");
                // Enabled is case-insensitive on the text YES, so "yes" and "Yes" count but "1"
                // does not.
                Enabled = (GetProfileString(survPro2IniPath, section, "Enabled", "").ToUpperInvariant() == "YES");
                DatabaseGuid = GetProfileString(survPro2IniPath, section, "DatabaseGuid", "");
            }
        }

        private class SpeakerDeviceList
        {
            public List<SpeakerDevice> SpeakerDevices = new List<SpeakerDevice>();

            /// <summary>
            /// Follows the same binding rules as AudioDeviceList, including the first-MAC-match
            /// stop and the unchecked Enabled flag, but reads the SpeakerDevices section and
            /// Speaker1..SpeakerN.
            /// </summary>
            public SpeakerDeviceList(string survPro2IniPath, DeviceList deviceList)
            {
                int noSpeakerDevicesEntry = Convert.ToInt32(GetProfileString(survPro2IniPath, "SpeakerDevices", "NoSpeakerDevices", "0"), CultureInfo.InvariantCulture);
                for (int i = 0; i < noSpeakerDevicesEntry; i++)
                {
                    SpeakerDevice speakerDevice = new SpeakerDevice(survPro2IniPath, i + 1);
                    if (speakerDevice.MacAddress == "0")
                        continue;
                    if (!string.IsNullOrEmpty(speakerDevice.DatabaseGuid))
                    {
                        foreach (Device device in deviceList.Devices)
                        {
                            if (device.MacAddress == speakerDevice.MacAddress)
                            {
                                foreach (DeviceItem item in device.Items)
                                {
                                    if (String.Compare(item.Guid, speakerDevice.DatabaseGuid, true, CultureInfo.InvariantCulture) == 0)
                                    {
                                        speakerDevice.DeviceItem = item;
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                    }
                    if (speakerDevice.DeviceItem != null)
                        SpeakerDevices.Add(speakerDevice);
                }
            }
        }

        private class SpeakerDevice
        {
            public string Id { get; private set; }

            public string MacAddress { get; private set; }

            public string DisplayName { get; private set; }

            public bool Enabled { get; private set; }

            public string DatabaseGuid { get; private set; }

            public DeviceItem DeviceItem { get; set; }

            public SpeakerDevice(string survPro2IniPath, int deviceNumber)
            {
                // SpeakerN holds an id that names the section "Speaker." + id; Enabled follows the
                // same case-insensitive YES rule as audio devices.
                Id = GetProfileString(survPro2IniPath, "SpeakerDevices", String.Format(CultureInfo.InvariantCulture, "Speaker{0}", deviceNumber), "");
                string section = "Speaker." + Id;
                MacAddress = GetProfileString(survPro2IniPath, section, "Device", "0");
                DisplayName = GetProfileString(survPro2IniPath, section, "DisplayName", "");
                Enabled = (GetProfileString(survPro2IniPath, section, "Enabled", "").ToUpperInvariant() == "YES");
                DatabaseGuid = GetProfileString(survPro2IniPath, section, "DatabaseGuid", "");
            }
        }

        /// <summary>
        /// Change the camera, device, microphone, speaker names in the configuration
        /// to be the same as display names in the survpro2.ini file.
        /// </summary>
        /// <param name="configuration">Configuration info from MediaPersistence</param>
        /// <param name="survPro2IniPath">Path to the SmartClient's survpro2.ini file</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Spelling is fine.")]
        public static void ConvertIniFilesToConfigurationInfo(
            IConfigurationInfo configuration,
            string survPro2IniPath)
        {
            // The INI file's folder is the base for relative database paths.
            string appDataFolderName = Path.GetDirectoryName(survPro2IniPath);
            var deviceIds = new List<Guid>();
            // Collects the sources of cameras, microphones and speakers, and is written to the
            // recorder only after all three loops finish.
            var offlineSources = new List<OfflineSourceInfo>();
            var cameraInfos = new List<CameraInfo>();
            var mappingInfos = new List<DeviceMappingInfo>();

            var devices = new DeviceList(survPro2IniPath);
            foreach (Device device in devices.Devices)
            {
                foreach (DeviceItem item in device.Items)
                {
                    // Items flagged VideoUnavailable are skipped as well; the audio and speaker
                    // lists bind to items without this check, so a microphone or speaker can still
                    // be created for an item that has no camera.
                    if (item.IsDisabled || string.IsNullOrWhiteSpace(item.ItemLabel) || item.IsVideoUnavailable)
                        // Disabled cameras, or cameras with names comprised of only space
                        continue;

                    string databasePath = RootedDatabasePath(appDataFolderName, item.DatabasePath, device.MacAddress, item.ItemNumber);
                    var sourceInfo = new OfflineSourceInfo();
                    // A fresh guid is created on each run, so ids differ between conversions;
                    // SourceId is the only link between a camera and its source entry.
                    sourceInfo.SourceId = Guid.NewGuid();
                    sourceInfo.EncryptedPassword = "";
                    // Yields an empty array when the item folder does not exist; the camera is
                    // still added.
                    sourceInfo.SourcePaths = FindSourcePaths(databasePath);
                    sourceInfo.DatabaseType = OfflineDatabaseType.MM025;

                    var cameraInfo = new OfflineCameraInfo();
                    cameraInfo.BrowsableStream = false;
                    cameraInfo.CameraSecurity = new CameraSecurityInfo();
                    cameraInfo.CameraSecurity.Browse = true;
                    cameraInfo.CameraSecurity.ExportAvi = true;
                    cameraInfo.CameraSecurity.ExportDatabase = true;
                    cameraInfo.CameraSecurity.ExportJpeg = true;
                    cameraInfo.CameraSecurity.GetSequences = true;
                    cameraInfo.CameraSecurity.BookmarkView = true;
                    cameraInfo.CameraSecurity.PtzSecurity = new PtzSecurityInfo();
                    cameraInfo.CameraSecurity.SmartSearch = false;
                    // DeviceId is a new guid, not the item Guid from the INI file; the INI guid
                    // appears only in the device mappings below.
                    cameraInfo.DeviceId = Guid.NewGuid();
                    cameraInfo.IpixSettings = item.IPIXInfo;
                    cameraInfo.MaxFPS = 0.0;
                    cameraInfo.Name = item.ItemLabel;
                    cameraInfo.PtzSettings = new PtzInfo();
                    cameraInfo.PtzSettings.Capabilities = new CapabilityInfo[0];
                    cameraInfo.PtzSettings.Presets = new PresetInfo[0];
                    // Requires at least one recorder; indexing an empty Recorders collection
                    // throws before anything is written.
                    cameraInfo.RecorderId = configuration.Recorders[0].RecorderId;
                    cameraInfo.SourceId = sourceInfo.SourceId;

                    deviceIds.Add(cameraInfo.DeviceId);
                    cameraInfos.Add(cameraInfo);

                    // The mapping pairs the INI item Guid with the AudioGuid value, not the new
                    // DeviceId; if either guid fails to parse, the exception is swallowed and only
                    // that mapping is dropped.
                    if (!string.IsNullOrWhiteSpace(item.AudioGuid))
                    {
                        try
                        {
                            var map = new DeviceMappingInfo();
                            map.DeviceA = new Guid(item.Guid);
                            map.DeviceB = new Guid(item.AudioGuid);
                            mappingInfos.Add(map);
                        }
                        catch
                        {
                        }
                    }

                    // Same pairing for the speaker guid, and a parse failure is handled the same
                    // way.
                    if (!string.IsNullOrWhiteSpace(item.SpeakerGuid))
                    {
                        try
                        {
                            var map = new DeviceMappingInfo();
                            map.DeviceA = new Guid(item.Guid);
                            map.DeviceB = new Guid(item.SpeakerGuid);
                            mappingInfos.Add(map);
                        }
                        catch
                        {
                        }
                    }

                    offlineSources.Add(sourceInfo);
                }
            }

            // Both arrays are replaced, not merged, so any cameras already in the configuration
            // are discarded.
            configuration.CameraGroups[0].Cameras = deviceIds.ToArray();
            configuration.Recorders[0].Cameras = cameraInfos.ToArray();

            var microphoneIds = new List<Guid>();
            var microphoneInfos = new List<MicrophoneInfo>();
            var audioDevices = new AudioDeviceList(survPro2IniPath, devices);
            foreach (AudioDevice audioDevice in audioDevices.AudioDevices)
            {
                // The Enabled flag, which the audio list does not filter on, is applied here.
                if (!audioDevice.Enabled)
                    continue;

                // The bound camera item supplies the folder and item number, and its MAC address
                // equals the audio device's by construction, so the microphone's source points to
                // the same files as the camera's but has its own new SourceId.
                string databasePath = RootedDatabasePath(appDataFolderName, audioDevice.DeviceItem.DatabasePath, audioDevice.MacAddress, audioDevice.DeviceItem.ItemNumber);
                var sourceInfo = new OfflineSourceInfo();
                sourceInfo.SourceId = Guid.NewGuid();
                sourceInfo.EncryptedPassword = "";
                sourceInfo.SourcePaths = FindSourcePaths(databasePath);
                sourceInfo.DatabaseType = OfflineDatabaseType.MM025;

                var microphoneInfo = new OfflineMicrophoneInfo();
                microphoneInfo.DeviceId = Guid.NewGuid();
                microphoneInfo.MicrophoneSecurity = new MicrophoneSecurityInfo();
                microphoneInfo.MicrophoneSecurity.Browse = true;
                microphoneInfo.MicrophoneSecurity.GetSequences = true;
                microphoneInfo.MicrophoneSecurity.ExportDatabase = true;
                microphoneInfo.Name = audioDevice.DisplayName;
                microphoneInfo.SourceId = sourceInfo.SourceId;
                microphoneInfo.RecorderId = configuration.Recorders[0].RecorderId;

                microphoneIds.Add(microphoneInfo.DeviceId);
                microphoneInfos.Add(microphoneInfo);

                offlineSources.Add(sourceInfo);
            }

            // The microphone group and recorder arrays are replaced, so earlier entries are lost.
            configuration.MicrophoneGroups[0].Microphones = microphoneIds.ToArray();
            configuration.Recorders[0].Microphones = microphoneInfos.ToArray();

            var speakerIds = new List<Guid>();
            var speakerInfos = new List<SpeakerInfo>();
            var speakerDevices = new SpeakerDeviceList(survPro2IniPath, devices);
            foreach (SpeakerDevice speakerDevice in speakerDevices.SpeakerDevices)
            {
                if (!speakerDevice.Enabled)
                    continue;

                // The speaker source is built the same way and resolves to the bound camera item's
                // folder.
                string databasePath = RootedDatabasePath(appDataFolderName, speakerDevice.DeviceItem.DatabasePath, speakerDevice.MacAddress, speakerDevice.DeviceItem.ItemNumber);
                var sourceInfo = new OfflineSourceInfo();
                sourceInfo.SourceId = Guid.NewGuid();
                sourceInfo.EncryptedPassword = "";
                sourceInfo.SourcePaths = FindSourcePaths(databasePath);
                sourceInfo.DatabaseType = OfflineDatabaseType.MM025;

                var speakerInfo = new OfflineSpeakerInfo();
                speakerInfo.DeviceId = Guid.NewGuid();
                speakerInfo.Name = speakerDevice.DisplayName;
                speakerInfo.RecorderId = configuration.Recorders[0].RecorderId;
                speakerInfo.SpeakerSecurity = new SpeakerSecurityInfo();
                speakerInfo.SpeakerSecurity.Browse = true;
                speakerInfo.SpeakerSecurity.GetSequences = true;
                speakerInfo.SourceId = sourceInfo.SourceId;

                speakerIds.Add(speakerInfo.DeviceId);
                speakerInfos.Add(speakerInfo);

                offlineSources.Add(sourceInfo);
            }

            // The speaker group and recorder arrays are replaced, so earlier entries are lost.
            configuration.SpeakerGroups[0].Speakers = speakerIds.ToArray();
            configuration.Recorders[0].Speakers = speakerInfos.ToArray();

            // The cast in the next statement throws InvalidCastException when the first recorder
            // is not an OfflineRecorderInfo, and every array assigned above stays replaced.
            configuration.DeviceMappings = mappingInfos.ToArray();
            ((OfflineRecorderInfo)configuration.Recorders[0]).OfflineSources = offlineSources.ToArray();
        }

        /// <summary>
        /// Builds the item's media folder as &lt;database path&gt;\&lt;MAC&gt;_&lt;item&gt;; with
        /// dataDirectory C:\Data, databasePath Db, MAC ABC and item 2, the result is
        /// C:\Data\Db\ABC_2, and a rooted databasePath is used unchanged.
        /// </summary>
        private static string RootedDatabasePath(string dataDirectory, string databasePath, string macAddress, int itemNumber)
        {
            if (!Path.IsPathRooted(databasePath))
                // Relative paths are resolved against the ini file's folder
                databasePath = Path.Combine(dataDirectory, databasePath);
            return Path.Combine(databasePath, string.Format(CultureInfo.InvariantCulture, "{0}_{1}", macAddress, itemNumber));
        }

        /// <summary>
        /// Returns the full paths of the media files for one item: first the files matching *.pqz.*
        /// directly in the folder, and only when there are none, files named &lt;folder
        /// name&gt;.PQZ.* in each immediate subdirectory.
        /// </summary>
        private static string[] FindSourcePaths(string databasePath)
        {
            var paths = new List<string>();
            var databaseDirectoryInfo = new DirectoryInfo(databasePath);
            var errors = new List<string>();

            // A missing folder gives an empty array instead of an exception.
            if (databaseDirectoryInfo.Exists)
            {
                FileInfo[] fileInfos = databaseDirectoryInfo.GetFiles("*.pqz.*");
                if (fileInfos.Length == 0)
                {
                    // PQZ files may reside in subdirectories
                    if (databaseDirectoryInfo.Parent != null)
                    {
                        string basename = databaseDirectoryInfo.Name;
                        foreach (DirectoryInfo subDirectory in databaseDirectoryInfo.GetDirectories())
                        {
                            // basename is the MAC_item folder name, so folder ABC_2 matches
                            // ABC_2.PQZ.1 inside any direct subfolder; deeper levels are not
                            // searched.
                            FileInfo[] subDirFileInfos = subDirectory.GetFiles(string.Format(CultureInfo.InvariantCulture, "{0}.PQZ.*", basename));
                            if (subDirFileInfos.Length != 0)
                            {
                                foreach (FileInfo fileInfo in subDirFileInfos)
                                {
                                    paths.Add(fileInfo.FullName);
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        paths.Add(fileInfo.FullName);
                    }
                }
            }
            return paths.ToArray();
        }

        /// <summary>
        /// Reads one value into a 1024-character buffer, and longer values come back truncated by
        /// the API.
        /// </summary>
        private static string GetProfileString(string iniFile, string section, string key, string defaultValue)
        {
            var sb = new StringBuilder(1024);
            uint returnCount = GetPrivateProfileString(section, key, defaultValue, sb, (uint)sb.Capacity, iniFile);
            // A count of zero means nothing was copied, for example when a key exists with an
            // empty value, so that case returns defaultValue just like a missing key.
            if (returnCount > 0)
            {
                return sb.ToString();
            }
            return defaultValue;
        }
    }
}
