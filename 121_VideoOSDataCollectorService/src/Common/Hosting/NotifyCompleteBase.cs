using System.Threading;
using Microsoft.Extensions.Hosting;

namespace VideoOS.DataCollector.Service.Common.Hosting
{
    /// <summary>
    /// Registers its own cancellation source under the concrete type name, so two services of the
    /// same type would share that name.
    /// </summary>
    public abstract class NotifyCompleteBase : BackgroundService
    {
        private readonly NotifyCompleteService? _applicationStartup;
        private readonly string _cancellationName;
        private readonly CancellationTokenSource _cancellationTokenSource = new();
        private bool disposedValue;

        protected NotifyCompleteBase(INotifyComplete applicationStartup)
        {
            _cancellationName = GetType().Name;
            // Only an INotifyComplete that is a NotifyCompleteService gets registration and
            // completion calls; any other implementation is ignored.
            _applicationStartup = applicationStartup as NotifyCompleteService;
            _applicationStartup?.RegisterSource(_cancellationName, _cancellationTokenSource);
        }

        /** 
          This is a quick fix for notifying the calling process that an
          asynchronous call has completed without having to add a delegate
          such as OnComplete to some extended object.
      */

        public virtual void NotifyComplete()
        {
            _applicationStartup?.NotifyComplete(_cancellationName);
        } 

        public override void Dispose()
        {
            Dispose(disposing: true);
        }
        /// <summary>
        /// base.Dispose runs on every call, even when this object was already disposed; the token
        /// source is disposed only once.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _cancellationTokenSource.Dispose();
                }

                disposedValue = true;
            }

            base.Dispose();
        }
    }
}
