/*
 * Hands out an ICUDAClient on request, keeping its construction out of callers.
 */
namespace VideoOS.CUDAPlugin.CUDAComm
{
    public interface ICUDAClientFactory
    {
        ICUDAClient GetCUDAClient();
    }
}
