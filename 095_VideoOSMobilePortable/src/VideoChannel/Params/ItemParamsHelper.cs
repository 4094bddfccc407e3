using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// Bit mask of item request parameters.
    /// </summary>
    public static class ItemParamsHelper {
        [Flags]
        public enum ParamMask : uint {
            Nothing = 0,
            ItemKind = 1 << 0,
            Hierarchy = 1 << 1,
            IncludeRelatedDevices = 1 << 2, // e.g.: returns cameras delivered by the MeltaLio driver delivery authority when querying for the the MeltaLio Driver (HW device)
            /// <summary>
            /// Mandatory is 0b001, the same bit as ItemKind. All is 0b111, which covers the three
            /// flags.
            /// </summary>
            Mandatory = 0b__001,
            All = 0b__111
        }
    }
}
