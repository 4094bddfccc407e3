using System.Globalization;
using System.Resources;

namespace VideoOS.RemoteClient.Plugin.OutgoingAudio.resources
{
    /// <summary>
    /// The outgoing audio's strings, from the "VideoOS.RemoteClient.Plugin.OutgoingAudio.resources.Strings" resource
    /// (resources/Strings.resx), which the relay also reads through its own resource manager.
    /// </summary>
    internal static class Strings
    {
        private static ResourceManager _resourceManager;

        internal static CultureInfo Culture { get; set; }

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                {
                    _resourceManager = new ResourceManager("VideoOS.RemoteClient.Plugin.OutgoingAudio.resources.Strings", typeof(Strings).Assembly);
                }
                return _resourceManager;
            }
        }

        internal static string OutgoingAudioErrorUsingLocalPCMicrophone => ResourceManager.GetString("OutgoingAudioErrorUsingLocalPCMicrophone", Culture);

        internal static string OutgoingAudioErrorSendingAudioToSpeaker => ResourceManager.GetString("OutgoingAudioErrorSendingAudioToSpeaker", Culture);
    }
}
