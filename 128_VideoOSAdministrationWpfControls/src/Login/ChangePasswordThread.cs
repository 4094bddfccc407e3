/*
 * Waits a short delay after being scheduled, then checks on a background worker whether the
 * change-password address responds. It raises OnSiteWorking when the address does respond. Each
 * ScheduleNextRun call stores the address and aborts a worker that is still running before
 * rescheduling.
 */
using System;
using System.Threading;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Utilities.Threading;

namespace VideoOS.Administration.WpfControls.Login
{
    public sealed class ChangePasswordThread : BaseTimeDelayedThread
    {
        private const int CheckChangePasswordUrlDelayMilliSeconds = 500;
        /// <summary>
        /// Passed as IsSiteWorking's certificate argument. It is true here and false in
        /// ExternalProviderInfoThread.
        /// </summary>
        private const bool AllowInvalidCertificate = true;

        private const string ChangePasswordWorkThreadName = "ChangePasswordWorkThread";

        private Thread _changePasswordWorkThread;
        private readonly IUriHandler _uriHandler;
        private Uri _changePasswordUri;

        public event EventHandler OnSiteWorking;

        public ChangePasswordThread(IUriHandler uriHandler) : base(CheckChangePasswordUrlDelayMilliSeconds, "ChangePasswordThread")
        {
            _uriHandler = uriHandler ?? throw new ArgumentNullException(nameof(uriHandler));
        }

        public void ScheduleNextRun(Uri changePasswordUri)
        {
            _changePasswordUri = changePasswordUri ?? throw new ArgumentNullException(nameof(changePasswordUri));

            // Aborting before rescheduling stops a check against the previous address from
            // carrying on.
            _changePasswordWorkThread?.Abort();
            
            ScheduleNextRun();
        }
        
        protected override bool OnHandleException(Exception err)
        {
            return false;
        }

        protected override void OnTimeElapsed()
        {
            _changePasswordWorkThread = new Thread(() =>
            {
                try
                {
                    // The scheme out value is discarded; only whether the site answers matters
                    // here.
                    if (_uriHandler.IsSiteWorking(_changePasswordUri, out var _, AllowInvalidCertificate))
                    {
                        // Raised on the worker thread, so UI subscribers must marshal to their
                        // dispatcher.
                        OnSiteWorking?.Invoke(this, EventArgs.Empty);
                    }
                }
                catch (ThreadAbortException)
                {
                    // ignore thread abort
                }
            });

            _changePasswordWorkThread.Name = ChangePasswordWorkThreadName;
            _changePasswordWorkThread.Priority = ThreadPriority.Normal;
            _changePasswordWorkThread.IsBackground = true;
            _changePasswordWorkThread.Start();
            // Join blocks this call until the check completes or is aborted.
            _changePasswordWorkThread.Join();
        }

        protected override bool CanContinueWaiting()
        {
            return true;
        }

    }
}
