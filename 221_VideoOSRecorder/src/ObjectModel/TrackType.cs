/*
 * Names two track kinds, Master and Edge, numbered 0 and 1.
 */
namespace VideoOS.Recorder.ObjectModel
{
    public enum TrackType
    {
        Master = 0,
        Edge = 1
    }
}
