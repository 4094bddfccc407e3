/*
 * Wraps one DriverSettings object and gives typed read and write access to a few values in its
 * "hardware" section, each looked up by a Definition.TypeReferenceIds member turned into a string.
 * Getters return the stored text as is, the MAC address in upper case, yes/no flags as booleans,
 * or the HTTPS port parsed to an int. Setters reject null and write back through UpdateByTypeId.
 * Every property goes through the same _driverSettings instance, so writes are seen by later reads
 * on this object.
 */
namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Utilities for getting DeviceSettings originated from a Device read from hardware can be read via<see cref="IDeviceConfigurationProvider.GetConfiguration"/>
    /// described in the VideoOs.Common.Hardware.ResourceDictionary-file
    /// Note that this class is mostly useful from server side when the DeviceSettings are used when constructing or updating VMS hardware entities.
    /// </summary>
    public class HardwareSettingUtilities
    {
        /// <summary>
        /// Builds a new DriverSettings from settingsXml, and this instance is its only holder.
        /// </summary>
        public HardwareSettingUtilities(string settingsXml)
        {
            _driverSettings = new DriverSettings(settingsXml);
        }
        /// <summary>
        /// Keeps the caller's DriverSettings reference, so setters here change that same object and
        /// the caller's own later edits are seen here.
        /// </summary>
        public HardwareSettingUtilities(DriverSettings settings)
        {
            _driverSettings = settings;
        }

        public string MacAddress
        {
            get
            {
                string value = _driverSettings.GetValueByTypeId(
                    "hardware", Definition.TypeReferenceIds.MacAddress.ToString());
                // A missing value passes through as null instead of reaching ToUpperInvariant and
                // throwing.
                if (value == null)
                {
                    return value;
                }
                // Invariant casing avoids culture rules, so "00:1a:2b" always becomes "00:1A:2B".
                return value.ToUpperInvariant(); // Always return MAC address in uppercase.
            }
            set
            {
                // A null is never written, so a value can be changed here but never cleared.
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }
                _driverSettings.UpdateByTypeId(
                    "hardware", Definition.TypeReferenceIds.MacAddress.ToString(), value.ToString());
            }
        }
        public string SerialNumber
        {
            get{
                // Returned as stored, with no case change, and null when the setting is absent.
                return _driverSettings.GetValueByTypeId(
                    "hardware", Definition.TypeReferenceIds.SerialNumber.ToString());
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }
                _driverSettings.UpdateByTypeId(
                    "hardware", Definition.TypeReferenceIds.SerialNumber.ToString(), value.ToString());
            }
        }
        public string FirmwareVersion
        {
            get
            {
                // Returned as stored, and null when the setting is absent.
                return _driverSettings.GetValueByTypeId(
                    "hardware", Definition.TypeReferenceIds.FirmwareVersion.ToString());
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }
                _driverSettings.UpdateByTypeId(
                    "hardware", Definition.TypeReferenceIds.FirmwareVersion.ToString(), value.ToString());
            }
        }
        public bool HardwarePasswordChangeSupported
        {
            get
            {
                string value =  _driverSettings.GetValueByTypeId(
                    "hardware", Definition.TypeReferenceIds.PasswordChangeSupported.ToString());
                // No semantics have been defined for spelling case/spelling variants, but conventions has been to require "yes".
                return string.Equals(value, "yes", System.StringComparison.OrdinalIgnoreCase);
            }
        }
        public bool HttpsEnabled
        {
            get
            {
                string value = _driverSettings.GetValueByTypeId(
                    "hardware", Definition.TypeReferenceIds.HttpsEnabled.ToString());
                // A null or missing value and any text other than "yes" in any casing give false:
                // "YES" gives true, while "true" or "1" give false.
                return string.Equals(value, "yes", System.StringComparison.OrdinalIgnoreCase);
            }
        }
        public int? HttpsPort
        {
            get
            {
                string value = _driverSettings.GetValueByTypeId(
                    "hardware", Definition.TypeReferenceIds.HttpsPort.ToString());

                int val;
                // TryParse fails on null, empty or non-integer text, so all of those give null,
                // while "443" gives 443.
                if (int.TryParse(value, out val))
                {
                    return val;
                }

                return null;
            }
        }

        /// <summary>
        /// The single store behind every property, set once by whichever constructor ran.
        /// </summary>
        private DriverSettings _driverSettings;
    }
}
