/*
 * Provides a probe that measures nothing. It skips creating the system performance counter,
 * reports each start as successful, ignores lap, reset and finish, and returns any value passed to
 * SetValue unchanged.
 */
namespace VideoOS.RemoteClient.Application.PerformanceCounters
{
    internal class DummyPerformanceProbe : PerformanceProbeBase
    {
        public DummyPerformanceProbe(string id, string counterName, string counterCategory) : base(id, counterName, counterCategory, initializeCounter: false)
        {
        }

        public override bool Start()
        {
            return true;
        }

        public override bool Start(bool cancelLastStart)
        {
            return true;
        }

        public override void Lap()
        {}

        public override void Reset()
        {}

        public override void Finish()
        {}

        public override long SetValue(long value)
        {
            return value;
        }
    }
}
