/*
 * Wraps a System.Threading.Timer into an ICUDATimer.
 */
using System.Threading;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public interface ICUDATimerFactory
    {
        ICUDATimer Create(Timer timer);
    }
}
