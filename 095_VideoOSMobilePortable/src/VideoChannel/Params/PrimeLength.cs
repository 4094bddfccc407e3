/*
 * Two prime lengths, 1024 and 2048 by their Description, stored as values 0 and 1.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public enum PrimeLength {
        [Description("1024")]
        Prime1024 = 0,
        [Description("2048")]
        Prime2048 = 1,
    }
}
