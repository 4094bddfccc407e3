/*
 * Kinds of items: camera, microphone, speaker, or unknown.
 */
namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
    public enum ItemKind {
        Unknown,
        Camera,
        Microphone,
        Speaker
    }
}
