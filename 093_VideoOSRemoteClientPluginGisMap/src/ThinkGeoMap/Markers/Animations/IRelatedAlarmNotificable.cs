namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations
{
    /// <summary>
    /// Marker types implementing this interface can animate alarm summary notifications.
    /// </summary>
    public interface IRelatedAlarmNotificable
    {
        /// <summary>
        /// Returns the current diameter of the marker scaled
        /// relative to a reference scale factor
        /// </summary>
        double RelatedAnimationReferenceDiameter { get; }
        
        /// <summary>
        /// Returns the current diameter of the marker in World space
        /// </summary>
        double RelatedAnimationScaleDiameter { get; } 
    }
}
