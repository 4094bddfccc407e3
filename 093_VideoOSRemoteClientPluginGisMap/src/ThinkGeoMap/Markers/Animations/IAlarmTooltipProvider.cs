namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations
{
    /// <summary>
    /// Implemented by marker types that can show an alarm tooltip behind them.
    /// </summary>
    public interface IAlarmTooltipProvider
    {
        /// <summary>
        /// The radius in screen pixels of the alarm tooltip relative to the center of the marker
        /// </summary>
        double AlarmTooltipTriggerRadius { get; }
    }
}
