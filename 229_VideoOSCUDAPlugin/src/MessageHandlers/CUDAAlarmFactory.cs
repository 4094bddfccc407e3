/*
 * Maps a CUDAInfo to a new CUDAAlarm: the code becomes a string, the type a uint, and the message
 * the Value.
 */
using VideoOS.CUDAPlugin.CUDAComm;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public static class CUDAAlarmFactory
    {
        public static CUDAAlarm CreateCUDAAlarm(CUDAInfo cudaInfo)
        {
            return new CUDAAlarm()
            {
                Code = cudaInfo.Code.ToString(),
                Type = (uint)cudaInfo.Type,
                Value = cudaInfo.Message,
            };
        }
    }
}
