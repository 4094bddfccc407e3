/*
 * Waits a short delay after being scheduled, then checks on a background worker whether the server
 * address responds. When it does, OnSiteWorking carries an address built from the server address
 * and the scheme that IsSiteWorking reported. A new ScheduleNextRun stores the address and aborts
 * any running worker, under a lock shared with worker creation, and then reschedules.
 */
using System;
using System.Threading;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Utilities.Threading;

namespace VideoOS.Administration.WpfControls.Login
{
    public class ExternalProviderInfoThread : BaseTimeDelayedThread
    {
        private const int CheckUrlDelayMilliSeconds = 500;
        /// <summary>
        /// Certificate argument for IsSiteWorking; it is false here, unlike ChangePasswordThread.
        /// </summary>
        private const bool AllowInvalidCertificate = false;

        private const string ExternalProviderInfoWorkThreadName = "ExternalProviderInfoWorkThread";

        private Thread _externalProviderInfoWorkThread;
        private readonly IUriHandler _uriHandler;
        private Uri _serverUri;
        /// <summary>
        /// Guards the worker field between ScheduleNextRun and OnTimeElapsed, so aborting a worker
        /// and creating a new one never interleave.
        /// </summary>
        private readonly object _lock = new object();
        
        public event EventHandler<ExternalProviderInfoEventArgs> OnSiteWorking;

        public ExternalProviderInfoThread(IUriHandler uriHandler) : base(CheckUrlDelayMilliSeconds, "ExternalProviderInfoThread")
        {
            _uriHandler = uriHandler ?? throw new ArgumentNullException(nameof(uriHandler));
        }

        public void ScheduleNextRun(Uri serverUri)
        {
            _serverUri = serverUri ?? throw new ArgumentNullException(nameof(serverUri));

            lock (_lock)
            {
                _externalProviderInfoWorkThread?.Abort();
            }

            ScheduleNextRun();
        }

        protected override bool OnHandleException(Exception err)
        {
            return false;
        }

        protected override void OnTimeElapsed()
        {
            lock (_lock)
            {
                _externalProviderInfoWorkThread = new Thread(() =>
                {
                    try
                    {
                        // _serverUri is read when the worker runs, so it reflects the most recent
                        // ScheduleNextRun at that moment.
                        if (_uriHandler.IsSiteWorking(_serverUri, out var scheme, AllowInvalidCertificate))
                        {
                            var args = new ExternalProviderInfoEventArgs();
                            // ForceModifyUri receives the scheme that IsSiteWorking reported for
                            // the server address.
                            args.WorkingUri = _uriHandler.ForceModifyUri(_serverUri, scheme);

                            OnSiteWorking?.Invoke(this, args);
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        // ignore thread abort
                    }
                });

                _externalProviderInfoWorkThread.Name = ExternalProviderInfoWorkThreadName;
                _externalProviderInfoWorkThread.Priority = ThreadPriority.Normal;
                _externalProviderInfoWorkThread.IsBackground = true;
                _externalProviderInfoWorkThread.Start();
            }

            // Joined outside the lock, so ScheduleNextRun can still take the lock and abort the
            // worker while this call waits.
            _externalProviderInfoWorkThread.Join();
        }

        protected override bool CanContinueWaiting()
        {
            return true;
        }

    }

    public class ExternalProviderInfoEventArgs : EventArgs
    {
        public Uri WorkingUri { get; set; }
    }
}
