using System;
// @tag Implementation;Base Proxy item class;Proxy;
namespace VideoOS.Mobile.Portable.Utilities.ProxyPattern
{
    public abstract class ProxyItem<TI>
         : IProxyItem<TI>, IDisposable
    {
        public abstract TI GetProxy { get; }

        private bool _disposed;

        /// <summary>
        /// Destructor for processing when need destruction
        /// </summary>
        public Action<ProxyItem<TI>> OnDestruction; // when some object references it, this pointer has to be cleared

        ~ProxyItem()
        {
            // The finalizer passes true, so OnDestruction also runs on the finalizer thread when
            // the item is not disposed.
            this.Dispose(true);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // need to destroy the object then, call "overriden".
                if (disposing)
                {
                    this.OnDestruction?.Invoke(this);
                }
                this._disposed = true;
            }
        }
    }
}
