/*
 * Forwards the stream's data, event, failure and pause properties to a single inner stream. The
 * inner stream must be set through SetSource before any of these properties is used.
 * SetSourceInternal is not virtual, so subclasses that override SetSource can still set the
 * forwarding target. Dispose only sets the disposed flag.
 */
using System;
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.VideoSource
{
    // producer 
    public class RsStreamProxy<TData> : IRsStream<TData>, IRsStreamSource<TData>, IDisposable
    {
        private IRsStream<TData> _proxy;

        public RsStreamProxy(IRsStream<TData> proxy) : this()
        {
            SetSource(proxy);
        }

        public RsStreamProxy()
        {
        }

        public virtual OnStreamData<TData> OnData
        {
            get
            {
                // The getter and setter read and write the inner stream's callback directly; the
                // proxy stores no callback of its own.
                return _proxy.OnData;
            }
            set
            {
                _proxy.OnData = value;
            }
        }
        public OnEventData OnEvent
        {
            get
            {
                return _proxy.OnEvent;
            }
            set
            {
                _proxy.OnEvent = value;
            }
        }
        public OnFailCallback OnFail
        {
            get
            {
                return _proxy.OnFail;
            }
            set
            {
                _proxy.OnFail = value;
            }
        }

        public bool IsPaused
        {
            get
            {
                return _proxy.IsPaused;
            }
            set
            {
                _proxy.IsPaused = value;
            }
        }

        // consumer 
        public virtual void SetSource(IRsStream<TData> proxy)
        {
            SetSourceInternal(proxy);
        }

        /// <summary>
        /// Subclasses call this when their own SetSource override does something else, so the
        /// forwarding target can still be set.
        /// </summary>
        protected void SetSourceInternal(IRsStream<TData> proxy)
        {
            _proxy = proxy;
        }

        ~RsStreamProxy()
        {
            Dispose(true);
        }

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the flag is set, so a second call does nothing.
            if (!_disposed)
            {
                _disposed = true;
            }
        }
    }
}
