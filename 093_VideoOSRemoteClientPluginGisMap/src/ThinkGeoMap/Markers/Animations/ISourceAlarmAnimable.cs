namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations
{
    /// <summary>
    /// Implemented by marker types that can show animations on alarm sources.
    /// </summary>
    public interface ISourceAlarmAnimable
    {
        /// <summary>
        /// Returns the current diameter of the unscaled animated item in World space
        /// </summary>
        /// <remarks>
        /// Changed also to double since sound indicator has decimal based measurements that results in a wrong animation if using int.
        /// </remarks>
        double SourceAnimationInitialRadius { get; }
    }
}
