/*
 * Executes single actions, or consumes an observable stream between Start and Stop.
 */
using System;

namespace VideoOS.EventServer.Events.Domain.RuleSystem
{
    public interface IActionHandler<T>
    {
        void Start(IObservable<T> observableActions);

        void Stop();

        void Execute(T action);
    }
}
