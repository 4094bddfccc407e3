/*
 * Wraps a ready-made System.Threading.Timer in a CUDATimer behind the ICUDATimerFactory interface.
 */
using System.Threading;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class CUDATimerFactory : ICUDATimerFactory
    {
        public ICUDATimer Create(System.Threading.Timer timer)
        {
            return new CUDATimer(timer);
        }
    }
}
