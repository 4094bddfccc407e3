/*
 * Holds the licensing data objects exposed through the licensing interfaces: per-hardware records
 * with their devices, port counters, system totals, license properties and replacement limits.
 * HardwareInfo normalizes its input at construction, upper-casing the MAC address, driver and
 * model, decoding XML entities in the upper-cased names, and hashing and numerically parsing the
 * MAC. It also caches filtered device lists that it rebuilds when the device count changes.
 * PortDictionary accumulates named counts, creating a Port on first use, and ReplacementLimit
 * turns a percentage bounded by a minimum and maximum into a replacement camera limit.
 */
namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using VideoOS.Common.Interfaces.Licensing;
    using VideoOS.Licensing;

    /// <summary>
    /// Holder of system-wide counts; the constructor sets three of them, and CalvavelCameraCount
    /// stays 0 until assigned.
    /// </summary>
    internal class TotalLicense : ITotalLicense
    {
        public TotalLicense(int hardwareCount, int cameraCount, int interconnectedCameraCount)
        {
            HardwareCount = hardwareCount;
            CameraCount = cameraCount;
            ICPCameraCount = interconnectedCameraCount;
        }

        public int HardwareCount
        {
            get;
            set;
        }

        public int CameraCount
        {
            get;
            set;
        }

        public int ICPCameraCount
        {
            get;
            set;
        }

        public int CalvavelCameraCount
        {
            get;
            set;
        }
    }

    [DebuggerDisplay("Name = {Name}")]
    internal class HardwareInfo : IHardwareInfo
    {
        /// <summary>
        /// Filtered views of Devices cached by UpdateDeviceLists; each is null until a list
        /// property is first read.
        /// </summary>
        private List<IDeviceInfo> _enabledCameras;
        private List<IDeviceInfo> _enabledDevices;
        private List<IDeviceInfo> _cameraDevices;
        private List<IDeviceInfo> _enabledNonCameraDevices;
        /// <summary>
        /// Device count seen at the last rebuild; it starts at 0, so a record with no devices
        /// relies on the null checks to build its empty lists.
        /// </summary>
        private int _deviceCount;

        public HardwareInfo(
            Guid id,
            Guid recorderId,
            string name,
            bool enabled,
            string macAddress,
            string serialNumber,
            string driverName,
            string driverVersion,
            int driverNumber,
            string detectedModel,
            string vendorProductId,
            bool isInterconnected,
            List<IDeviceInfo> devices)
        {
            // Devices is checked first, so a null list throws before any other property is set.
            this.Devices = devices ?? throw new ArgumentNullException(nameof(devices));

            this.Id = id;
            this.RecorderId = recorderId;
            this.Name = name;
            this.Enabled = enabled;

            // The stored address is upper-cased and null stays null, while the hash and numeric
            // form below use the address as passed, with a null or empty one replaced by
            // MacAddressUtilities.EmptyMacAddress.
            this.MacAddress = macAddress?.ToUpperInvariant();
            this.SerialNumber = serialNumber;
            this.DriverName = driverName;
            this.DriverVersion = driverVersion;
            this.DetectedModel = detectedModel;
            this.DriverNumber = driverNumber;
            this.VendorProductId = vendorProductId;

            this.IsInterconnectedProduct = isInterconnected;

            // Every record starts as "Normal" with one license and NotChecked states; LicenseCount
            // is the value HardwareDictionary.GetLicenseCount sums per address.
            this.LicenseMethod = "Normal";
            this.LicenseCount = 1;

            this.Feeds = LicenseFactory.CreateNewFeedDictionary();
            this.Ports = new PortDictionary();

            this.LicenseState = HardwareLicenseState.NotChecked;
            // The upper-cased driver and model names have XML entities turned back into
            // characters, in either case, e.g. "A&AMP;B" becomes "A&B".
            this.DriverNameUpper = DecodeValue(this.DriverName?.ToUpperInvariant());
            this.DetectedModelUpper = DecodeValue(this.DetectedModel?.ToUpperInvariant());

            this.WhitelistStatus = HardwareWhitelistStatus.NotChecked;

            if (string.IsNullOrEmpty(macAddress))
            {
                macAddress = MacAddressUtilities.EmptyMacAddress;
            }

            this.MacAddressHashed = MacAddressUtilities.CreateMacAddressHashString(macAddress);
            this.ConvertedMac = MacToUlong(macAddress);
        }

        public Guid Id { get; }

        public Guid RecorderId { get; }

        public string MacAddress { get; }

        public string MacAddressHashed { get; }

        public string SerialNumber { get; set; }

        public string DriverName { get; set; }

        public string DriverVersion { get; set; }

        public int DriverNumber { get; }


        /// <summary>

        /// Whether the hardware runs on the Calvavel driver, whose cameras are counted apart.

        /// </summary>

        public bool IsCalvavel => DriverNumbering.IsCalvavelDrarivelDriver(DriverNumber);

        public string DetectedModel { get; set; }

        public int LicenseCount { get; set; }

        public bool IsInterconnectedProduct { get; }

        public string LicenseMethod { get; set; }

        /// <summary>
        /// Numeric form of the MAC used by Equals; 0 when the address could not be parsed as
        /// hexadecimal.
        /// </summary>
        private ulong ConvertedMac { get; }

        public IFeedDictionary Feeds { get; private set; }

        public IPortDictionary Ports { get; private set; }

        public List<IDeviceInfo> Devices { get; private set; }

        public string VendorProductId { get; }

        public bool Enabled { get; }

        public string Name { get; }

        public HardwareLicenseState LicenseState { get; set; }

        public int ChannelLicenseCount { get; set; }

        public string DriverNameUpper { get; }

        public string DetectedModelUpper { get; }

        /// <summary>
        /// Each list property first calls UpdateDeviceLists and then returns the cached list
        /// instance itself, so changes a caller makes to it are seen by later reads until the next
        /// rebuild.
        /// </summary>
        public List<IDeviceInfo> EnabledCameras
        {
            get
            {
                this.UpdateDeviceLists();

                return _enabledCameras;
            }
        }

        public List<IDeviceInfo> EnabledDevices
        {
            get
            {
                this.UpdateDeviceLists();

                return _enabledDevices;
            }
        }

        public List<IDeviceInfo> CameraDevices
        {
            get
            {
                this.UpdateDeviceLists();

                return _cameraDevices;
            }
        }

        public List<IDeviceInfo> EnabledNonCameraDevices
        {
            get
            {
                this.UpdateDeviceLists();

                return _enabledNonCameraDevices;
            }
        }

        public bool HasEnabledCameras => this.EnabledCameras.Count > 0;

        /// <summary>
        /// Unlike HasCameraDevices and HasLicensedCameras, this does not check the hardware's own
        /// Enabled flag.
        /// </summary>
        public bool HasActivatedCameras => this.EnabledCameras.Where(c => c.LicenseState == DeviceInfoLicenseState.Activated).Any();

        /// <summary>
        /// True only for enabled hardware with at least one enabled camera in one of the seven
        /// listed states, which include the referenced ones; HasLicensedCameras accepts just four
        /// of them.
        /// </summary>
        public bool HasCameraDevices
        {
            get
            {
                if (!this.Enabled)
                {
                    return false;
                }

                return this.EnabledCameras.Where(d =>
                    {
                        return (d.LicenseState == DeviceInfoLicenseState.Manual ||
                                d.LicenseState == DeviceInfoLicenseState.Activated ||
                                d.LicenseState == DeviceInfoLicenseState.Trial ||
                                d.LicenseState == DeviceInfoLicenseState.Referenced ||
                                d.LicenseState == DeviceInfoLicenseState.Extracted ||
                                d.LicenseState == DeviceInfoLicenseState.HardReferenced ||
                                d.LicenseState == DeviceInfoLicenseState.HardReferencedNotExtracted);
                    }).Any();
            }
        }

        public bool HasLicensedCameras
        {
            get
            {
                if (!this.Enabled)
                {
                    return false;
                }

                return this.EnabledCameras.Where(d =>
                    {
                        return (d.LicenseState == DeviceInfoLicenseState.Manual ||
                                d.LicenseState == DeviceInfoLicenseState.Activated ||
                                d.LicenseState == DeviceInfoLicenseState.Trial ||
                                d.LicenseState == DeviceInfoLicenseState.Extracted);
                    }).Any();
            }
        }

        /// <summary>
        /// Device indexes of this record's enabled cameras, sorted ascending with repeats kept;
        /// HardwareDictionary.EnabledCameraIndexes merges these across all records under one
        /// address.
        /// </summary>
        public int[] EnabledCameraIndexes
        {
            get
            {
                int[] enabledCameraIndexes = EnabledCameras.Select(c => c.DeviceIndex).ToArray();
                Array.Sort(enabledCameraIndexes);

                return enabledCameraIndexes;
            }
        }

        public HardwareWhitelistStatus WhitelistStatus { get; set; }

        public override bool Equals(object obj)
        {
            var hardware = obj as HardwareInfo;
            if (obj == null || hardware == null)
            {
                return false;
            }

            // When either MAC parsed to 0, the addresses are compared as strings ignoring case;
            // otherwise numerically, so "00:1a:2b:3c:4d:5e" and "001A2B3C4D5E" are equal.
            if ((this.ConvertedMac == 0) || (hardware.ConvertedMac == 0))
            {
                return string.Equals(this.MacAddress, hardware.MacAddress, StringComparison.OrdinalIgnoreCase);
            }

            return this.ConvertedMac == hardware.ConvertedMac;
        }

        public override int GetHashCode()
        {
            // Hashes the upper-cased address string, or 0 when it is null.
            return this.MacAddress?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Converts hexadecimal MAC string into its ulong equivalent
        /// </summary>
        /// <param name="macAddress">Hexadecimal mac string</param>
        /// <returns>ulong equivalent to the conversion, 0 if conversion fails</returns>
        private static ulong MacToUlong(string macAddress)
        {
            try
            {
                // Colons are removed and the rest parsed as base 16, e.g. "00:1A:2B:3C:4D:5E"
                // becomes 0x001A2B3C4D5E; dashes, other separators, more than 16 digits or a null
                // input throw, and any exception yields 0.
                return Convert.ToUInt64(macAddress.Replace(":", string.Empty), 16);
            }
            catch
            {
                return 0;
            }
        }

        private void UpdateDeviceLists()
        {
            bool update = false;
            // Only a change in Devices.Count triggers a rebuild; edits that keep the count, such
            // as replacing a device or toggling its Enabled flag, leave the cached lists as they
            // were.
            if (_deviceCount != this.Devices.Count)
            {
                _deviceCount = this.Devices.Count;
                update = true;
            }

            if (update || _enabledCameras == null)
            {
                // A camera is a device whose DeviceType equals "Camera" ignoring case; a null
                // DeviceType throws here.
                _enabledCameras = _enabledCameras = this.Devices.Where(d => d.Enabled && d.DeviceType.Equals("Camera", StringComparison.OrdinalIgnoreCase)).ToList();
            }

            if (update || _enabledDevices == null)
            {
                _enabledDevices = this.Devices.Where(d => d.Enabled).ToList();
            }

            if (update || _cameraDevices == null)
            {
                _cameraDevices = this.Devices.Where(d => d.DeviceType.Equals("Camera", StringComparison.OrdinalIgnoreCase)).ToList();
            }

            if (update || _enabledNonCameraDevices == null)
            {
                _enabledNonCameraDevices = this.Devices.Where(d => d.Enabled && !d.DeviceType.Equals("Camera", StringComparison.OrdinalIgnoreCase)).ToList();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static string DecodeValue(string value)
        {
            if (value == null)
            {
                return value;
            }

            StringBuilder returnString = new StringBuilder(value.Length);
            StringBuilder currentWord = new StringBuilder(value.Length);
            // afterAmp is true between an '&' and the next ';'; characters in that span collect in
            // currentWord instead of the output.
            bool afterAmp = false;
            foreach (char character in value)
            {
                // A further '&' inside an open word is appended to it, so "&&AMP;" comes out
                // unchanged as one unmatched word.
                if (character == '&')
                {
                    afterAmp = true;
                    currentWord.Append(character);
                    continue;
                }

                // A ';' outside a word is copied through as is.
                if (character == ';')
                {
                    if (afterAmp)
                    {
                        currentWord.Append(character);
                        // The finished word becomes its character when it is a known entity and is
                        // otherwise copied verbatim; e.g. "X&LT;Y" gives "X<Y", while "&NBSP;"
                        // stays as written.
                        returnString.Append(ConvertAndClearWordValue(currentWord));
                        afterAmp = false;
                    }
                    else
                    {
                        returnString.Append(character);
                    }

                    continue;
                }

                if (afterAmp)
                {
                    currentWord.Append(character);
                }
                else
                {
                    returnString.Append(character);
                }
            }

            // Flushes a word left open at the end, so "R&D" keeps "&D" and returns "R&D".
            returnString.Append(ConvertAndClearWordValue(currentWord));
            return returnString.ToString();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static string ConvertAndClearWordValue(StringBuilder currentWord)
        {
            string result = string.Empty;
            // Only all-lower-case or all-upper-case entity spellings match; mixed case such as
            // "&Amp;" falls to the default and is kept.
            switch (currentWord.ToString())
            {
                case "&amp;":
                case "&AMP;":
                    result = "&";
                    break;
                case "&lt;":
                case "&LT;":
                    result = "<";
                    break;
                case "&gt;":
                case "&GT;":
                    result = ">";
                    break;
                case "&quot;":
                case "&QUOT;":
                    result = "\"";
                    break;
                case "&apos;":
                case "&APOS;":
                    result = "'";
                    break;
                default:
                    result = currentWord.ToString();
                    break;
            }

            // Clearing lets DecodeValue reuse the same builder for its next word.
            currentWord.Clear();
            return result;
        }
    }

    /// <summary>
    /// Named counter whose Name is fixed after construction, while PortDictionary raises Count in
    /// place.
    /// </summary>
    internal class Port : IPort
    {
        public Port(string name, int count)
        {
            this.Name = name;
            this.Count = count;
        }

        public string Name { get; private set; }

        public int Count { get; set; }
    }

    [Serializable]
    internal sealed class PortDictionary : Dictionary<string, IPort>, IPortDictionary
    {
        public PortDictionary()
        {
        }

        /// <summary>
        /// Restores the base entries during deserialization; the class adds no other state.
        /// </summary>
        private PortDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Increments the count for a feed type.
        /// </summary>
        /// <param name="feedType">Type of the feed.</param>
        /// <param name="count">The number.</param>
        public void IncrementCount(string feedType, int count)
        {
            if (feedType == null)
            {
                throw new ArgumentNullException("feedType");
            }

            // The first use of a name creates a Port seeded with count, and later calls add to it,
            // so IncrementCount("x", 2) followed by IncrementCount("x") leaves Count at 3.
            if (!ContainsKey(feedType))
            {
                Add(feedType, new Port(feedType, count));
            }
            else
            {
                this[feedType].Count += count;
            }
        }

        /// <summary>
        /// Increments the count for a feed type.
        /// </summary>
        /// <param name="feedType">Type of the feed.</param>
        public void IncrementCount(string feedType)
        {
            this.IncrementCount(feedType, 1);
        }
    }

    /// <summary>
    /// Maps recorder ids to byte arrays and adds nothing beyond the constructors that serialization
    /// needs.
    /// </summary>
    [Serializable]
    internal sealed class RecordersRequiringLicenseUpdateDictionary : Dictionary<Guid, byte[]>, IRecordersRequiringLicenseUpdateDictionary
    {
        public RecordersRequiringLicenseUpdateDictionary()
        {
        }

        private RecordersRequiringLicenseUpdateDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// A license property.
    /// </summary>
    internal class LicenseProperty : ILicenseProperty
    {
        public LicenseProperty(string propertyType, string name, string value)
        {
            this.PropertyType = propertyType;
            this.Name = name;
            this.Value = value;
        }

        public string PropertyType
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Represents OEM replacement parameters.
    /// </summary>
    internal class ReplacementLimit : IReplacementLimit
    {
        /// <summary>
        /// With every value zero, CalculateTotalReplacementLimit returns 0 for any camera count.
        /// </summary>
        public ReplacementLimit()
        {
            this.Minimum = 0;
            this.Maximum = 0;
            this.Percentage = 0;
        }

        public ReplacementLimit(int minimum, int maximum, int percentage)
        {
            this.Minimum = minimum;
            this.Maximum = maximum;
            this.Percentage = percentage;
        }

        /// <summary>
        /// Gets or sets the minimum allowed OEM replacement camera license count.
        /// </summary>
        public int Minimum { get;  set; }

        /// <summary>
        /// Gets or sets the maximum allowed OEM replacement camera license count.
        /// </summary>
        public int Maximum { get;  set; }

        /// <summary>
        /// Gets or sets the percent of total cameras at which OEM replacement cameras are allowed.
        /// </summary>
        public int Percentage { get; set; }

        /// <summary>
        /// Calculates the total limit that OEM replacement cameras will be considered in the license check against the system.
        /// </summary>
        /// <param name="totalCameraCount">Total camera count including OEM replacement cameras and standard cameras</param>
        /// <returns>OEM replacement camera limit</returns>
        public int CalculateTotalReplacementLimit(int totalCameraCount)
        {
            // A Percentage of exactly 100 means no limit, and Minimum and Maximum are ignored.
            if (this.Percentage == 100)
            {
                return int.MaxValue;
            }

            // Example: Percentage 10, Minimum 2, Maximum 20 and 57 cameras give floor(5.7) = 5,
            // which stays 5; with 10 cameras the result is 1, which is raised to the Minimum of 2.
            // If Minimum exceeds Maximum, Minimum is returned.
            int maxAmountBasedOnPercent = Convert.ToInt32(Math.Floor(this.Percentage / 100.0 * totalCameraCount));
            return Math.Max(this.Minimum, Math.Min(maxAmountBasedOnPercent, this.Maximum));
        }
    }
}
