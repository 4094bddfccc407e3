/*
 * Runs a background thread for one LPR server that repeatedly asks the server for detected license
 * plates and hands them to a recognition handler backed by the plate-list database. Init starts
 * the thread, which blocks until SetVideoSources signals the shared reset event, then loops until
 * Close clears the run flag. Each pass fetches plates through a retrying command client and
 * processes them; a database error keeps the fetched plates for the next pass instead of fetching
 * again. Two event-args classes carry the registered services and a server's status response.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.Platform;
using static VideoOS.Platform.Configuration;
using VideoOS.LPR.Common.WCF;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.DB;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.WebService;

namespace VideoOS.LPR.Plugin.Background
{
    public class ServiceChangeEventArgs : EventArgs
    {
        public Collection<ServiceURIInfo> RegisteredServices { get; private set; }

        public ServiceChangeEventArgs(Collection<ServiceURIInfo> registeredServices)
        {
            RegisteredServices = registeredServices;
        }
    }

    public class StatusReceivedEventArgs : EventArgs
    {
        public Guid ServerId { get; private set; }
        public GetStatusResp Status { get; private set; }

        public StatusReceivedEventArgs(Guid serverId, GetStatusResp status)
        {
            ServerId = serverId;
            Status = status;
        }
    }


    public class LPRRecognitionCollector : IDisposable
    {
        private ServiceURIInfo _lprServerInfo;
        private Thread _thread;
        private ServerCommandClientManager _commandClientManager;
        private LPRRecognitionHandler _recognitionHandler;
        private bool _run = true;
        /// <summary>
        /// Five seconds, passed to the server as the hang time of each plate request.
        /// </summary>
        private readonly TimeSpan _hangTime = new TimeSpan(0, 0, 0, 5);

        /// <summary>
        /// Starts unsignalled and is set by SetVideoSources and by Close. As a manual-reset event
        /// it stays signalled, so only the thread's first wait ever blocks.
        /// </summary>
        private ManualResetEvent _resetEvent = new ManualResetEvent(false);


        public LPRRecognitionCollector(ServiceURIInfo lprServerInfo, ServerCommandClientManager commandClientManager, DBLicensePlateLists dbHandler)
        {
            _lprServerInfo = lprServerInfo;
            _commandClientManager = commandClientManager;
            _recognitionHandler = new LPRRecognitionHandler(dbHandler);
        }

        #region Public methods

        public void Init()
        {
            _thread = new Thread(ThreadFunction);
            // The name and both cultures are copied from the calling thread, so text formatted on
            // the new thread uses the caller's culture.
            _thread.Name = String.Format(CultureInfo.CurrentCulture, "Recognition thread on LPR server {0}", _lprServerInfo.Name);
            _thread.CurrentCulture = CultureInfo.CurrentCulture;
            _thread.CurrentUICulture = CultureInfo.CurrentUICulture;
            _thread.Start();
        }

        public void Close()
        {
            _run = false;
            // Wakes a thread still blocked in its initial wait so it can see the cleared run flag
            // and exit.
            _resetEvent.Set();

            _resetEvent.Close();
            // Waits up to 3000 ms for the loop to notice the flag before aborting the thread.
            if (_thread != null && !_thread.Join(3000))
            {
                _thread.Abort();
            }

            _recognitionHandler.Close();
        }

        public void SetVideoSources(Collection<Item> videoSourceItems)
        {
            _recognitionHandler.SetVideoSourceLists(videoSourceItems);
            // The first call releases the thread from its initial wait; later calls only update
            // the handler's lists.
            _resetEvent.Set();
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Collector thread function.
        /// </summary>
        private void ThreadFunction()
        {
            DetectedLicensePlate[] licensePlates = null;
            // True means fetch a new batch; false reuses the batch already held after a database
            // error.
            bool listNeedsUpdate = true;

            _resetEvent.WaitOne();  // Wait until the VideoSources have been initialized

            while (_run)
            {
                if (!_recognitionHandler.IsInitialized)
                {
                    // Polls once a second until the handler reports itself initialized.
                    Thread.Sleep(1000);
                    continue;
                }

                try
                {
                    if (listNeedsUpdate)
                    {
                        // NOTE:
                        // custom retries is used since the add on server sdk use the certificate thumb print as init param on connect
                        // and if there is already a connection to server this connect will fail.
                        ServerCommandClientWrapper clientWrapper = _commandClientManager.GetClient(_lprServerInfo);

                        // Each request carries the hang time and the master site's management
                        // server id.
                        GetDetectedLicensePlatesParams detectedLicensePlatesParams = new GetDetectedLicensePlatesParams { CallHangTime = _hangTime, ManagementServerId = EnvironmentManager.Instance.MasterSite.ServerId.Id };
                        GetDetectedLicensePlatesResp detectedLicensePlatesResponse = clientWrapper.CallWithRetry((client, _) => client.GetDetectedLicensePlates(String.Empty, detectedLicensePlatesParams));

                        if (detectedLicensePlatesResponse != null)
                        {
                            licensePlates = detectedLicensePlatesResponse.DetectedLicensePlates;
                        }
                    }

                    if (licensePlates != null)
                    {

                        _recognitionHandler.ProcessRecognitionData(licensePlates);
                        // After a successful pass the next iteration fetches again.
                        listNeedsUpdate = true;
                    }
                }
                catch (ThreadAbortException)
                {
                    return; // just end the thread
                }
                catch (ServiceFaultException serviceFaultException)
                {
                    EnvironmentManager.Instance.Log(true, "LPRRecognitionCollector", String.Format(CultureInfo.InvariantCulture, "Failed to match license plate match list. Exception: {0}", serviceFaultException.Message));
                    // Since the wait on client is the hang time which is very short the code should not hit this sleep but for future safety it is there still
                    Thread.Sleep(1000); // Sleep for a while, and then retry
                }
                catch (DbHandlerException)
                {
                    listNeedsUpdate = false; // Keep data if a temporary DB error occurred
                    Thread.Sleep(1000); // Sleep for a while, and then retry
                }
            }
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the reset event is released here, and only for an explicit Dispose call; the thread
        /// is stopped by Close, not by Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            _resetEvent?.Dispose();
        }

        #endregion
    }
}
