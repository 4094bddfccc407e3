namespace VideoOS.Utilities.Timers
{
    /// <summary>
    /// Timer triggering an event
    /// </summary>
    public interface IEventTimer : ITimer
    {
        /// <summary>
        /// Gets or sets whether the timer should be restarted when an event occures.
        /// Allows for a recurring timer
        /// </summary> 
        bool AutoReset { get; set; }

        /// <summary>
        /// The time between events in miliseconds
        /// </summary>
        double Interval { get; set; }
    }
}
