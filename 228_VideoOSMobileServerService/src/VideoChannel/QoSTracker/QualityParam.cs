/*
 * Enumerations for quality tuning: parameter kinds with explicit values 0 to 2, step kinds and
 * resampling kinds.
 */
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    public enum ParamType
    {
        JpegQuality = 0,
        FPS = 1,
        ResamplingFactor = 2,
    }


    public enum StepType
    {
        Inceremtal,
        Percentage
    }

    public enum ResamplingType
    {
        None,
        Basic,
        FloatingPoint
    }
}
