using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.GisMapData.Common.Reactive
{
    /// <summary>
    /// Runs an action as a task that can be cancelled through CancellationToken; disposing it ends
    /// the execution.
    /// </summary>
    public interface IObservableExecution: IDisposable
    {
        // The cancellation token.
        CancellationToken CancellationToken { get; }

        // The task that is executing the action.
        Task RunAsync(Action executionAction);
    }
}
