namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Whether a Clock's time runs forward or backward as it ticks.
    /// </summary>
    public enum ClockDirection
    {
        Forward,
        Backward
    }
}
