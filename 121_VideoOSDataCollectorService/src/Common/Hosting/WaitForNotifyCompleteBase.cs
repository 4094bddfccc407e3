/*
 * Base for background services that must wait for the startup-complete token. The constructor
 * links that token to a completion source, and WaitForNotifyComplete returns once it completes or
 * stopping is requested.
 */
namespace VideoOS.DataCollector.Service.Common.Hosting
{
    public abstract class WaitForNotifyCompleteBase : BackgroundService
    {
        private readonly TaskCompletionSource _startCompletionSource = new();
        protected WaitForNotifyCompleteBase(INotifyComplete applicationStartup)
        {
            applicationStartup.StartupComplete.Register(() => {
                                                            _startCompletionSource.SetResult();
                                                        });
        }

        public virtual async Task WaitForNotifyComplete(CancellationToken stoppingToken)
        {
            var cancelledSource = new TaskCompletionSource();

            await using var reg = stoppingToken.Register(() => cancelledSource.SetResult());
            // Returns normally in both cases, so callers must check stoppingToken to tell them
            // apart.
            await Task.WhenAny(_startCompletionSource.Task, cancelledSource.Task).ConfigureAwait(false);
        }
    }
}
