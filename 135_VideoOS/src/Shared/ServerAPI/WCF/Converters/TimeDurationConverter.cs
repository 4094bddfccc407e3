/*
 * Copies an ITimeDuration's microsecond count into a new server-service TimeDuration; the argument
 * is not null-checked, so null throws NullReferenceException.
 */
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.WCF.Converters
{
    using TimeDuration = VideoOS.Common.Proxy.Server.WCF.TimeDuration;
    public static class TimeDurationConverter
    {
        public static TimeDuration ConvertToServerSvc(ITimeDuration timeDuration)
        {
            return new TimeDuration
            {
                MicroSeconds = timeDuration.MicroSeconds
            };
        }
    }
}
