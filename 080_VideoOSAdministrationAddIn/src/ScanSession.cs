/*
 * Runs one hardware discovery scan against a recorder over an IServerCommandResponse channel and
 * turns the replies into events. A Start... method builds a HardwareScanCommand, and
 * SendStartCommand records its recorder, session and token before sending it. Cancel sends a
 * second command whose token is kept separately. Every incoming response is matched against those
 * two tokens and passed to HandleScanResponse or HandleCancelResponse, and these end the session
 * through OnSessionFinished. An optional client countdown, restarted by each matching response,
 * raises ClientTimeout when the server stays silent for ClientTimeoutTimeSpan.
 */
using System.Diagnostics;
using System;
using System.Net;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.DeviceDiscovery;
using System.Threading;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Carries one parsed ScanResult from a progress response to ScanProgress handlers.
    /// </summary>
    internal class ScanProgressEventArgs : EventArgs
    {
        public ScanResult ScanResult { get; private set; }

        public ScanProgressEventArgs(ScanResult scanResult)
        {
            ScanResult = scanResult;
        }
    }

    /// <summary>
    /// Wraps the server response that made a scan or cancel fail. The constructor rejects null, so
    /// ScanError and CancelError handlers can read Response without checking it.
    /// </summary>
    internal class ScanSessionErrorResponseEventArgs : EventArgs
    {
        public ResponseBase Response { get; private set; }

        public ScanSessionErrorResponseEventArgs(ResponseBase response)
        {
            if (response == null)
            {
                throw new ArgumentNullException("response");
            }
            Response = response;
        }
    }

    /// <summary>
    /// Each instance can run one scan. Subscribe to the events and set ClientTimeoutTimeSpan before
    /// calling a Start... method, and call UnregisterEvents when the session is no longer needed.
    /// </summary>
    internal class ScanSession
    {
        #region Public properties

        /// <summary>
        /// Set to true by SendStartCommand and cleared only by OnSessionFinished, so it stays true
        /// after a ClientTimeout.
        /// </summary>
        public bool IsScanning { get; private set; }
        public Guid RecorderId { get; private set; }
        public Guid SessionId { get; private set; }
        public TimeSpan ClientTimeoutTimeSpan { get; set; }
        #endregion

        #region Public events

        public event EventHandler<EventArgs> SessionFinished;
        /// <summary>
        /// IsScanning is cleared before handlers run, so they already see the session as stopped,
        /// and any response that arrives later is dropped in serverManager_ResponseReceived.
        /// </summary>
        protected void OnSessionFinished(EventArgs e)
        {
            IsScanning = false;
            if (SessionFinished != null)
            {
                SessionFinished(this, e);
            }
        }

        public event EventHandler<EventArgs> ClientTimeout;
        /// <summary>
        /// Raised on a thread pool thread by the wait callback, not on the thread that started the
        /// scan. It does not finish the session, so a late reply can still complete it.
        /// </summary>
        private void OnClientTimeout(EventArgs e)
        {
            if (ClientTimeout != null)
            {
                ClientTimeout(this, e);
            }
        }
        #region ScanStart result events

        public event EventHandler<EventArgs> ScanComplete;
        protected void OnScanComplete(EventArgs e)
        {
            if (ScanComplete != null)
            {
                ScanComplete(this, e);
            }
        }

        public event EventHandler<ScanProgressEventArgs> ScanProgress;
        protected void OnScanProgress(ScanProgressEventArgs e)
        {
            if (ScanProgress != null)
            {
                ScanProgress(this, e);
            }
        }

        public event EventHandler<EventArgs> ScanTimeOut;
        protected void OnScanTimeOut(EventArgs e)
        {
            if (ScanTimeOut != null)
            {
                ScanTimeOut(this, e);
            }
        }

        public event EventHandler<ScanSessionErrorResponseEventArgs> ScanError;
        protected void OnScanError(ScanSessionErrorResponseEventArgs e)
        {
            if (ScanError != null)
            {
                ScanError(this, e);
            }
        }
        #endregion
        #region Cancel result events.
        public event EventHandler<EventArgs> CancelComplete;
        protected void OnCancelComplete(EventArgs e)
        {
            if (CancelComplete != null)
            {
                CancelComplete(this, e);
            }
        }

        public event EventHandler<EventArgs> CancelTimeout;
        protected void OnCancelTimeout(EventArgs e)
        {
            if (CancelTimeout != null)
            {
                CancelTimeout(this, e);
            }
        }

        public event EventHandler<ScanSessionErrorResponseEventArgs> CancelError;
        protected void OnCancelError(ScanSessionErrorResponseEventArgs e)
        {
            if (CancelError != null)
            {
                CancelError(this, e);
            }
        }
        #endregion
        #endregion
        #region Private fields
        /// <summary>
        /// Lets a cancel check IsScanning and record its token as one step.
        /// </summary>
        private object sync;
        private IServerCommandResponse serverManager;
        /// <summary>
        /// Token of the start command. It is never cleared, so it also marks the session as used.
        /// </summary>
        private Guid startCommandTokenId;
        /// <summary>
        /// Stays empty until Cancel sends a command, and is not cleared afterwards.
        /// </summary>
        private Guid cancelCommandTokenId;
        private RegisteredWaitHandle clientTimeoutHandle;
        /// <summary>
        /// The object the countdown waits on; the wait ends by its time-out.
        /// </summary>
        private ManualResetEvent clientTimeoutEvent;
        #endregion

        /// <summary>
        /// Initializes a new instance of the ScanSession class.
        /// </summary>
        /// <param name="serverManager">Used to send commands and receive responses.</param>
        public ScanSession(IServerCommandResponse serverManager)
        {
            sync = new object();
            this.serverManager = serverManager;
            // The subscription keeps this session reachable from serverManager and receiving its
            // responses until UnregisterEvents removes it.
            this.serverManager.ResponseReceived += new EventHandler<ResponseReceivedEventArgs>(serverManager_ResponseReceived);
            clientTimeoutEvent = new ManualResetEvent(false);
            ClientTimeoutTimeSpan = TimeSpan.Zero;
        }

        /// <summary>
        /// Removing works with a new delegate because delegates to the same method on the same
        /// object compare equal.
        /// </summary>
        public void UnregisterEvents()
        {
            serverManager.ResponseReceived -= new EventHandler<ResponseReceivedEventArgs>(serverManager_ResponseReceived);
        }

        #region Public methods
        /// <summary>
        /// Start express scan session.
        /// </summary>
        public void StartExpressScanSession(Guid recorderId, Credentials credentials, bool useDefaultCredentials, bool useSecurePort, ScanPriorities prioritizedDrivers)
        {
            HardwareScanCommand scanCommand = new HardwareScanCommand();
            scanCommand.StartExpressScanSession(recorderId, credentials, useDefaultCredentials, useSecurePort, prioritizedDrivers);
            // The four Start... methods differ only in how the command is filled, and all send it
            // through SendStartCommand.
            SendStartCommand(scanCommand);
        }

        /// <summary>
        /// Start range scan session.
        /// </summary>
        public void StartRangeScanSession(Guid recorderId, Credentials credentials, bool useDefaultCredentials, ScanPriorities prioritizedDrivers, ScanPriorities selectedDrivers, AddressIntervals addressIntervals)
        {
            HardwareScanCommand scanCommand = new HardwareScanCommand();
            scanCommand.StartRangeScanSession(recorderId, credentials, useDefaultCredentials, prioritizedDrivers, selectedDrivers, addressIntervals);
            SendStartCommand(scanCommand);
        }

        /// <summary>
        /// Start manual scan session.
        /// </summary>
        public void StartManualScanSession(Guid recorderId, Credentials credentials, bool useDefaultCredentials, ScanPriorities prioritizedDrivers, ScanPriorities selectedDrivers, AddressDriverPairs addressDriverPairs)
        {
            HardwareScanCommand scanCommand = new HardwareScanCommand();
            scanCommand.StartManualScanSession(recorderId, credentials, useDefaultCredentials, prioritizedDrivers, selectedDrivers, addressDriverPairs);
            SendStartCommand(scanCommand);
        }

        /// <summary>
        /// Start hosted scan session.
        /// </summary>
        public void StartHostedScanSession(Guid recorderId, HostedScanParameters hostedScanParameters)
        {
            HardwareScanCommand scanCommand = new HardwareScanCommand();
            scanCommand.StartHostedScanSession(recorderId, hostedScanParameters);
            SendStartCommand(scanCommand);
        }

        /// <summary>
        /// Uses the RecorderId and SessionId recorded by the start command. If no scan is running,
        /// SendCancelCommand returns without sending.
        /// </summary>
        public void Cancel()
        {
            HardwareScanCommand scanCommand = new HardwareScanCommand();
            scanCommand.CancelScanSession(RecorderId, SessionId);
            SendCancelCommand(scanCommand);
        }

        /// <summary>
        /// Is a <see cref="Cancel"/> request pending?
        /// </summary>
        public bool IsCancelPending
        {
            // Stays true even after the cancel reply has been handled.
            [DebuggerStepThrough]
            get { return cancelCommandTokenId != Guid.Empty; }
        }

        /// <summary>
        /// Guards clientTimeoutHandle, which the caller's thread, the response thread and the
        /// thread pool callback all touch.
        /// </summary>
        private object clientTimeoutHandleSync = new object();

        /// <summary>
        /// Starts the hardware discovery timeout. If the timeout is reached <see cref="ClientTimeout"/> is triggerd.
        /// </summary>
        private void ClientTimeoutStart()
        {
            // Nothing is registered when the countdown is off, so the handle stays null and the
            // later reset and stop calls do nothing.
            if (ClientTimeoutTimeSpan == TimeSpan.Zero) { return; }
            lock (clientTimeoutHandleSync)
            {
                // Start timeout countdown
                clientTimeoutHandle = ThreadPool.RegisterWaitForSingleObject(clientTimeoutEvent, ClientTimeoutWaitCallBack, null, ClientTimeoutTimeSpan, true);
            }
        }

        /// <summary>
        /// Stops the hardware discovery timeout. <see cref="ClientTimeout"/> is not triggerd.
        /// </summary>
        private void ClientTimeoutStop()
        {
            lock (clientTimeoutHandleSync)
            {
                // Stop timeout countdown, if it has been started.
                if (clientTimeoutHandle != null)
                {
                    // After Unregister the callback cannot run for this registration, and clearing
                    // the handle stops a later reset from restarting it.
                    clientTimeoutHandle.Unregister(null);
                    clientTimeoutHandle = null;
                }
            }
        }

        /// <summary>
        /// Reset the client timeout countdown.
        /// </summary>
        private void ClientTimeoutReset()
        {
            lock (clientTimeoutHandleSync)
            {
                // Stop timeout countdown, if it has been started.
                if (clientTimeoutHandle != null)
                {
                    // The old registration is dropped before a new one is made, so only one
                    // countdown runs at a time.
                    clientTimeoutHandle.Unregister(null);
                    // Restart timeout countdown, if a ClientTimeout is configured.
                    if (ClientTimeoutTimeSpan != TimeSpan.Zero)
                    {
                        // Start timeout countdown
                        clientTimeoutHandle = ThreadPool.RegisterWaitForSingleObject(clientTimeoutEvent, ClientTimeoutWaitCallBack, null, ClientTimeoutTimeSpan, true);
                    }
                }
            }
        }

        /// <summary>
        /// Timeout has been hit. Stop timeout countdown and raise <see cref="ClientTimeout"/> event.
        /// </summary>
        private void ClientTimeoutWaitCallBack(object state, bool timedout)
        {
            // The registration runs only once, so its handle is released here before the event is
            // raised.
            ClientTimeoutStop();
            if (timedout)
            {
                OnClientTimeout(new EventArgs());
            }
        }
        #endregion

        #region Private methods
        private void SendStartCommand(HardwareScanCommand command)
        {
            // A second start on a running session throws instead of replacing the tokens the
            // response handler matches on.
            if (IsScanning)
            {
                throw new InvalidOperationException("The session is already scanning.");
            }
            // Because this token is never reset, starting again after the session finished also
            // throws; a new scan needs a new ScanSession.
            if (startCommandTokenId != Guid.Empty)
            {
                throw new InvalidOperationException("A start scan command has already been send from this session.");
            }
            // State is recorded, and the countdown started, before sending so a response that
            // arrives during SendCommand is recognised by its token and can stop the countdown.
            IsScanning = true;
            RecorderId = command.RecorderId;
            SessionId = command.SessionId;
            startCommandTokenId = command.Token;
            // Negative spans are skipped here, and zero is skipped again inside
            // ClientTimeoutStart.
            if (ClientTimeoutTimeSpan > TimeSpan.Zero)
            {
                ClientTimeoutStart();
            }
            serverManager.SendCommand(command);
        }

        private void SendCancelCommand(HardwareScanCommand command)
        {
            // This check is outside the lock, so only the IsScanning test and the token write are
            // done together.
            if (cancelCommandTokenId != Guid.Empty)
            {
                throw new InvalidOperationException("A cancel scan command has already been sent from this session.");
            }
            lock (sync)
            {
                // Once the session has finished, the cancel is dropped without being sent, and
                // IsCancelPending stays false.
                if (!IsScanning)
                {
                    return;
                }
                cancelCommandTokenId = command.Token;
                serverManager.SendCommand(command);
            }
        }

        /// <summary>
        /// Handlers raised from here run on whatever thread serverManager raises ResponseReceived
        /// on.
        /// </summary>
        private void serverManager_ResponseReceived(object sender, ResponseReceivedEventArgs e)
        {
            // Responses to other sessions on the shared serverManager neither reset the countdown
            // nor raise events.
            if (!IsResponseForThisSession(e.Response))
                return;

            // Reset timeout countdown.
            ClientTimeoutReset();

            // Message could have been received after stop scanning occured.
            if (!IsScanning)
                return;

            // The start token is checked first, so progress and completion of the scan go to
            // HandleScanResponse even while a cancel is pending.
            if (e.Response.Token == startCommandTokenId)
            {
                HandleScanResponse(e);
            }
            else if (e.Response.Token == cancelCommandTokenId)
            {
                HandleCancelResponse(e);
            }
        }

        private bool IsResponseForThisSession(ResponseBase response)
        {
            // Both tokens count, so a reply to the cancel also keeps the countdown alive.
            return response.Token == startCommandTokenId || response.Token == cancelCommandTokenId;
        }

        private void HandleScanResponse(ResponseReceivedEventArgs e)
        {
            if (e.Response is HardwareScanProgressResponse)
            {
                // Each progress response carries the whole scan state as XML, parsed into a
                // ScanResult that handlers receive before completion is checked.
                ScanResult scanResult = ScanResult.FromXml(((HardwareScanProgressResponse)e.Response).ScanResultXml);
                OnScanProgress(new ScanProgressEventArgs(scanResult));
                // On completion the order is: stop the countdown, raise ScanComplete, then
                // SessionFinished. Stopping first means ClientTimeout cannot fire while handlers
                // run.
                if (scanResult.Completed)
                {
                    ClientTimeoutStop();
                    OnScanComplete(new EventArgs());
                    OnSessionFinished(new EventArgs());
                }
            }
            else if (e.Response is TimeoutResponse)
            {
                // A server timeout ends the session just as completion does, but raises
                // ScanTimeOut instead of ScanComplete.
                ClientTimeoutStop();
                OnScanTimeOut(new EventArgs());
                OnSessionFinished(new EventArgs());
            }
            else
            {
                ClientTimeoutStop();
                // Any other response type counts as a failure and is passed to the handlers
                // unchanged.
                OnScanError(new ScanSessionErrorResponseEventArgs(e.Response));
                OnSessionFinished(new EventArgs());
            }
        }

        private void HandleCancelResponse(ResponseReceivedEventArgs e)
        {
            // Each of the three outcomes stops the countdown and finishes the session, so after
            // any reply to the cancel, later scan progress is ignored.
            if (e.Response is SuccessResponse)
            {
                ClientTimeoutStop();
                OnCancelComplete(new EventArgs());
                OnSessionFinished(new EventArgs());
            }
            else if (e.Response is TimeoutResponse)
            {
                ClientTimeoutStop();
                OnCancelTimeout(new EventArgs());
                OnSessionFinished(new EventArgs());
            }
            else
            {
                ClientTimeoutStop();
                OnCancelError(new ScanSessionErrorResponseEventArgs(e.Response));
                OnSessionFinished(new EventArgs());
            }
        }

        #endregion
    }

    /// <summary>
    /// Holds a fixed set of progress values passed to its constructor; it has no setters and does
    /// no checking, so ProgressCurrent is not kept within ProgressMax.
    /// </summary>
    internal class ScanSessionStatus
    {
        private int progressMax;
        private int progressCurrent;
        private string currentInfo;
        private IPAddress currentIPAddress;
        /// <summary>
        /// The field keeps its spelling in the constructor parameter and in the
        /// DeviceDetechedAtIPAddress property.
        /// </summary>
        private bool deviceDetechedAtIPAddress;

        public ScanSessionStatus(int progressMax, int progressCurrent, string currentInfo, IPAddress currentIPAddress, bool deviceDetechedAtIPAddress)
        {
            this.progressMax = progressMax;
            this.progressCurrent = progressCurrent;
            this.currentInfo = currentInfo;
            this.currentIPAddress = currentIPAddress;
            this.deviceDetechedAtIPAddress = deviceDetechedAtIPAddress;
        }

        public int ProgressMax
        {
            get
            {
                return progressMax;
            }
        }

        public int ProgressCurrent
        {
            get
            {
                return progressCurrent;
            }
        }

        public string CurrentInfo
        {
            get
            {
                return currentInfo;
            }
        }

        public IPAddress CurrentIPAddress
        {
            get
            {
                return currentIPAddress;
            }
        }

        public bool DeviceDetechedAtIPAddress
        {
            get
            {
                return deviceDetechedAtIPAddress;
            }
        }

    }
}
