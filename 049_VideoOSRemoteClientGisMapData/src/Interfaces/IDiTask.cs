/*
 * Task wrapper that starts a function, chains continuations that receive a state object, and
 * exposes fault, cancellation and result.
 */
using System;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    public interface IDiTask<TResult>
    {
        IDiTask<TResult> StartNew(Func<TResult> func);
        IDiTask<TResult> ContinueWith(Action<Task<TResult>, object> continuationAction);
        bool IsFaulted { get; }
        Exception Exception { get; }
        bool IsCanceled { get; }
        TResult Result { get; }
    }
}
