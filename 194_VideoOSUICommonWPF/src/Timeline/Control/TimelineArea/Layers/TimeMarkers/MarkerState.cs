namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.Layers.TimeMarkers
{
    /// <summary>
    /// Specifies the markers different states.
    /// </summary>
    public enum MarkerState
    {
        /// <summary>
        /// The marker should not be shown
        /// </summary>
        Hidden,

        /// <summary>
        /// The marker should be shown using it's primary color
        /// </summary>
        Primary,

        /// <summary>
        /// The markers should be shown using it's secondary color
        /// </summary>
        Secondary,

        /// <summary>
        /// The marker should be shown using it's tertiary colori
        /// </summary>
        Tertiary
    }
}
