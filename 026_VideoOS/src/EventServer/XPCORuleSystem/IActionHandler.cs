/*
 * Handles actions of type T from an observable stream or direct Execute calls.
 */
using System;

namespace VideoOS.EventServer.XPCORuleSystem
{
    public interface IActionHandler<T>
    {
        void Start(IObservable<T> observableActions);
        void Stop();

        void Execute(T action);
    }
}
