/*
 * Data size units from bit to terabyte, numbered 0 to 5; each Description holds the short symbol,
 * lower-case b for bit and upper-case B for byte.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.Utilities.Enums {
    public enum DataMeasurementUnit {
        [Description("b")]
        Bit = 0,
        [Description("B")]
        Byte = 1,
        [Description("KB")]
        Kilobyte = 2,
        [Description("MB")]
        Megabyte = 3,
        [Description("GB")]
        Gigabyte = 4,
        [Description("TB")]
        Terabyte = 5
    }
}
