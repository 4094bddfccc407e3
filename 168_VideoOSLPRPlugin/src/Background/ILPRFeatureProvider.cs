/*
 * Declares a single read-only boolean flag, EventExpireFeature, for implementers to expose.
 */
namespace VideoOS.LPR.Plugin.Background
{
    public interface ILPRFeatureProvider
    {
        bool EventExpireFeature { get; }
    }
}
