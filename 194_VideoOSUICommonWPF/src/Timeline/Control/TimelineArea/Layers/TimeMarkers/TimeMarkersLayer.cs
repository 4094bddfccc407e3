namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.TimeMarkers
{
    /// <summary>
    /// The layer of the time markers, under the timelines; it takes the controllers and the cache as every layer does.
    /// </summary>
    public class TimeMarkersLayer : LayerBase
    {
    }
}
