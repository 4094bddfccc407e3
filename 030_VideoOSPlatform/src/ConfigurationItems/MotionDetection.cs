/*
 * Typed view of a motion detection configuration item. Each property maps to one named property on
 * the inherited Wrapper. Strings pass straight through, while booleans and integers are stored as
 * text and parsed on read, falling back to false or 0 when the text does not parse. Every setter
 * marks the wrapper dirty after writing. Properties ending in Values return the enumeration values
 * the wrapper reports for the matching string property, such as ProcessTime or GridSize.
 */
using System.Globalization;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    [ExcludeFromCodeCoverage]
    public class MotionDetection : IConfigurationItem
    {
        public MotionDetection(ServerId serverId, ConfigurationItem motionDetection) : base(serverId, motionDetection) {}

        public MotionDetection(ServerId serverId, string path) : base(serverId, path) {}

        public MotionDetection(FQID fqid) : base(fqid) {}

        /// <summary>
        /// Unlike the other settings, the on/off state lives on the item's EnableProperty rather
        /// than in a named property, so it is read and written there directly.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return (Wrapper.ConfigurationItem.EnableProperty.Enabled);
            }
            set
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                Wrapper.IsDirty = true;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }
        
        /// <summary>
        /// Written as bool.ToString(), that is "True" or "False". bool.TryParse accepts those
        /// case-insensitively, so the value round-trips; anything else, including null, reads as
        /// false.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool ManualSensitivityEnabled
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("ManualSensitivityEnabled");
                bool returnValue = false;
                if (bool.TryParse(value, out returnValue))
                    return returnValue;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ManualSensitivityEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Written with the invariant culture, so 42 becomes "42". A stored value that int.TryParse
        /// rejects, such as "" or "abc", reads as 0, so a result of 0 cannot be told apart from a
        /// bad value.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int ManualSensitivity
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("ManualSensitivity");
                int returnValue = 0;
                if (int.TryParse(value, out returnValue))
                    return returnValue;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("ManualSensitivity", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Parsed and written the same way as ManualSensitivity. No range is enforced here, so any
        /// int is stored as given.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Threshold
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("Threshold");
                int returnValue = 0;
                if (int.TryParse(value, out returnValue))
                    return returnValue;
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("Threshold", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Uses the same "True"/"False" storage and false fallback as ManualSensitivityEnabled.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool KeyframesOnly
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("KeyframesOnly");
                bool returnValue = false;
                if (bool.TryParse(value, out returnValue))
                    return returnValue;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("KeyframesOnly", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Fetched from the wrapper on every read. This class never checks a ProcessTime value
        /// against this dictionary before writing it.
        /// </summary>
        public Dictionary<string, string> ProcessTimeValues
        {
            get { return Wrapper.GetEnumValues("ProcessTime"); }
        }

        /// <summary>
        /// Passed through as a raw string in both directions, with no parsing or validation here.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ProcessTime
        {
            get
            {
                return Wrapper.GetPropertyValue("ProcessTime");
            }
            set
            {
                Wrapper.SetPropertyValue("ProcessTime", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Enumeration values the wrapper reports for "DetectionMethod". The DetectionMethod setter
        /// does not consult them.
        /// </summary>
        public Dictionary<string, string> DetectionMethodValues
        {
            get { return Wrapper.GetEnumValues("DetectionMethod"); }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DetectionMethod
        {
            get
            {
                return Wrapper.GetPropertyValue("DetectionMethod");
            }
            set
            {
                Wrapper.SetPropertyValue("DetectionMethod", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// A boolean stored as "True"/"False" text; a missing or unparsable value reads as false.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool GenerateMotionMetadata
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("GenerateMotionMetadata");
                bool returnValue = false;
                if (bool.TryParse(value, out returnValue))
                    return returnValue;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("GenerateMotionMetadata", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Same boolean handling. The regions themselves are kept separately in the ExcludeRegions
        /// string.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool UseExcludeRegions
        {
            get
            {
                string value;
                value = Wrapper.GetPropertyValue("UseExcludeRegions");
                bool returnValue = false;
                if (bool.TryParse(value, out returnValue))
                    return returnValue;
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("UseExcludeRegions", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Enumeration values the wrapper reports for "GridSize", fetched again on every read.
        /// </summary>
        public Dictionary<string, string> GridSizeValues
        {
            get { return Wrapper.GetEnumValues("GridSize"); }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GridSize
        {
            get
            {
                return Wrapper.GetPropertyValue("GridSize");
            }
            set
            {
                Wrapper.SetPropertyValue("GridSize", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Kept as an opaque string. This class neither parses it nor relates it to GridSize.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ExcludeRegions
        {
            get
            {
                return Wrapper.GetPropertyValue("ExcludeRegions");
            }
            set
            {
                Wrapper.SetPropertyValue("ExcludeRegions", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Enumeration values for "HardwareAccelerationMode", read fresh from the wrapper each
        /// time.
        /// </summary>
        public Dictionary<string, string> HardwareAccelerationModeValues
        {
            get { return Wrapper.GetEnumValues("HardwareAccelerationMode"); }
        }

        /// <summary>
        /// A plain string pass-through like the other enumeration-backed properties; the setter
        /// marks the wrapper dirty.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string HardwareAccelerationMode
        {
            get
            {
                return Wrapper.GetPropertyValue("HardwareAccelerationMode");
            }
            set
            {
                Wrapper.SetPropertyValue("HardwareAccelerationMode", value);
                Wrapper.IsDirty = true;
            }
        }

    }
}
