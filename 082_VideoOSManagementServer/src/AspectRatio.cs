using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// AspectRatio Enum
    /// </summary>
    [DataContract(Name = "AspectRatioInfo")]
    public enum AspectRatio
    {
        /// <summary>
        /// 16:9 video resolution 
        /// </summary>
        [EnumMember]
        Aspect16x9 = 0,
        /// <summary>
        /// 4:3 video resolution
        /// </summary>
        [EnumMember]
        Aspect4x3 = 1,
    }
}
