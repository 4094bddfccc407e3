/*
 * Wraps a duration's microsecond count in a new recorder SOAP proxy TimeDuration; a null input
 * throws NullReferenceException.
 */
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.SOAP.Converters
{
    public static class TimeDurationConverter 
    {
        public static Common.Proxy.Recorder.TimeDuration ConvertToRecorderWsdl(ITimeDuration timeDuration)
        {
            return new Common.Proxy.Recorder.TimeDuration
            {
                MicroSeconds = timeDuration.MicroSeconds
            };
        }
    }
}
