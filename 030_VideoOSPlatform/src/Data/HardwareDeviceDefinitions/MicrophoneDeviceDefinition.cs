/*
 * Supplies DeviceDefinition with a microphone's accepted-codec table. In that table Audio and Pcm
 * are the only codecs allowed as Codec or in CodecSet, and they are written out as "Audio" and
 * "Pcm".
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Data.HardwareDeviceDefinitions
{
    /// <summary>
    /// This class describe microphone device attributes that can be configured in HardwareDriverSettings.
    /// </summary>
    public class MicrophoneDeviceDefinition : DeviceDefinition
    {
        /// <summary>
        /// Static and shared by every instance and every subclass instance, so any change to its
        /// contents would affect all of them.
        /// </summary>
        private static readonly IDictionary<MediaContent, string> AcceptedCodecs = new Dictionary<MediaContent, string>
                                                                               {
                                                                                   {MediaContent.Audio, "Audio"},
                                                                                   {MediaContent.Pcm, "Pcm"},
                                                                               };
        
        /// <summary>
        /// Constructor creates MicrophoneDeviceDefinition with start values.
        /// </summary>
        public MicrophoneDeviceDefinition() : base(AcceptedCodecs)
        {
        }
    }
}
