/*
 * Login progress states numbered 0 to 6; the Initial member carries the Description text Unknown,
 * while every other Description repeats its member name.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries {
    public enum LoginState {
        [Description("Unknown")] Initial = 0,
        [Description("Connected")] Connected = 1,
        [Description("LoggedInMeltaLio")] LoggedInMeltaLio = 2,
        [Description("LoggedInSystemInfo")] LoggedInSystemInfo = 3,
        [Description("LoggedIn")] LoggedIn = 4,
        [Description("Unauthorized")] Unauthorized = 5,
        [Description("Validating")] Validating = 6
    }
}
