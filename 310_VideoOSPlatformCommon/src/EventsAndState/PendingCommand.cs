/*
 * Represents one command awaiting its reply. A one-shot timer starts at construction, and on
 * expiry it reports the id back to the handler's CommandTimeout. Results go through TrySet calls,
 * so when a response and a timeout race only the first counts. Dispose stops the timer and drops
 * the handler reference.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices;

namespace VideoOS.Platform.Common.EventsAndState
{
    internal class PendingCommand : IDisposable
    {
        private CommandHandler _commandHandler;
        private readonly ITimer _timer;
        private ulong _commandId;
        private readonly TaskCompletionSource<JObject> _responseTask;

        public PendingCommand(ulong commandId, TaskCompletionSource<JObject> responseTask, ITimer timer, TimeSpan timeoutTime, CommandHandler commandHandler)
        {
            this._commandId = commandId;
            this._responseTask = responseTask;
            this._commandHandler = commandHandler;
            this._timer = timer;
            timer.Elapsed += InactiveTimeout;
            // An infinite period makes the timer fire once, after timeoutTime.
            timer.StartTimer(timeoutTime, System.Threading.Timeout.InfiniteTimeSpan);
        }

        private void InactiveTimeout(object sender, EventArgs e)
        {
            _commandHandler.CommandTimeout(_commandId);
        }

        public void ReturnResponse(JObject response, Exception exception)
        {
            if (exception != null)
            {
                _responseTask.TrySetException(exception);
                return;
            }
            _responseTask.TrySetResult(response);
        }

        public void Dispose()
        {
            _timer.Dispose();
            _commandHandler = null;
        }
    }
}
