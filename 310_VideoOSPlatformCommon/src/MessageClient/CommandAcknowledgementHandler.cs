/*
 * Tracks commands that wait for an acknowledgement. CommandResult registers a completion source
 * under the command id and waits on it, and SetCommandResult completes and removes that source
 * when the ack arrives. The concurrent dictionary lets the waiting side and the acknowledging side
 * run on different threads. A wait that gets no ack within the configured timeout fails with a
 * TimeoutException.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Common.MessageClient
{
  internal class CommandAcknowledgementHandler: ICommandAcknowledgementHandler
  {
    private readonly TimeSpan _noAcknowledgementTimeout;
    
    private readonly ConcurrentDictionary<Guid, TaskCompletionSource<bool>> _commands = new ConcurrentDictionary<Guid, TaskCompletionSource<bool>>();
    
    public CommandAcknowledgementHandler(TimeSpan noAcknowledgementTimeout)
    {
      _noAcknowledgementTimeout = noAcknowledgementTimeout;
    }

    public async Task CommandResult(Guid commandId)
    {
      var cts = new TaskCompletionSource<bool>();
      // A second wait on an id that is still pending throws instead of replacing the first waiter.
      if (!_commands.TryAdd(commandId, cts))
      {
        throw new InvalidOperationDRARIVELException($"commandId {commandId} already exists");
      }
      
      await cts.Task.TimeoutAfter("Awaiting command result", _noAcknowledgementTimeout).ConfigureAwait(false);
      _commands.TryRemove(commandId, out _);
    }

    public bool SetCommandResult(Guid commandId)
    {
      // Returns false for an unknown or already acknowledged id; cts is then null and nothing is
      // completed.
      var hasFound = _commands.TryRemove(commandId, out var cts);
      cts?.SetResult(true);
      return hasFound;
    }
  }
  
  internal static class TaskExtensions
  {
    public static async Task<T> TimeoutAfter<T>(this Task<T> task, string title, TimeSpan timeout)
    {
      // Task.WhenAny returns whichever task finishes first. The original task is awaited only when
      // it wins, which passes on its result or its exception.
      if (task == await Task.WhenAny(task, Task.Delay(timeout)).ConfigureAwait(false))
      {
        return await task.ConfigureAwait(false);
      }
      throw new TimeoutException($"Timed out on task: '{title}' after [{timeout}]");
    }
  }
}
