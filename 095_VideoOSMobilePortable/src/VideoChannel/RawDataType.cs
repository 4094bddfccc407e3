using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Portable.ViewGroupItem;
using static VideoOS.Mobile.Portable.VideoChannel.Params.StreamParamsHelper;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// Raw Video format info
    /// </summary>
    public enum RawDataType
    {
        /// <summary>
        /// VidOS Raw format (with key frames :( )
        /// </summary>
        VidOS,
        /// <summary>
        /// BVV Raw format (Access unit with/without start code)
        /// </summary>
        BVV,
        /// <summary>
        /// BVV Raw format with SPS / PPS packets only and no VCL data (Access unit with/without start code)
        /// </summary>
        RawSetSPSPPS
    }
    }
