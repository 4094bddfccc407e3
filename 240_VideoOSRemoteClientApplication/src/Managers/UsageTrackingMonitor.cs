/*
 * Defines the calls UsageTrackingManager makes: Start with a product id, an installation id and a
 * version; Stop; the single-shot TrackFeature and TrackException; and timed features opened and
 * closed by name with TrackFeatureStart and TrackFeatureStop.
 */
using System;
namespace VideoOS.RemoteClient.Application.Managers
{
    // Just a stub for the real class, doing nothing
    internal class UsageTrackingMonitor
    {
        public UsageTrackingMonitor()
        {
        }
        
        public void Start(string productId, string installationId, Version version)
        {
        }
        
        public void Stop()
        {
            
        }
        
        public void TrackException(Exception exception)
        {
            
        }
        
        public void TrackFeature(string featureName)
        {
            
        }
        
        public void TrackFeatureStart(string featureName)
        {
            
        }
        
        public void TrackFeatureStop(string featureName)
        {
            
        }
    }
}
