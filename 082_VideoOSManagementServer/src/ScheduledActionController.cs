/*
 * Serializes schedule refreshes so that only one caller at a time stops the action, fetches a
 * configuration and restarts it. Each UpdateSchedule call is counted. Calls that arrive during a
 * refresh only raise that count, and the running refresh repeats afterwards to pick them up.
 * Dispose cancels the token passed to the provider, which ends an in-flight fetch.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.Management.Server
{
    internal class ScheduledActionController<T> : IScheduledActionController<T>
    {
        /// <summary>
        /// Counts requests registered since the current refresh began, so several concurrent
        /// requests collapse into a single rerun.
        /// </summary>
        private int _updates;

        /// <summary>
        /// Zero when idle and one while a refresh runs; it is set by exchange, so only one caller
        /// sees zero and proceeds.
        /// </summary>
        private int _updating;

        private CancellationTokenSource _disposeTokenSource;

        private IScheduledAction<T> _scheduleAction;

        public ScheduledActionController(IScheduledAction<T> scheduleAction, ICancellationTokenSourceFactory tokenSourceFactory)
        {
            _scheduleAction = scheduleAction;
            _disposeTokenSource = tokenSourceFactory.CreateCancellationTokenSource();
        }

        public ScheduledActionController(IScheduledAction<T> scheduleAction)
        {
            _scheduleAction = scheduleAction;
            _disposeTokenSource = new CancellationTokenSource();
        }

        public async void UpdateSchedule(IScheduledActionConfigurationProvider<T> scheduleActionConfigurationProvider)
        {
            RegisterScheduleUpdate();

            if (IsNotUpdating())
            {
                StartUpdating();

                try
                {
                    _scheduleAction.StopSchedule();
                    // The action is stopped before the fetch, so it stays stopped while awaiting
                    // and also stays stopped if the fetch is cancelled.
                    var actionConfiguration = await scheduleActionConfigurationProvider.GetActionConfigurationAsync(_disposeTokenSource.Token);
                    // A default configuration, such as null for reference types, leaves the action
                    // stopped.
                    if (!EqualityComparer<T>.Default.Equals(actionConfiguration, default(T)))
                    {
                        _scheduleAction.StartSchedule(actionConfiguration);
                    }
                }
                catch (OperationCanceledException)
                {
                    // This exception is intentional because we are shutting down
                }
                finally
                {
                    DoneUpdating();
                }

                // For example, two calls during a refresh raise _updates to 2, and the exchange
                // resets it and triggers one recursive refresh, not two.
                RerunIfUpdatesAreRegistered(scheduleActionConfigurationProvider);
            }
        }

        private void RerunIfUpdatesAreRegistered(IScheduledActionConfigurationProvider<T> scheduleActionConfigurationProvider)
        {
            if (Interlocked.Exchange(ref _updates, 0) > 0)
            {
                UpdateSchedule(scheduleActionConfigurationProvider);
            }
        }

        private void RegisterScheduleUpdate()
        {
            Interlocked.Increment(ref _updates);
        }

        private bool IsNotUpdating()
        {
            return Interlocked.Exchange(ref _updating, 1) == 0;
        }

        private void DoneUpdating()
        {
            Interlocked.Decrement(ref _updating);
        }

        private void StartUpdating()
        {
            // Discards earlier requests, because the fetch that follows already covers them.
            Interlocked.Exchange(ref _updates, 0);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _disposeTokenSource != null)
            {
                _disposeTokenSource.Cancel();
                _disposeTokenSource.Dispose();
                _disposeTokenSource = null;
            }
        }
    }
}
