/*
 * Polls the recording server about once a second on a background thread for the PTZ session of the
 * assigned Device, and mirrors the result into the first row of a WinForms grid. The constructor
 * adds that single row, Start launches the polling loop, and Deactivate clears the shared run flag
 * that the loop and both grid-writing methods check before acting. Results reach the grid through
 * BeginInvoke, so cell writes run on the grid's thread. A null result, a network failure or most
 * SOAP errors blank the row, while a general SOAP error ends the loop.
 */
using System;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;
using VideoOS.RecorderWebservice.Shared;
using VideoOS.Administration.AddIn.Properties;
using System.Threading;



namespace VideoOS.Administration.AddIn
{
    internal class SessionInfoUpdater
    {
        #region constants
        /// <summary>
        /// Pause in milliseconds after each poll; because it follows the request, the real period
        /// is one second plus the request time.
        /// </summary>
        private const int PTZSESSION_TIMER_INTERVAL = 1000;
        #endregion

        #region private variables
        private Thread ptzSessionTimerThread;
        DataGridView _sessionInfoGrid;
        /// <summary>
        /// Shared run flag: Start sets it, and Deactivate or a general SOAP error clears it. Calls
        /// already queued to the grid thread read it and do nothing once polling has stopped.
        /// </summary>
        private bool keepPtzSessionTimerThreadRunning = false;
        #endregion

        #region properties
        /// <summary>
        /// Read on every loop pass to find the recorder and device, so it must be assigned before
        /// Start.
        /// </summary>
        public Device Device { get; set; }

        /// <summary>
        /// Written from the polling thread after every successful request, including null results,
        /// before the stop check.
        /// </summary>
        public PtzSessionInfo LastReceivedSessionInfo { get; private set; }

        /// <summary>
        /// Delegate types that let the two grid methods re-queue themselves onto the grid's thread.
        /// </summary>
        private delegate void InvokeUpdatePtzSessionInformation(PtzSessionInfo ptzSessionInfo);
        private delegate void InvokeClearPtzSessionInformation();

        #endregion

        #region public methods
        public SessionInfoUpdater(DataGridView sessionInfoGrid)
        {
            _sessionInfoGrid = sessionInfoGrid;

            // Add a single row with cells
            DataGridViewRow sessionInfoRow = new DataGridViewRow();
            // CreateCells makes one cell per column already defined on the grid, so the four
            // columns addressed by the index constants must exist before construction.
            sessionInfoRow.CreateCells(sessionInfoGrid);
            sessionInfoGrid.Rows.Add(sessionInfoRow);
        }

        public void Deactivate()
        {
            // Only lowers the flag and does not wait for the thread. The loop exits at its next
            // check, after at most one more request and one sleep.
            if (ptzSessionTimerThread != null)
            {
                keepPtzSessionTimerThreadRunning = false;
            }
        }

        public void Start()
        {
            // Each call creates a new thread and replaces the stored reference.
            ptzSessionTimerThread = new Thread(PtzSessionTimerThread);

            this.keepPtzSessionTimerThreadRunning = true;
            this.ptzSessionTimerThread.Name = "PtzSessionTimerThread";
            this.ptzSessionTimerThread.Start();
        }
        private void PtzSessionTimerThread()
        {
            while (this.keepPtzSessionTimerThreadRunning)
            {
                // If no proxy is found, the loop skips the request, sleeps and tries again.
                RecorderApiProxy recorder = StaticApp.App.RecorderApiProxies[Device.IPHardware.IDRecorder];
                if (recorder != null)
                {
                    try
                    {
                        PtzSessionInfo ptzSessionInfo = recorder.GetPtzSessionInfo(Device.ID);
                        LastReceivedSessionInfo = ptzSessionInfo;
                        // The request may take a while, so the flag is checked again to leave the
                        // grid alone if Deactivate ran meanwhile.
                        if (!this.keepPtzSessionTimerThreadRunning)
                        {
                            break;
                        }
                        if (ptzSessionInfo != null)
                        {
                            UpdatePtzSessionInformation(ptzSessionInfo);
                        }
                        else
                        {
                            ClearPtzSessionInformation();
                        }
                    }
                    catch (System.Net.WebException)
                    {
                        if (!this.keepPtzSessionTimerThreadRunning)
                        {
                            break;
                        }
                        ClearPtzSessionInformation();
                    }
                    catch (System.Web.Services.Protocols.SoapException soapException)
                    {
                        RecorderApiSoapException recorderApiSoapException = RecorderApiSoapException.DecodeSoapException(soapException);
                        // A general error ends polling by clearing the flag itself; other SOAP
                        // errors only blank the row and keep polling.
                        if (recorderApiSoapException.ErrorNumber == VideoOS.Platform.Messaging.RecorderWebInterfaceErrorCode.GeneralError)  // service could be stopping.
                        {
                            this.keepPtzSessionTimerThreadRunning = false;
                            ClearPtzSessionInformation();
                            break;
                        }
                        else
                        {
                            if (!this.keepPtzSessionTimerThreadRunning)
                            {
                                break;
                            }
                            ClearPtzSessionInformation();
                        }
                    }
                }
                Thread.Sleep(PTZSESSION_TIMER_INTERVAL);
            }
        }

        private void UpdatePtzSessionInformation(PtzSessionInfo ptzSessionInfo)
        {
            if (_sessionInfoGrid.InvokeRequired)
            {
                // Posts the call asynchronously so the polling thread never waits on the UI. The
                // flag check below runs later, on the grid thread.
                _sessionInfoGrid.BeginInvoke(new InvokeUpdatePtzSessionInformation(UpdatePtzSessionInformation), new object[] { ptzSessionInfo });
                return;
            }
            if (!this.keepPtzSessionTimerThreadRunning)
            {
                return;
            }

            // A priority of 0 is shown as no active session.
            if (ptzSessionInfo.Priority == 0)
            {
                ClearPtzSessionInformation();
                return;
            }

            if (_sessionInfoGrid.Rows.Count > 0)
            {
                DataGridViewRow sessionInfoRow = _sessionInfoGrid.Rows[0];

                // Anonymous overrides patrolling, which overrides the user's display name or the
                // system-account text used when User is null.
                string userName = ptzSessionInfo.User == null ? AddInResources.MsgBoxPresetsSessionInfoSystemAccount : ptzSessionInfo.User.DisplayName;
                if (ptzSessionInfo.IsPatrolling)
                {
                    userName = AddInResources.PresetPatrollingSessionUser;
                }
                if (ptzSessionInfo.IsAnonymous)
                {
                    userName = AddInResources.AnonymousPtzName;
                }
                sessionInfoRow.Cells[SessionUserColumnIndex].Value = userName;

                // A reserved session shows priority 0, e.g. Priority 5 with Reserved true displays
                // 0 and the reserved-true text.
                int priority = ptzSessionInfo.Reserved ? 0 : ptzSessionInfo.Priority;
                sessionInfoRow.Cells[SessionPriorityColumnIndex].Value = priority;

                // Patrolling shows no timeout; otherwise TimeoutLeftSec 30 becomes 00:00:30.
                TimeSpan timeoutLeft = ptzSessionInfo.IsPatrolling ? TimeSpan.Zero : TimeSpan.FromSeconds(ptzSessionInfo.TimeoutLeftSec);
                sessionInfoRow.Cells[SessionTimeoutColumnIndex].Value = timeoutLeft;

                sessionInfoRow.Cells[SessionReservedColumnIndex].Value = ptzSessionInfo.Reserved ? AddInResources.PatrollingPresetReservedTrue : AddInResources.PatrollingPresetReservedFalse;
            }
        }

        private void ClearPtzSessionInformation()
        {
            if (_sessionInfoGrid.InvokeRequired)
            {
                _sessionInfoGrid.BeginInvoke(new InvokeClearPtzSessionInformation(ClearPtzSessionInformation));
                return;
            }
            if (!this.keepPtzSessionTimerThreadRunning)
            {
                return;
            }

            // Guards against the row having been removed from the grid.
            if (_sessionInfoGrid.Rows.Count > 0)
            {
                DataGridViewRow sessionInfoRow = _sessionInfoGrid.Rows[0];

                sessionInfoRow.Cells[SessionUserColumnIndex].Value = "";
                sessionInfoRow.Cells[SessionPriorityColumnIndex].Value = 0;
                sessionInfoRow.Cells[SessionTimeoutColumnIndex].Value = TimeSpan.Zero;
                sessionInfoRow.Cells[SessionReservedColumnIndex].Value = AddInResources.PatrollingPresetReservedFalse;
            }
        }
        
        /// <summary>
        /// Cell positions within the single session row, in column order user, priority, timeout,
        /// reserved.
        /// </summary>
        public static readonly int SessionUserColumnIndex = 0;
        public static readonly int SessionPriorityColumnIndex = 1;
        public static readonly int SessionTimeoutColumnIndex = 2;
        public static readonly int SessionReservedColumnIndex = 3;

        #endregion
    }
}
