using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.Proxy.Recorder
{
    // With binary serialization we do not want to transfer more information than needed

    internal class TimeDurationDto : ITimeDuration
    {
        /// <summary>
        /// The duration is held as a single count of microseconds.
        /// </summary>
        public long MicroSeconds { get; set; }
    }
}
