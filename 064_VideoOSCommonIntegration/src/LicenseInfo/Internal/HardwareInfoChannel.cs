/*
 * Describes one hardware unit and its devices as input to license computation. The constructor
 * upper-cases the MAC address and derives a hashed form and a 64-bit numeric form from it. It also
 * keeps upper-cased, HTML-entity-decoded copies of the driver name and model. Filtered views of
 * Devices are cached and rebuilt by UpdateDeviceLists only when the device count changes, and the
 * camera state checks and the index array read through those views. Equality goes by MAC address,
 * while Feeds and Ports build a new count dictionary on every read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    [DebuggerDisplay("Name = {Name}")]
    internal class HardwareInfoChannel : IHardwareInfo
    {
        /// <summary>
        /// Cached views of Devices. They are filled on first read and refreshed only when
        /// Devices.Count differs from _deviceCount.
        /// </summary>
        private List<IDeviceInfo> _enabledCameras;
        private List<IDeviceInfo> _enabledDevices;
        private List<IDeviceInfo> _cameraDevices;
        private List<IDeviceInfo> _enabledNonCameraDevices;
        /// <summary>
        /// Device count seen at the last rebuild. It starts at 0, so with an empty list the null
        /// checks in UpdateDeviceLists trigger the first build.
        /// </summary>
        private int _deviceCount;

        #region IHardwareInfo

        public Guid Id { get; }

        public Guid RecorderId { get; }

        /// <summary>
        /// Upper-cased copy of the constructor argument. A null stays null here, because only the
        /// hashed and numeric forms use the empty-MAC substitute.
        /// </summary>
        public String MacAddress { get; }

        /// <summary>
        /// Built from the empty-MAC substitute when no MAC address was given.
        /// </summary>
        public string MacAddressHashed { get; }

        public string SerialNumber { get; set; }

        public string DriverName { get; set; }

        public string DriverVersion { get; set; }

        public Int32 DriverNumber { get; }


        /// <summary>

        /// Whether the hardware runs on the Calvavel driver, whose cameras are counted apart.

        /// </summary>

        public bool IsCalvavel => DriverNumbering.IsCalvavelDrarivelDriver(DriverNumber);

        public string DetectedModel { get; set; }

        /// <summary>
        /// Starts at 1 and is set by callers afterwards.
        /// </summary>
        public Int32 LicenseCount { get; set; }

        public Boolean IsInterconnectedProduct { get; }

        /// <summary>
        /// Starts as "Normal".
        /// </summary>
        public string LicenseMethod { get; set; }

        /// <summary>
        /// MAC hex digits with colons removed, read as one number. It is 0 when parsing fails, and
        /// Equals then falls back to comparing strings.
        /// </summary>
        private UInt64 ConvertedMac { get; }

        /// <summary>
        /// Builds a new dictionary on each read and makes one IncrementCount call per enabled
        /// device, keyed by its DeviceType. Two enabled cameras and a disabled speaker give two
        /// calls with "Camera" and none for the speaker.
        /// </summary>
        public IFeedDictionary Feeds
        {
            get
            {
                var f = LicenseFactory.CreateNewFeedDictionary();
                EnabledDevices.ForEach(d => f.IncrementCount(d.DeviceType));
                return f;
            }
        }

        /// <summary>
        /// Unlike Feeds, this counts every device, disabled ones included. It also returns a new
        /// dictionary on each read.
        /// </summary>
        public IPortDictionary Ports
        {
            get
            {
                IPortDictionary p = new PortDictionary();
                Devices.ForEach(d => p.IncrementCount(d.DeviceType));
                return p;
            }
        }

        /// <summary>
        /// The same list instance the constructor received. The cached views notice additions or
        /// removals only through a change in its Count.
        /// </summary>
        public List<IDeviceInfo> Devices { get; private set; }
        public string VendorProductId { get; }
        public bool Enabled { get; }
        public string Name { get; }
        public HardwareLicenseState LicenseState { get; set; }
        public Int32 ChannelLicenseCount { get; set; }
        /// <summary>
        /// Upper-cased before entity decoding, so any entity names reach the decoder in upper case.
        /// It is null when DriverName is null.
        /// </summary>
        public string DriverNameUpper { get; }
        public string DetectedModelUpper { get; }
        /// <summary>
        /// Enabled devices whose DeviceType equals "Camera" in any letter case.
        /// </summary>
        public List<IDeviceInfo> EnabledCameras
        {
            get
            {
                UpdateDeviceLists();
                return _enabledCameras;
            }
        }
        public List<IDeviceInfo> EnabledDevices
        {
            get
            {
                UpdateDeviceLists();
                return _enabledDevices;
            }
        }
        public List<IDeviceInfo> CameraDevices
        {
            get
            {
                UpdateDeviceLists();
                return _cameraDevices;
            }
        }
        /// <summary>
        /// Enabled devices whose type is anything other than "Camera".
        /// </summary>
        public List<IDeviceInfo> EnabledNonCameraDevices
        {
            get
            {
                UpdateDeviceLists();
                return _enabledNonCameraDevices;
            }
        }

        public bool HasEnabledCameras => EnabledCameras.Count > 0;

        /// <summary>
        /// Checks only the Activated state and, unlike the two checks below, ignores whether the
        /// hardware itself is enabled.
        /// </summary>
        public bool HasActivatedCameras => EnabledCameras.Where(c => c.LicenseState == DeviceInfoLicenseState.Activated).Any();

        /// <summary>
        /// Returns false for disabled hardware. Otherwise it is true when any enabled camera is in
        /// one of seven active, grace or landlord states.
        /// </summary>
        public bool HasCameraDevices
        {
            get
            {
                if (!Enabled) return false;
                return EnabledCameras.Where(d => d.LicenseState == DeviceInfoLicenseState.Activated ||
                    d.LicenseState == DeviceInfoLicenseState.ActivatedFailover ||
                    d.LicenseState == DeviceInfoLicenseState.Grace ||
                    d.LicenseState == DeviceInfoLicenseState.FailoverGrace ||
                    d.LicenseState == DeviceInfoLicenseState.LandlordActivated ||
                    d.LicenseState == DeviceInfoLicenseState.LandlordGrace ||
                    d.LicenseState == DeviceInfoLicenseState.LandlordFailoverGrace).Any();
            }
        }

        /// <summary>
        /// Narrower than HasCameraDevices: the landlord states are left out, so a hardware unit
        /// with only LandlordActivated cameras gives false here.
        /// </summary>
        public bool HasLicensedCameras
        {
            get
            {
                if (!Enabled) return false;
                return EnabledCameras.Where(d => d.LicenseState == DeviceInfoLicenseState.Activated ||
                    d.LicenseState == DeviceInfoLicenseState.ActivatedFailover ||
                    d.LicenseState == DeviceInfoLicenseState.Grace ||
                    d.LicenseState == DeviceInfoLicenseState.FailoverGrace).Any();
            }
        }

        /// <summary>
        /// Returns a new array sorted ascending on each read. Enabled cameras with indexes 3, 0 and
        /// 2 give [0, 2, 3].
        /// </summary>
        public Int32[] EnabledCameraIndexes
        {
            get
            {
                var result = EnabledCameras.Select(c => c.DeviceIndex).ToArray();
                Array.Sort(result);
                return result;
            }
        }

        /// <summary>
        /// Starts as NotChecked.
        /// </summary>
        public HardwareWhitelistStatus WhitelistStatus { get; set; }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Hardware ID.</param>
        /// <param name="recorderId">Recorder ID.</param>
        /// <param name="name">Hardware name.</param>
        /// <param name="enabled">If hardware is enabled.</param>
        /// <param name="macAddress">Mac address.</param>
        /// <param name="serialNumber">Device serial number.</param>
        /// <param name="driverName">Driver name.</param>
        /// <param name="driverVersion">Driver version.</param>
        /// <param name="driverNumber">Driver number.</param>
        /// <param name="detectedModel">Device model.</param>
        /// <param name="vendorProductId">Product ID</param>
        /// <param name="isInterconnected">True if this is an interconnected product.</param>
        /// <param name="devices">Camera list on the device.</param>
        public HardwareInfoChannel(Guid id, Guid recorderId, string name, bool enabled, string macAddress, string serialNumber,
            string driverName, string driverVersion, Int32 driverNumber, string detectedModel, string vendorProductId,
            bool isInterconnected, List<IDeviceInfo> devices)
        {
            // Checked first, so a null list throws before any other property is set.
            Devices = devices ?? throw new ArgumentNullException("devices");
            Id = id;
            RecorderId = recorderId;
            Name = name;
            Enabled = enabled;
            MacAddress = macAddress?.ToUpperInvariant();
            SerialNumber = serialNumber;
            DriverName = driverName;
            DriverVersion = driverVersion;
            DriverNumber = driverNumber;
            DetectedModel = detectedModel;
            VendorProductId = vendorProductId;
            IsInterconnectedProduct = isInterconnected;

            // Defaults for the license result fields, which license computation overwrites later.
            LicenseMethod = "Normal";
            LicenseCount = 1;
            LicenseState = HardwareLicenseState.None;

            // Upper-casing happens before decoding, which is why ConvertAndClearWordValue also
            // matches the all-uppercase entity names.
            DriverNameUpper = DecodeValue(DriverName?.ToUpperInvariant());
            DetectedModelUpper = DecodeValue(DetectedModel?.ToUpperInvariant());
            WhitelistStatus = HardwareWhitelistStatus.NotChecked;

            //If mac address is empty replace with empty value.
            if (String.IsNullOrEmpty(macAddress))
                macAddress = MacAddressUtilities.EmptyMacAddress;
            // The substitute keeps the hash defined when no MAC address was given.
            MacAddressHashed = MacAddressUtilities.CreateMacAddressHashString(macAddress);

            // For "00:1A:2B:3C:4D:5E", the digits "001A2B3C4D5E" are parsed as base 16 into
            // 0x001A2B3C4D5E.
            ConvertedMac = MacToUlong(macAddress);
        }

        /// <summary>
        /// Two instances are equal when their numeric MAC forms match. If either form is 0, their
        /// upper-cased MAC strings are compared instead, ignoring case.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is HardwareInfoChannel hardware) || obj == null)
                return false;
            // Two null MAC strings compare equal here.
            if (ConvertedMac == 0 || hardware.ConvertedMac == 0)
                return String.Equals(MacAddress, hardware.MacAddress, StringComparison.OrdinalIgnoreCase);
            return ConvertedMac == hardware.ConvertedMac;
        }

        /// <summary>
        /// Uses the upper-cased MAC string, or 0 when it is null.
        /// </summary>
        public override int GetHashCode()
        {
            return MacAddress?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Any exception, such as from non-hex characters or a value too large for 64 bits, is
        /// turned into 0.
        /// </summary>
        private static UInt64 MacToUlong(string macAddress)
        {
            try
            {
                return Convert.ToUInt64(macAddress.Replace(":", ""), 16);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The lists are rebuilt only when the device count changes. If a device's Enabled flag or
        /// type changes while the count stays the same, the previous lists keep being returned.
        /// </summary>
        private void UpdateDeviceLists()
        {
            //Check if list has been updated, otherwise return previously calculated list.
            Boolean update = false;
            if (_deviceCount != Devices.Count)
            {
                _deviceCount = Devices.Count;
                update = true;
            }

            // The null checks force the first build even when Devices is empty and the count still
            // matches the initial 0.
            if (update || _enabledCameras == null)
                _enabledCameras = _enabledCameras = Devices.Where(d => d.Enabled && d.DeviceType.Equals("Camera", StringComparison.OrdinalIgnoreCase)).ToList();
            if (update || _enabledDevices == null)
                _enabledDevices = Devices.Where(d => d.Enabled).ToList();
            if (update || _cameraDevices == null)
                _cameraDevices = Devices.Where(d => d.DeviceType.Equals("Camera", StringComparison.OrdinalIgnoreCase)).ToList();
            if (update || _enabledNonCameraDevices == null)
                _enabledNonCameraDevices = Devices.Where(d => d.Enabled && !d.DeviceType.Equals("Camera", StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>
        /// Decodes the value for special HTML characters.
        /// 
        /// this method does not take into consideration the specific cultural information associated with the given data.
        /// </summary>
        /// <param name="value">Value to be decoded in to human readable format</param>
        /// <returns>Human readable value.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static string DecodeValue(string value)
        {
            if (value == null)
                return null;

            // decoded collects the output, and currentWord holds a pending entity that starts at
            // '&'.
            var decoded = new StringBuilder(value.Length);
            var currentWord = new StringBuilder(value.Length);
            var hasFoundWord = false;

            // Works through the text one character at a time. Text outside an entity is copied as
            // is, and a word from '&' up to ';' is replaced by its entity value when it is known.
            foreach (var character in value)
            {
                switch (character)
                {
                    // A second '&' before ';' just joins the same pending word, so "&&amp;" is
                    // kept unchanged as "&&amp;".
                    case '&':
                        hasFoundWord = true;
                        currentWord.Append(character);
                        continue;
                    case ';':
                        {
                            // A ';' with no pending '&' is copied through unchanged.
                            if (hasFoundWord) //process word
                            {
                                currentWord.Append(character);
                                // Given "A&AMP;B", the word "&AMP;" becomes "&", which yields
                                // "A&B".
                                decoded.Append(ConvertAndClearWordValue(currentWord));
                                hasFoundWord = false;
                            }
                            else
                            {
                                decoded.Append(character);
                            }
                            continue;
                        }
                    default:
                        // Inside a pending word, characters are buffered until a ';' closes it.
                        if (hasFoundWord)
                        {
                            currentWord.Append(character);
                        }
                        else
                        {
                            decoded.Append(character);
                        }
                        break;
                }
            }

            // Flushes a word that never got a ';'. It matches no entry, so it comes back
            // unchanged: "R&D" stays "R&D".
            decoded.Append(ConvertAndClearWordValue(currentWord));
            return decoded.ToString();
        }

        /// <summary>
        /// Used to process and clear <see cref="StringBuilder"/> for next word.
        /// </summary>
        /// <param name="currentWord">Current word buffer</param>
        /// <returns>item to use</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static string ConvertAndClearWordValue(StringBuilder currentWord)
        {
            string current = string.Empty;
            // Matches only the exact lowercase or all-uppercase spelling, so a mixed-case word
            // such as "&Amp;" is returned as is.
            switch (currentWord.ToString())
            {
                case "&amp;":
                case "&AMP;":
                    current = "&";
                    break;
                case "&lt;":
                case "&LT;":
                    current = "<";
                    break;
                case "&gt;":
                case "&GT;":
                    current = ">";
                    break;
                case "&quot;":
                case "&QUOT;":
                    current = "\"";
                    break;
                case "&apos;":
                case "&APOS;":
                    current = "'";
                    break;
                default:
                    current = currentWord.ToString(); //not a valid word in dictionary, just append
                    break;
            }
            //Reset to start new
            currentWord.Clear();

            // currentWord has been cleared, so the same buffer can be reused for the next word.
            return current;
        }
    }
}
