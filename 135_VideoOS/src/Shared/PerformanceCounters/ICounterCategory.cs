namespace VideoOS.Shared.PerformanceCounters
{
    /// <summary>
    /// T is covariant, so a category of a more derived counter type can be used where
    /// IPerformanceCounter is expected.
    /// </summary>
    public interface ICounterCategory<out T>
        where T : IPerformanceCounter
    {
        /// <exception cref="System.ArgumentOutOfRangeException">Counter name not supported.</exception>
        T GetCounter(string counterName);
    }

    public interface IPerformanceCounter
    {
        /// <summary>
        /// Called for each counter defined once when creating or recreating the counters.
        /// </summary>
        void Created();

        /// <summary>
        /// Called for each counter defined once when removing or re-creating the counters.
        /// </summary>
        void Removed();
    }
}
