/*
 * Enumerates adaptive streaming modes: by resolution, by maximum resolution, or disabled.
 */
namespace VideoOS.Recorder.ObjectModel
{
    internal enum AdaptiveStreamingType
    {
        Resolution,
        MaxResolution,
        Disabled
    }
}
