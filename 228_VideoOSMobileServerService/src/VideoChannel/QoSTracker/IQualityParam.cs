/*
 * Reports whether a quality parameter has reached its maximum or minimum value.
 */
namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    public interface IQualityParam
    {
        bool IsMaxValueReached { get; }
        bool IsMinValueReached { get; }
    }
}
