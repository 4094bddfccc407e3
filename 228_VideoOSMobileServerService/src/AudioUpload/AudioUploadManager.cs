/*
 * Declares an internal class with no members in the audio upload namespace.
 */
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.AudioUpload
{
    class AudioUploadManager
    {
    }
}
