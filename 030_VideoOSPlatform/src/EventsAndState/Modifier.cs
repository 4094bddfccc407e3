namespace VideoOS.Platform.EventsAndState
{
    /// <summary>
    /// Modifier to use when subscribing or when rules have been hit on events.
    /// </summary>
    public enum Modifier
    {
        /// <summary>
        /// Indicates to include any events matching the subscription.
        /// </summary>
        Include,

        /// <summary>
        /// Indicates to exclude any events matching the subscription.
        /// </summary>
        Exclude
    }
}
