/*
 * Keeps a per-session queue of event batches for one sender to collect, plus a time-limited
 * history so a reconnecting client can resume after its last received event. Batches arrive
 * through EventBuffer into _recentEvents. GetRecentEvents drains them at once or awaits the next
 * batch, and moves drained batches into _cachedEvents when retention is positive. ResumeFromEvent
 * rebuilds from that history the events after a given id, which the next drain delivers ahead of
 * newer ones; a background loop prunes history older than the retention time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices;
using VideoOS.EventServer.Events.Domain.Entity;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    internal class EventCache : EventBuffer, IEventCache, IDisposable
    {
        /// <summary>
        /// Drained batches with their arrival time, oldest first, kept for resuming and pruned by
        /// age.
        /// </summary>
        private List<KeyValuePair<DateTime, IEnumerable<Event>>> _cachedEvents = new List<KeyValuePair<DateTime, IEnumerable<Event>>>();
        private List<KeyValuePair<DateTime, IEnumerable<Event>>> _recentEvents = new List<KeyValuePair<DateTime, IEnumerable<Event>>>();
        /// <summary>
        /// Non-null only while a resume is pending; holds the events to send before any newer
        /// batch.
        /// </summary>
        private List<Event> _resumedEvents;
        private Event _lastSentEvent;
        private readonly IDateTimeService _dateTimeService;
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();
        private Task _cleanupTask;
        /// <summary>
        /// At most one pending GetRecentEvents call, completed by the next batch or resume, or
        /// cancelled through its token.
        /// </summary>
        private TaskCompletionSource<IEnumerable<Event>> _eventWaiter;
        private bool _disposedValue;
        private TimeSpan _retentionTime;

        public EventCache(
            TimeSpan retentionTime,
            IDateTimeService dateTimeService) : 
            this(
                retentionTime,
                dateTimeService,
                new PeriodicTimerService(TimeSpan.FromSeconds(1)))
        {
        }

        public EventCache(
            TimeSpan retentionTime,
            IDateTimeService dateTimeService,
            IPeriodicTimerService cleanupTrigger)
        {
            _retentionTime = retentionTime;
            _dateTimeService = dateTimeService;
            _cleanupTask = CreateCleanupTask(retentionTime, cleanupTrigger, _tokenSource.Token);
        }


        protected override void UnsafeProcessEvents(IEnumerable<Event> events)
        {
            _recentEvents.Add(new KeyValuePair<DateTime, IEnumerable<Event>>(_dateTimeService.UtcNow, events));

            if (_eventWaiter != null)
            {
                // SetResult runs under LockObject, but the waiter was created with
                // RunContinuationsAsynchronously, so the awaiting code does not run inside this
                // lock.
                _eventWaiter.SetResult(GetRecentEventsUnsafe());
                _eventWaiter = null;
            }
        }

        public async Task<IEnumerable<Event>> GetRecentEvents(CancellationToken cancellationToken)
        {
            Task<IEnumerable<Event>> waitForEventsTask = null;
            IDisposable cancellationRegistration = null;

            lock (LockObject)
            {
                if (_eventWaiter != null)
                {
                    throw new InvalidOperationException("Get recent events can only have one awaiter");
                }
                
                var events = GetRecentEventsUnsafe();

                if (events.Count != 0)
                {
                    return events;
                }

                _eventWaiter = new TaskCompletionSource<IEnumerable<Event>>(TaskCreationOptions.RunContinuationsAsynchronously);

                cancellationRegistration = cancellationToken.Register(CancelEventWaiter);
                waitForEventsTask =_eventWaiter.Task;
            }
           
            // The registration is disposed once the wait ends; if the token fires first,
            // CancelEventWaiter cancels the task and this await throws.
            using (cancellationRegistration)
            {
                return await waitForEventsTask;
            }
        }

        private void CancelEventWaiter()
        {
            lock (LockObject)
            {
                _eventWaiter?.SetCanceled();
                _eventWaiter = null;
            }
        }

        private List<Event> GetRecentEventsUnsafe()
        {
            // With zero retention nothing is kept, so resuming can only match the last sent event.
            if (_retentionTime > TimeSpan.Zero)
            {
                _cachedEvents.AddRange(_recentEvents);
            }

            var eventsToSend = _recentEvents.Flatten();
            _recentEvents.Clear();

            // During a resume, new events go after the resumed ones: resumed [C, D] plus new [E]
            // yields [C, D, E].
            _resumedEvents?.AddRange(eventsToSend);

            var resultEvents = _resumedEvents ?? eventsToSend;
            _resumedEvents = null;

            if (resultEvents.Count != 0)
            {
                // Remembered so that a resume naming the last delivered event succeeds even when
                // the history holds nothing.
                _lastSentEvent = resultEvents.Last();
            }

            return resultEvents;
        }

        public bool ResumeFromEvent(Guid lastGoodEventId)
        {
            lock (LockObject)
            {
                // An empty id means a fresh start: pending events are drained and discarded,
                // though with positive retention they still enter the history.
                if (lastGoodEventId == Guid.Empty)
                {
                    GetRecentEventsUnsafe();
                    _resumedEvents?.Clear();              
                    return true;
                }

                _resumedEvents = _cachedEvents.Flatten();
                // Keeps the history from the named event onward: with history [A, B, C] and id B
                // this leaves [B, C], then RemoveAt drops B so that only [C] is resent and the
                // result is true; an id that is not found leaves the list empty.
                _resumedEvents.RemoveWhile((x) => x.Id != lastGoodEventId);

                bool didResume = _resumedEvents.Count != 0;
                if (didResume)
                {
                    _resumedEvents.RemoveAt(0);
                }

                if (_resumedEvents.Count != 0)
                {
                    if (_eventWaiter != null)
                    {
                        _eventWaiter.SetResult(GetRecentEventsUnsafe());
                        _eventWaiter = null;
                    }
                }
                else
                {
                    _resumedEvents = null;
                }

                // True if the id was in the history or was the last event handed out, even when
                // nothing follows it.
                return didResume || _lastSentEvent?.Id == lastGoodEventId;
            }
        }

        private Task CreateCleanupTask(
            TimeSpan retentionTime,
            IPeriodicTimerService trigger,
            CancellationToken cancellationToken)
        {
            Task task = null;

            if (retentionTime > TimeSpan.Zero)
            {
                task = Task.Factory.StartNew(async () => 
                {
                    while(!cancellationToken.IsCancellationRequested)
                    { 
                        try
                        {
                            await trigger.WaitForNextTickAsync(cancellationToken);
                            // With a 30 s retention, a tick at t = 100 s drops batches stamped
                            // before t = 70 s; because batches are appended in time order,
                            // removing the leading run is enough.
                            CleanupCache(_dateTimeService.UtcNow - retentionTime);
                        }
                        catch (OperationCanceledException)
                        {
                        }
                    }
                },
                cancellationToken);
            }

            return task;
        }

        private void CleanupCache(DateTime oldestAllowedTimestamp)
        {
            lock (LockObject)
            {
                _cachedEvents.RemoveWhile((x) => x.Key < oldestAllowedTimestamp);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _tokenSource.Cancel();
                    _cleanupTask?.Wait();
                    _tokenSource.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// True only when a caller is waiting and neither new nor resumed events are queued; None
        /// treats a null resumed list as empty.
        /// </summary>
        public bool IsEmptyAndSenderWaiting()
        {
            lock (LockObject)
            {
                return (
                    _eventWaiter != null &&
                    _recentEvents.Count == 0 &&
                    _resumedEvents.None());
            }
        }

    }
}
