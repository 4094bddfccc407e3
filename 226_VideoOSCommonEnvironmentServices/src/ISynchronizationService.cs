/*
 * Reports whether synchronization is required and runs an action through it.
 */
using System;

namespace VideoOS.Common.EnvironmentServices
{
    public interface ISynchronizationService
    {
        bool IsSynchronizationRequired();

        void Invoke(Action action);
    }
}
