namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Duration of time as microseconds
    /// </summary>
    public interface ITimeDuration
    {
        /// <summary>
        /// Duration in microseconds
        /// </summary>
        long MicroSeconds { get; set; }
    }
}
