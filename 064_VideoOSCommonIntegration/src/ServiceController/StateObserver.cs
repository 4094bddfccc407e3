/*
 * Polls a remoting service on a thread-pool timer and mirrors its state into a cache. Each tick
 * reads the cache's sequence numbers for the observed types, asks the service for newer objects,
 * applies each one and raises StateUpdated. A failing call invalidates the cache and raises
 * StateInvalidated, and the next successful call resets the cache first. When nothing has changed
 * for over 60 seconds, a check asks again from one below each nonzero number and resets the cache
 * if the replies disagree.
 */
using System;
using System.Collections;
using System.Threading;

namespace VideoOS.Common.Integration.ServiceController
{
	/// <summary>
	/// Polls a remoting service periodically and keeps a cached state up to date.
	/// </summary>
	public sealed class StateObserver : IDisposable
	{
        const int StatusMsgSynchIntervalInSec = 60;

		bool _disposed;
		Timer _timer;
		/// <summary>
		/// Number of OnTimer calls in progress, used to skip a tick while the previous one is still
		/// running.
		/// </summary>
		int _onTimerCalls;

		enum RemotingState { CallSuccess, CallError }

		RemotingState _remotingState;
		Type[] _observedTypes;

        DateTime _lastStatusMsgSynchTime = DateTime.UtcNow;

        public TimeSpan PollPeriod { get; set; } = TimeSpan.FromSeconds(2);

		public StateObserver(IRemotingService service, ICachedState cachedState, Type[] observedTypes)
		{
			RemotingService = service;
			CachedState = cachedState;
			_observedTypes = observedTypes;
		}

		public event EventHandler<EventArgs> TimerTick;
		public event EventHandler<StateUpdatedEventArgs> StateUpdated;
		public event EventHandler<StateInvalidatedEventArgs> StateInvalidated;

		public int Port { get; set; }

		public IRemotingService RemotingService { get; }

		public ICachedState CachedState { get; }

		public void Start()
		{
            // The first tick fires immediately; PollPeriod is read only here, so changing it after
            // Start has no effect.
            _timer = new Timer( OnTimer, null, TimeSpan.Zero, PollPeriod);
		}

		private void OnTimerTick()
		{
			lock(this)
			{
				if(_disposed)
					return;
				TimerTick?.Invoke(this, null);
			}
		} // OnTimerTick

		private void OnStateUpdated(StateUpdatedEventArgs e)
		{
			lock(this)
			{
				if(_disposed)
					return;
				StateUpdated?.Invoke(this, e);
			}
		}

		private void OnInvalidated(StateInvalidatedEventArgs e)
		{
			lock(this)
			{
				if(_disposed)
					return;
				StateInvalidated?.Invoke(this, e);
			}
		}

		private void OnTimer(object state)
		{
			try
			{
				// With a 2 s period and a 5 s service call, the overlapping ticks in between each
				// undo their increment and return.
				if(Interlocked.Increment(ref _onTimerCalls) > 1)
				{
					Interlocked.Decrement(ref _onTimerCalls);
					return;
				}
				try
				{
					OnTimerTick();
				}
				catch
				{
					// This try is outside the finally below, so the counter must be released here
					// before rethrowing.
					Interlocked.Decrement(ref _onTimerCalls);
					throw;
				}
				Hashtable sequenceNumbers;
				try
				{
					sequenceNumbers = CachedState.GetSequenceNumbers(_observedTypes);
					StateObjectBase[] updates = RemotingService.GetUpdates(sequenceNumbers);
					// _remotingState starts as CallSuccess; after an error, the first successful
					// call resets the invalidated cache before applying the updates.
					if(_remotingState == RemotingState.CallError)
					{
						_remotingState = RemotingState.CallSuccess;
						CachedState.Reset();
					}

					if(updates != null)
					{
						foreach(StateObjectBase state2 in updates)
						{
							CachedState.UpdateState(state2);
							OnStateUpdated(new StateUpdatedEventArgs(state2.GetType()));
						}
					}
					else if((_lastStatusMsgSynchTime.AddSeconds(StatusMsgSynchIntervalInSec)) < DateTime.UtcNow )
					{
						// Runs only on ticks with no updates, at most once per 60 seconds.
						CheckIfStatesAreSynchronised( sequenceNumbers );
					}
				}
				catch(OutOfMemoryException)
				{
					throw;
				}
				catch(Exception ex)
				{
					_remotingState = RemotingState.CallError;
					CachedState.Invalidate();
					OnInvalidated(new StateInvalidatedEventArgs(ex));
				}
				finally
				{
					Interlocked.Decrement(ref _onTimerCalls);
				}
			}
			catch(OutOfMemoryException)
			{
				throw;
			}
			catch
			{
			}
		}

        // A state can get out of synch -> A complete reset of the states is performed.
        private void CheckIfStatesAreSynchronised(Hashtable cachedSequenceNumbers)
        {
            Hashtable specialCachedSequenceNumbers = new Hashtable();
            StateObjectBase[] updates = null;
             // Stamped before the early returns, so even a check that does nothing waits another
             // 60 seconds.
             _lastStatusMsgSynchTime = DateTime.UtcNow;

            foreach (DictionaryEntry kp in cachedSequenceNumbers)
            {
                if ( (int)kp.Value > 0)
                {
                    // A cached 5 is sent as 4, so an in-sync service should see a difference and
                    // return its object; a zero is left out.
                    specialCachedSequenceNumbers.Add( kp.Key, (int)kp.Value - 1);
                }
            }

            if ( specialCachedSequenceNumbers.Count == 0)
                return;
            updates = RemotingService.GetUpdates(specialCachedSequenceNumbers);
            if (updates == null)
            {
                // No reply, even to the lowered numbers, means the two sides disagree, so the
                // whole cache is rebuilt.
                CachedState.Reset();
                return;
            }

            foreach (StateObjectBase updateSob in updates)
            {
                StatusMessageState statusMsg = updateSob as StatusMessageState;
                if (statusMsg != null)
                {
                    // Differing last-message times show that the cached message history has
                    // drifted from the service.
                    if (statusMsg.LastTimestamp != CachedState.LastChange)
                    {
                        CachedState.Reset();
                        return;
                    }
                }
            }
        }

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Same lock as the event raisers, so once Dispose returns, no handler starts and
			// running handlers have finished.
			lock(this)
			{
				if(!_disposed)
				{
					if(disposing)
					{
						if(_timer != null)
                            _timer.Dispose();
					}
				}
				_disposed = true;
			}
		}
		#endregion
	}
}
