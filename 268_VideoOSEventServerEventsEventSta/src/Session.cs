/*
 * Stands for one subscriber session. It owns an event engine built for its user and forwards
 * subscription updates, resume requests, current-state queries and receiver changes to that
 * engine. Each session gets a random id when it is constructed. Disposing the session disposes the
 * engine once. Marking the session inactive detaches the receiver by handing null to the engine.
 */
namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi
{
    using System;
    using System.Net;
    using System.Threading.Tasks;
    using VideoOS.Common.UserAuthentication;
    using VideoOS.EventServer.Events.Domain.Entity;
    using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;

    public class Session : ISession
    {
        private readonly IEventEngine _eventEngine;

        /// <summary>
        /// Generated once per instance. The session cache uses it as the key for both active and
        /// parked sessions.
        /// </summary>
        public Guid SessionId { get; } = Guid.NewGuid();

        public Session(
                IEventEngineFactory eventEnginefactory,
                IUser user)
        {
            _eventEngine = eventEnginefactory.Create(user);
            User = user;
        }

        public IUser User { get; }

        public (Guid subscriptionId, HttpStatusCode httpStatus, string message) UpdateSubscription(
            ISubscriptionUpdate subscriptionUpdate)
        {
            return _eventEngine.UpdateSubscription(subscriptionUpdate);
        }

        public bool ResumeFromEvent(Guid lastGoodEventId)
        {
            return _eventEngine.ResumeFromEvent(lastGoodEventId);
        }

        #region IDisposable Support

        private bool _disposedValue;

        public async Task GetCurrentState(Func<System.Collections.Generic.IEnumerable<Event>, Task> func)
        {
            await _eventEngine.GetCurrentState(func);
        }

        /// <summary>
        /// Guarded by _disposedValue, so repeated calls dispose the engine only once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _eventEngine.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public void SetEventReceiver(IAsyncEventReceiver eventReceiver)
        {
            // A null receiver is rejected here; only SetSessionActiveState(false) clears the
            // receiver.
            _eventEngine.SetEventReceiver(eventReceiver ?? throw new ArgumentNullException(nameof(eventReceiver)));
        }

        public void SetSessionActiveState(bool activeState)
        {
            // Passing true does nothing; a receiver is attached again only through
            // SetEventReceiver.
            if (!activeState)
            {
                _eventEngine.SetEventReceiver(null);
            }
        }
    }
}
