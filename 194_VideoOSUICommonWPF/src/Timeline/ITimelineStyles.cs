namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// The control that hosts the timeline, whose resources (the calendar and time picker styles) the timeline's pop-ups take.
    /// </summary>
    public interface ITimelineStyles
    {
        object FindResource(object resourceKey);

        object TryFindResource(object resourceKey);
    }
}
