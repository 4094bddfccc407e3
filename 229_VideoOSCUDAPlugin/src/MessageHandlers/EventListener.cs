/*
 * Turns platform "Server.NewEventsIndication" messages into an observable stream of BaseEvent
 * values. Start registers a receiver with the EnvironmentManager, and Stop unregisters it. Both
 * are guarded, so repeated calls have no extra effect. While registered, each event in an incoming
 * collection is pushed to subscribers. Close or Dispose completes and disposes the subject, after
 * which incoming events are dropped.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class EventListener : IDisposable
    {
        private Subject<BaseEvent> _eventSubject = new Subject<BaseEvent>();
        object _eventReceiver;
        private bool _disposed;

        public IObservable<BaseEvent> EventObservable => _eventSubject;

        public void Start()
        {
            // Keeping the receiver handle prevents a second registration and lets Stop unregister
            // exactly this one.
            if (_eventReceiver == null)
                _eventReceiver = EnvironmentManager.Instance.RegisterReceiver(EventsHandler, new MessageIdFilter("Server.NewEventsIndication"));
        }

        public void Stop()
        {
            if (_eventReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_eventReceiver);
                _eventReceiver = null;
            }
        }

        public void Close()
        {
            CloseEventSubject();
        }

        /// <summary>
        /// Messages whose Data is not a BaseEvent collection are ignored. The handler always
        /// returns null.
        /// </summary>
        private object EventsHandler(Message message, FQID destination, FQID sender)
        {
            if (message.Data is ICollection<BaseEvent> eventList)
            {
                foreach (var baseEvent in eventList)
                {
                    // The null check drops events that arrive after the subject has been closed.
                    _eventSubject?.OnNext(baseEvent);
                }
            }
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Subscribers receive OnCompleted before disposal. The field is then cleared, so a second
        /// call does nothing.
        /// </summary>
        private void CloseEventSubject()
        {
            if (_eventSubject != null)
            {
                _eventSubject.OnCompleted();
                _eventSubject.Dispose();
                _eventSubject = null;
            }
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    CloseEventSubject();
                    _disposed = true;
                }
            }
        }
    }
}
