/*
 * Data holder for ITimeDuration that stores its length as a long MicroSeconds count.
 */
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class TimeDuration : ITimeDuration
    {
        public long MicroSeconds { get; set; }
    }
}
