/*
 * Exposes the status monitor's static event-expire flag to the event builder.
 */
using VideoOS.LPR.Plugin;

namespace VideoOS.LPR.Plugin.Background
{
    internal class LPRFeatureProvider : ILPRFeatureProvider
    {
        public bool EventExpireFeature => StatusMonitorES.EventExpireFeature;
    }
}
