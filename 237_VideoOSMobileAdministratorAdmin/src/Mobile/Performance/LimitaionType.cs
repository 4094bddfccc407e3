/*
 * Flags for what a performance limit applies to; All combines both.
 */
using System;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Performance
{
    [Flags]
    public enum LimitaionType
    {
        FPS = 1,
        ImageSize = 2,
        All = FPS | ImageSize
    }
}
