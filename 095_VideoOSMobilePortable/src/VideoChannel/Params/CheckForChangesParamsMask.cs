/*
 * Flags choosing what to check for changes: investigations, old exports and banners; All is
 * 0b0111, the three bits together.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Enums;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    [Flags]
    public enum CheckForChangesParamsMask : uint
    {
        None = 0b_0000,
        Investigations = 0b_0001,
		OldExports = 0b_0010,
		Banners = 0b_0100,
        All = 0b_0111
    }
}
