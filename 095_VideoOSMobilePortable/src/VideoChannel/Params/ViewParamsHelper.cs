/*
 * Flags for view parameters: a view id and whether to include empty items; All is 0b011, both
 * bits.
 */
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params {
    public static class ViewParamsHelper {
        [Flags]
        public enum ParamMask : uint {
            Nothing = 0,
            ViewId = 1 << 0,
            IncludeEmptyItems = 1 << 1,
            All = 0b__011
        }
    }
}
