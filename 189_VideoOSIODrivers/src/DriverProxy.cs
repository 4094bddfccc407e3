/*
 * Holds one InteropDriverProxy, which Load creates and Dispose releases, so Load must run before
 * the proxy exists.
 */
using System;
using VideoOS.IO.Drivers.Interop;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Holds and manages the lifetime of the interop driver proxy instance.
    /// </summary>
    public class DriverProxy : IDisposable
    {
        private InteropDriverProxy _driverProxy;

        public void Load()
        {
            _driverProxy = new InteropDriverProxy();
        }

        #region IDispose implementation
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check means Dispose before Load, or a second Dispose, does nothing.
                // Clearing the field afterwards stops a repeat call from disposing the same proxy
                // twice.
                if (_driverProxy != null)
                {
                    _driverProxy.Dispose();
                    _driverProxy = null;
                }
            }
        }

        #endregion

    }
}
