/*
 * Block cipher padding choices: PKCS7 stored as 0, ISO10126 as 1.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public enum EncodingPadding
    {
        [Description("PKCS7")]
        Pkcs7 = 0,
        [Description("ISO10126")]
        Iso10126 = 1
    }
}
