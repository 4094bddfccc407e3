/*
 * Runs signature verification for a list of offline sources on a thread-pool thread, one source at
 * a time, and reports through events. StartVerifying queues Verify. For each source, Verify opens
 * the bank, collects the named tables and optionally their archives, and runs a
 * MediaStorageSignatureVerification. While that runs, a 100 ms timer samples its progress in
 * PollProgress. Events fire on the worker or timer threads, so handlers that touch UI must marshal
 * themselves. Cancel sets a flag checked between sources and forwards cancellation to the current
 * verifier.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Common.Telemetry;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.RemoteClient.Application.Data.Offline;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    internal class SignatureVerificationWorker: IDisposable
    {
        /// <summary>
        /// Verifier for the source now being processed; replaced per source and read from timer and
        /// caller threads by PollProgress and Cancel.
        /// </summary>
        private MediaStorageSignatureVerification _worker;
        private Timer _progressPollingTimer;
        /// <summary>
        /// Last TotalProgress reported, so an unchanged percentage is not raised again.
        /// </summary>
        private int _latestProgressChangedValue;
        private TimeSpan _progressPollingTimerInterval = TimeSpan.FromMilliseconds(100);
        private object _workerLock = new object();
        /// <summary>
        /// Volatile because these are written on the worker thread and read from the timer and
        /// caller threads.
        /// </summary>
        private volatile bool _canceling;
        private volatile int _sourceBeingVerifiedIndex;
        private volatile int _numberOfSourcesToVerify;

        internal event EventHandler<SourceVerifiedEventArgs> SourceVerified;
        internal event EventHandler<VerificationProgressChangedEventArgs> VerificationProgressChanged;
        internal event EventHandler<VerificationCompletedEventArgs> VerificationCompleted;
        /// <summary>
        /// Set under the lock in StartVerifying and cleared at the end of Verify; a StartVerifying
        /// call while busy is ignored.
        /// </summary>
        public bool IsBusy { get; private set; }

        public SignatureVerificationWorker()
        {
            // The timer is created without a due time, so it stays idle until Verify arms it for a
            // source.
            this._progressPollingTimer = new Timer(this.PollProgress);
        }

        public void StartVerifying(IList<OfflineSourceInfo> sourcesToVerify)
        {
            lock (_workerLock)
            {
                if (IsBusy)
                {
                    return;
                }
                // Clears any cancel left from an earlier run so it does not stop this one.
                _canceling = false;
                IsBusy = true;
                // The lock covers only the busy check and the queueing, so two callers cannot both
                // start; the work runs outside the lock.
                ThreadPool.QueueUserWorkItem(Verify, sourcesToVerify);
            }
        }

        public void Cancel()
        {
            // The flag stops the loop before the next source; the source in progress stops only
            // through the verifier's own Cancel.
            _canceling = true;
            if (_worker != null)
            {
                _worker.Cancel();
            }
        }

        private void Verify(object state)
        {
            IList<OfflineSourceInfo> sourcesToVerify = state as IList<OfflineSourceInfo>;

            if (sourcesToVerify == null)
            {
                return;
            }

            // Counts sources finished; PollProgress uses it as the whole-source part of overall
            // progress.
            _sourceBeingVerifiedIndex = 0;
            _numberOfSourcesToVerify = sourcesToVerify.Count;

            foreach (OfflineSourceInfo sourceInfo in sourcesToVerify)
            {
                if (_canceling)
                {
                    break;
                }
                try
                {
                    // A missing password is passed on as an empty string, both to the bank and to
                    // the verifier.
                    string clearPassword = sourceInfo.ClearPassword ?? string.Empty;
                    List<TableInfo> tablesToVerify = new List<TableInfo>();
                    VerificationResult verificationResult;
                    // The bank is opened only to resolve tables and is disposed before
                    // verification starts.
                    using (BankInfo bankInfo = new BankInfo(sourceInfo.BankPath, clearPassword))
                    {
                        foreach (string tableName in sourceInfo.TableNames)
                        {
                            var table = bankInfo.FindTable(tableName);
                            if (table != null)
                            {
                                // A virtual table itself is skipped, yet its archives are still
                                // added when requested.
                                if (!table.IsVirtualTable)
                                {
                                    tablesToVerify.Add(table);
                                }
                                if (sourceInfo.IncludeArchives && bankInfo.ArchiveMap.ContainsKey(table))
                                {
                                    tablesToVerify.AddRange(bankInfo.ArchiveMap[table]);
                                }
                            }
                        }
                    }

                    _worker = new MediaStorageSignatureVerification(tablesToVerify, clearPassword);

                    // Polling runs only while this source's blocking Verify call runs and is
                    // switched off right after.
                    _progressPollingTimer.Change(_progressPollingTimerInterval, _progressPollingTimerInterval);
                    verificationResult = _worker.Verify();
                    _progressPollingTimer.Change(Timeout.Infinite, Timeout.Infinite);

                    OnSourceVerified(new SourceVerifiedEventArgs(sourceInfo, verificationResult));
                    // Advanced only when a source finishes without an exception.
                    _sourceBeingVerifiedIndex++;
                }
                catch(Exception ex)
                {
                    ILogger logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
                    logger.LogError(ex, "An error occurred while verifying signatures of [{BankPath}] {ExceptionMessage}", sourceInfo.BankPath, ex.Message);
                }
            }
            IsBusy = false;
            // Full progress and completion are reported whether the run finished, was canceled or
            // had failures.
            OnVerificationProgressChanged(new VerificationProgressChangedEventArgs(1));
            OnVerificationCompleted(new VerificationCompletedEventArgs());
        }

        /// <summary>
        /// Converts the current verifier's percentage into overall progress across sources. For
        /// example, with 4 sources, index 1 and TotalProgress 50, progress is (1 + 0.5) / 4 =
        /// 0.375. The timer is paused while this runs so slow handlers do not overlap, then
        /// re-armed.
        /// </summary>
        private void PollProgress(object state)
        {
            if (_worker == null)
            {
                return;
            }
            _progressPollingTimer.Change(Timeout.Infinite, Timeout.Infinite);
            if (_latestProgressChangedValue != _worker.TotalProgress)
            {
                double sourceVerifiedTotalProgress = (double)_sourceBeingVerifiedIndex;
                // TotalProgress is read as a percentage from 0 to 100.
                double sourceBeingVerifiedProgress = (double)_worker.TotalProgress / 100d;
                double progressSoFar = (sourceVerifiedTotalProgress + sourceBeingVerifiedProgress) / _numberOfSourcesToVerify;
                OnVerificationProgressChanged(new VerificationProgressChangedEventArgs(progressSoFar));
                _latestProgressChangedValue = _worker.TotalProgress;
            }
            _progressPollingTimer.Change(_progressPollingTimerInterval, _progressPollingTimerInterval);
        }

        protected virtual void OnSourceVerified(SourceVerifiedEventArgs e)
        {
            SourceVerified?.Invoke(this, e);
        }

        protected  virtual void OnVerificationProgressChanged(VerificationProgressChangedEventArgs e)
        {
            VerificationProgressChanged?.Invoke(this, e);
        }

        protected virtual void OnVerificationCompleted(VerificationCompletedEventArgs e)
        {
            VerificationCompleted?.Invoke(this, e);
        }

        #region IDisposable Members

        private bool _disposed;


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing releases the timer and the current verifier; finalization only sets the flag,
        /// since managed objects are not touched then.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_progressPollingTimer != null)
                    {
                        _progressPollingTimer.Dispose();
                        _progressPollingTimer = null;
                    }
                    if (_worker != null)
                    {
                        _worker.Dispose();
                        _worker = null;
                    }
                }
                _disposed = true;
            }
        }

        ~SignatureVerificationWorker()
        {
            Dispose(false);
        }

        #endregion IDisposable Members
    }

    /// <summary>
    /// Pairs a verified source with its result; raised once per source that completes without an
    /// exception.
    /// </summary>
    internal class SourceVerifiedEventArgs : EventArgs
    {
        internal OfflineSourceInfo Source { get; private set; }
        internal VerificationResult Result { get; private set; }

        internal SourceVerifiedEventArgs(OfflineSourceInfo offlineSourceInfo, VerificationResult result)
        {
            Source = offlineSourceInfo;
            Result = result;
        }
    }

    /// <summary>
    /// Completion signal with no data; outcomes are delivered per source through
    /// SourceVerifiedEventArgs.
    /// </summary>
    public class VerificationCompletedEventArgs : EventArgs
    {
        public VerificationCompletedEventArgs()
        {
        }
    }
}
