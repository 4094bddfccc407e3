using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params {
    /// This option comes from vault enums, that's why it's shifted probably.
    public enum UserType {
        /// <summary>
        /// Unknown is 0. Valid kinds start at 1.
        /// </summary>
        [Description("Unknown")]
        Unknown = 0,
        [Description("Basic")]
        Basic = 1,
        [Description("ActiveDirectory")]
        ActiveDirectory = 2,
        [Description("External")]
        External = 3,
        [Description("Token")]
        Token = 4
    }   
}
