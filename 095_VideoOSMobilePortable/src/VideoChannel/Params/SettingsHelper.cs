/*
 * Defines setting bits and two static helpers: one ORs a bit into a uint flags value, the other
 * tests for any overlap with it.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public class SettingsHelper
    {
        public enum SettingsMask : uint
        {
            Nothing = 0,
            Notify = 1 << 0,
            NotifyAlarms = 1 << 1,
            MyAlarmsOnly = 1 << 2,
            NotifyACRequests = 1 << 3,
            AppDenyInApp = 1 << 4,
            AppDenyPush = 1 << 5,
        }

        /// <summary>
        /// Changes flags in place through ref and only adds bits, never clearing any.
        /// </summary>
        public static void SetFlag(ref uint flags, SettingsMask setting)
        {
            flags |= (uint)setting;
        }

        /// <summary>
        /// Returns true when any bit of settings is set, not necessarily all of them. For example,
        /// flags 5 with NotifyAlarms (2) gives 5 &amp; 2 = 0, which is false, and Nothing always
        /// gives false.
        /// </summary>
        public static bool IsSet(uint flags, SettingsMask settings)
        {
            return ((flags & (uint)settings) != (uint)SettingsMask.Nothing);
        }
    }
}
