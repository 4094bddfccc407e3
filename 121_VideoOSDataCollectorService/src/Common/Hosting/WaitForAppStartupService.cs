/*
 * Waits until the host signals it has started or the stopping token fires, whichever comes first,
 * and returns true only when startup came first.
 */
namespace VideoOS.DataCollector.Service.Common.Hosting
{
    public class WaitForAppStartupService
    {
        public async Task<bool> WaitForApplicationStartedAsync(IHostApplicationLifetime lifetime, CancellationToken stoppingToken)
        {
            var startedSource = new TaskCompletionSource();
            var cancelledSource = new TaskCompletionSource();

            // A token that has already fired runs its callback at once; await using unhooks both
            // callbacks on return.
            await using var reg1 = lifetime.ApplicationStarted.Register(() => startedSource.SetResult());
            await using var reg2 = stoppingToken.Register(() => cancelledSource.SetResult());

            var completedTask = await Task.WhenAny(startedSource.Task, cancelledSource.Task).ConfigureAwait(false);

            // If the completed tasks was the "app started" task, return true, otherwise false
            return completedTask == startedSource.Task;
        }
    }
}
