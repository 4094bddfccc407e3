/*
 * Lists three adaptive streaming modes with the fixed values 0, 1 and 2.
 */
namespace VideoOS.Recorder.ObjectModel.Processors
{
    public enum AdaptiveStreamingType
    {
        Resolution = 0,
        MaxResolution = 1,
        Disabled = 2
    }
}
