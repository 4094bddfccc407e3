using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    /// <summary>
    /// What started an export; sent as its description.
    /// </summary>
    public enum ExportInitType
    {
        [Description("Unknown")]
        Unknown = 0,
        [Description("Manual")]
        Manual = 1,
        [Description("Automatic")]
        Automatic = 2,
        [Description("Service")]
        Service = 3,
    }
}
