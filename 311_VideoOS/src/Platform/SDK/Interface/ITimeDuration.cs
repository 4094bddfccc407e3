namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Value that represents time.
    /// </summary>
    public interface ITimeDuration
    {
        /// <summary>
        /// Microseconds
        /// </summary>
        long MicroSeconds { get; set; }
    }
}
