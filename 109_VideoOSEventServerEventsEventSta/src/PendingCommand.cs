/*
 * Holds one command waiting for its response: the source its caller awaits and a one-shot timer
 * that reports a timeout to CommandHandler by command id. CommandHandler creates it, completes it
 * through ReturnResponse and then disposes it, which stops the timer.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.Common.EnvironmentServices;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{
   
    internal class PendingCommand: IDisposable
    {
        private CommandHandler _commandHandler;
        private readonly ITimer _timer;
        private readonly ulong _commandId;
        private readonly TaskCompletionSource<JObject> _responseTask;

        public PendingCommand(ulong commandId, TaskCompletionSource<JObject>responseTask, ITimer timer, TimeSpan timeoutTime, CommandHandler commandHandler)
        {
            _commandId = commandId;
            _responseTask = responseTask;
            _commandHandler = commandHandler;
            _timer = timer;
            timer.Elapsed += InactiveTimeout;
            // Fires once after timeoutTime; the infinite period keeps it from repeating.
            timer.StartTimer(timeoutTime, System.Threading.Timeout.InfiniteTimeSpan);
        }

        private void InactiveTimeout(object sender, EventArgs e)
        {
            _commandHandler.CommandTimeout(_commandId);
        }

        public void ReturnResponse(JObject response, Exception exception)
        {
            // The TrySet calls make any second completion a no-op, so a late timeout or dispose
            // after a result changes nothing.
            if (exception != null)
            {
                _responseTask.TrySetException(exception);
            }
            else
            {
                _responseTask.TrySetResult(response);
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
            _commandHandler = null;
        }
    }
}
