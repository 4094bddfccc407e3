namespace VideoOS.Recorder
{
    // Classes to handle smart motion search

    sealed class TimeDuration
    {
        // Microsecond resolution is chosen, since the search algorithm needs to allow mulitplcation to ticks
        public long MicroSeconds;

        /// <summary>
        /// The value is in microseconds. Multiplying by 10 gives TimeSpan ticks.
        /// </summary>
        public TimeDuration(long microSeconds)
        {
            MicroSeconds = microSeconds;
        }
    }
}
