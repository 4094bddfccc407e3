/*
 * Pairs a fetch's completion task with the cancellation source that stops it; each instance is one
 * entry in a user's queue of active fetches.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Security.AuthorizationFetcher
{
    public class ItemAuthorizationFetcherActiveThreadsData
    {
        public Task Task { get; private set; }
        public CancellationTokenSource CancellationTokenSource { get; private set; }

        public ItemAuthorizationFetcherActiveThreadsData(Task task, CancellationTokenSource cancellationTokenSource)
        {
            Task = task;
            CancellationTokenSource = cancellationTokenSource;
        }
    }
}
