/*
 * Disposable sink for state changes, taking either a rule with its state change or ready-made
 * counter state data.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    internal interface IStateQueue : IDisposable
    {
        void Enqueue(IRuleBase rule, StateChange state);
        void Enqueue(CounterStateChangeData state);
    }
}
