/*
 * DeviceEntry merges all registrations for one device and keeps at most one LiveDeviceDriver at a
 * time, recomputing the shared parameters on each add or remove and recreating the driver when the
 * stream id or full-frame-rate choice changes. It forwards driver frames as media event arguments
 * and turns a run of frame-less notifications into a single empty frame. LiveStatusRecorder keeps
 * a status session open against one recorder's status web service on a background thread,
 * subscribes the registered device set, polls status and raises StatusReceived for registered
 * devices only. On a failure it raises a null status for every registered device and retries with
 * a doubling delay. LiveStreamDeviceStatus flattens the service's status classes, and
 * LiveStreamStatusEventArgs carries one to listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Services.Protocols;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.RecorderWebservice.Shared.Status2;
using IOState = VideoOS.Common.Integration.Drivers.IOState;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// lockObj guards the registration list, the driver reference, the merged parameters and
    /// noVideoSent.
    /// </summary>
    internal class DeviceEntry
    {
        private ILiveRecorder liveRecorder;
        private bool isSmartWallDevice;
        private LiveDeviceDriver liveDeviceDriver;
        private List<LiveStreamDeviceRegistration> deviceRegistrations = new List<LiveStreamDeviceRegistration>();
        public Guid DeviceId { get; private set; }
        public string DeviceName { get; private set; }
        public string DeviceType { get; private set; }
        public int Width { get; private set; } = -1;
        public int Height { get; private set; } = -1;
        public int AveFrameSize { get; set; } 
        public bool FullFps { get; private set; } = true;
        public Guid StreamId { get; private set; } = Guid.Empty;
        public bool BitmapNeeded { get; private set; }
        public bool RecPipe { get; private set; }
        /// <summary>
        /// True after an empty frame has been raised; cleared when a real frame is forwarded or a
        /// registration is added.
        /// </summary>
        private volatile bool noVideoSent;
        public bool IsDisposed { get; private set; }

        public event EventHandler<LiveStreamEventArgs> DataReceived;

        private object lockObj = new object();

        /// <summary>
        /// No driver exists until the first registration is added.
        /// </summary>
        public DeviceEntry(ILiveRecorder liveRecorder, Guid deviceId, string deviceName,string deviceType, bool isSmartWallDevice)
        {
            this.liveRecorder = liveRecorder;
            DeviceId = deviceId;
            DeviceName = deviceName;
            DeviceType = deviceType;
            this.isSmartWallDevice = isSmartWallDevice;
        }

        private void OnDataReceived(LiveStreamEventArgs e)
        {
            DataReceived?.Invoke(this, e);
        }

        /// <summary>
        /// Adds the registration, restarts or creates the driver as needed, and resends an empty
        /// frame outside the lock if the last notification was empty, so the new registrant also
        /// sees the no-video state.
        /// </summary>
        public void AddRegistration(LiveStreamDeviceRegistration liveStreamDeviceRegistration)
        {
            bool sendEmptyFrame = false;
            lock (lockObj) 
            {
                deviceRegistrations.Add(liveStreamDeviceRegistration);

                if (FindParamsCheckRestart() && liveDeviceDriver != null)
                {
                    DestroyDriver();
                }
                if (liveDeviceDriver == null)
                {
                    CreateDriver();
                }
                sendEmptyFrame = noVideoSent;
                // Must be cleared here, or SendEmptyFrame below would suppress the repeat.
                noVideoSent = false;
            }
            if (sendEmptyFrame)
                SendEmptyFrame(); 
        }

        /// <summary>
        /// Single throws if the id is absent or present more than once; removing the last
        /// registration stops the driver.
        /// </summary>
        public void RemoveRegistration(Guid registrationID)
        {
            lock (lockObj)
            {
                var device = deviceRegistrations.Single(lsdr => lsdr.RegistrationID == registrationID);
                deviceRegistrations.Remove(device);
                if (HasRegistrations())
                {
                    if (FindParamsCheckRestart() && liveDeviceDriver != null)
                    {
                        DestroyDriver();
                    }
                    if (liveDeviceDriver == null)
                    {
                        CreateDriver();
                    }
                }
                //stop driver
                else if (liveDeviceDriver != null)
                {
                    DestroyDriver();
                }
            }
        }

        /// <summary>
        /// Uses StreamId and FullFps, so it must run after FindParamsCheckRestart has set them.
        /// </summary>
        private void CreateDriver()
        {
            liveDeviceDriver = new LiveDeviceDriver(liveRecorder, DeviceType, DeviceId, StreamId, FullFps);
            liveDeviceDriver.LiveData += LiveDeviceDriver_LiveData;
            liveDeviceDriver.StartFeed();
        }
        /// <summary>
        /// Unsubscribes before stopping so later raises from the winding-down thread are not
        /// handled here.
        /// </summary>
        private void DestroyDriver()
        {
            liveDeviceDriver.LiveData -= LiveDeviceDriver_LiveData;
            liveDeviceDriver.StopFeedAndDispose();
            liveDeviceDriver = null;
        }

        public bool HasRegistration(Guid registrationID)
        {
            lock (lockObj)
            {
                return deviceRegistrations.Any(lsdr => lsdr.RegistrationID == registrationID);
            }
        }

        public bool HasRegistrations()
        {
            lock (lockObj)
            {
                return deviceRegistrations.Any();
            }
        }

        /// <summary>
        /// Find common parameters from a list of LiveStreamDeviceRegistration
        /// Called by AddRegistration and RemoveRegistration ( with lock(lockObj))
        /// Device is restarted if StreamId or FullFps is changed
        /// </summary>
        /// <returns></returns>
        private bool FindParamsCheckRestart()
        {
            BitmapNeeded = false;
            Width = -1;
            Height = -1;
            bool sizeFound = false;
            bool fullFps = false;
            bool recPipe = false;
            Guid streamId = Guid.Empty;
            foreach (var reg in deviceRegistrations)
            {
                if (!sizeFound)
                {
                    if (reg.BitmapNeeded)
                    {
                        BitmapNeeded = true;
                        if (reg.Width != -1 && reg.Height != -1)
                        {
                            Width = Math.Max(Width, reg.Width);
                            Height = Math.Max(Height, reg.Height);
                        }
                        else
                        {
                            Width = -1;
                            Height = -1;
                            sizeFound = true;
                        }
                    }
                }
                fullFps |= reg.FullFps;
                recPipe |= reg.UseRecPipe;
                if (streamId == Guid.Empty)
                    streamId = reg.StreamId;    //just take first one found
            }
            // FullFps starts true, so a first registration without full frame rate reports a
            // restart; callers only destroy when a driver exists, so that just creates one.
            bool restart = FullFps != fullFps || StreamId != streamId;
            FullFps = fullFps;
            RecPipe = recPipe;
            StreamId = streamId;
            return restart;
        }

        /// <summary>
        /// Runs on the driver's live thread; parameters are captured under the lock and the event
        /// is raised outside it.
        /// </summary>
        private void LiveDeviceDriver_LiveData(object sender, LiveDataEventArgs e)
        {
            if (e.HasFrame)
            {
                LiveStreamMediaEventArgs args;
                lock (lockObj)
                {
                    args = new LiveStreamMediaEventArgs(e.Frame, e.DeviceID, BitmapNeeded, Width, Height, AveFrameSize, RecPipe);
                    noVideoSent = false;
                }
                OnDataReceived(args);
            }
            else
            {
                SendEmptyFrame();
            }
        }

        /// <summary>
        /// Raises at most one empty frame until a real frame arrives; smart wall devices also carry
        /// the device name.
        /// </summary>
        private void SendEmptyFrame()
        {
            LiveStreamMediaEventArgs emptyFrame = null;
            lock (lockObj)
            {
                if (!noVideoSent)
                {
                    if (isSmartWallDevice)
                        emptyFrame = new LiveStreamMediaEventArgs(DeviceId, DeviceName);
                    else
                        emptyFrame = new LiveStreamMediaEventArgs(DeviceId);
                    noVideoSent = true;
                }
            }

            if (emptyFrame != null)
                OnDataReceived(emptyFrame);
        }

        /// <summary>
        /// Stops the driver without raising any event.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                IsDisposed = true;
                deviceRegistrations.Clear();
                if (liveDeviceDriver != null)
                    DestroyDriver();
            }
        }
    }

    /// <summary>
    /// Implementation of single RecorderStatusSerice2 instance
    /// StatusThread runs connection while stopSignaled==false
    /// and sends all status to LiveStatusCoordinator using event StatusReceived
    /// </summary>
    internal class LiveStatusRecorder
    {
        /// <summary>
        /// Guards the device set and the stop transition against the status thread.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Tells the session loop to send SubscribeDeviceStatus on its next pass.
        /// </summary>
        private volatile bool registrationUpdated = false;
        private volatile bool stopSignaled = false;
        private HashSet<Guid> devices;
        private Thread statusThread;
        /// <summary>
        /// Retry waits use this event, so Stop can end a wait early.
        /// </summary>
        private AutoResetEvent waitEvent = new AutoResetEvent(false);

        public event EventHandler<LiveStreamStatusEventArgs> StatusReceived;

        /// <summary>
        /// Read again for every service call, so a renewed token is picked up by the running
        /// session.
        /// </summary>
        private static string Token
        {
            get
            {
                return ConnectionManager.Instance.Token.Value;
            }
        }

        public Guid RecorderId { get; private set; }

        public Uri RecorderBaseUri { get; internal set; }
        
        /// <summary>
        /// Constructor LiveStatusRecorder 
        /// Opens statusThread    
        /// </summary>
        /// <param name="recorderId">Id of  recorder, used in loging</param>
        /// <param name="recorderBaseUri">URI of recorder</param>
        internal LiveStatusRecorder(Guid recorderId, Uri recorderBaseUri)
        {
            this.RecorderId = recorderId;
            this.RecorderBaseUri = recorderBaseUri;
            devices = new HashSet<Guid>();
            registrationUpdated = false;
            statusThread = new Thread(StatusThreadEntryPoint, 256 * 1024); //256KB
            statusThread.Name = "LiveStatus, RecorderID = " + RecorderId;
            statusThread.Priority = ThreadPriority.BelowNormal;
            statusThread.IsBackground = true;
            statusThread.Start();
        }

        /// <summary>
        /// Stores the given set itself and marks it for resubscription in the running session.
        /// </summary>
        internal void RegisterDevices(HashSet<Guid> devices)
        {
            lock (lockObj)
            {
                this.devices = devices;
                registrationUpdated = true;  //in new connection session, send set of devices to server
            }
        }

        internal void ResendInitialState()
        {
            registrationUpdated = true; //in new connection session, send set of devices to server
        }

        /// <summary>
        /// Emptying the set first means no status or empty status is propagated after stop; the
        /// nested lock in RegisterDevices is re-entrant, and the thread is not joined.
        /// </summary>
        internal void Stop()
        {
            lock (lockObj)
            {
                RegisterDevices(new HashSet<Guid>());
                stopSignaled = true;
                waitEvent.Set();//to speed up status session termination
            }
        }

        /// <summary>
        /// Keeps opening sessions until stopped. A session that obtained an id resets the delay to
        /// 100 ms and restarts at once; a failed start doubles the delay before waiting, giving
        /// 200, 400, 800 ms and on to 51.2 s, then the 60 s cap.
        /// </summary>
        private void StatusThreadEntryPoint()
        {
            TimeSpan RepeatDelayMin = TimeSpan.FromMilliseconds(100);
            TimeSpan RepeatDelayMax = TimeSpan.FromSeconds(60);
            TimeSpan RepeatDelay = RepeatDelayMin;
            while (!stopSignaled)
            {
                bool sessionOK = RunStatus2();
                if (sessionOK)
                    RepeatDelay = RepeatDelayMin;   //reset delay after succsesfull session
                if (!sessionOK && !stopSignaled)
                {
                    if (RepeatDelay < RepeatDelayMax)   //increase retry delay up to RepeatDelayMax
                    {
                        RepeatDelay = RepeatDelay.Add(RepeatDelay);
                        if (RepeatDelay > RepeatDelayMax)
                            RepeatDelay = RepeatDelayMax;
                    }
                    waitEvent.WaitOne(RepeatDelay);
                }
            }
        }

        /// <summary>
        /// Returns true whenever StartStatusSession produced an id, even if a later call in the
        /// session threw.
        /// </summary>
        private bool RunStatus2()
        {
            var sessionID = Guid.Empty;
            using (var statusService2 = new RecorderStatusService2())
            {
                try
                {
                    var builder = new UriBuilder(RecorderBaseUri);
                    // The base URI's path is replaced with the fixed status service path.
                    builder.Path = "RecorderStatusService/RecorderStatusService2.asmx";

                    statusService2.Url = builder.Uri.AbsoluteUri;

                    sessionID = statusService2.StartStatusSession(Token);

                    lock (lockObj)
                    {
                        // A new session knows none of the previous subscriptions, so a non-empty
                        // set must be sent again.
                        registrationUpdated = devices.Count > 0;    //if devices is nonempty - simulate registration
                    }
                    while (!stopSignaled)
                    {
                        if (registrationUpdated)
                        {
                            Guid[] devicesArray;
                            lock (lockObj)
                            {
                                devicesArray = devices.ToArray();
                                registrationUpdated = false;
                            }
                            statusService2.SubscribeDeviceStatus(Token, sessionID, devicesArray); //subscribe (send devices list) when changed only...
                        }

                        // Each poll result is passed straight to SendStatus; the loop leaves only
                        // on stop or an exception.
                        var statusAll = statusService2.GetStatus(Token, sessionID, 1000);
                        SendStatus(statusAll);
                    }
                }
                catch (Exception)
                {
                    lock (lockObj) //protect from propagate registration when status receiver is disposed...
                    {
                        //error occured, send empty status for all devices
                        SendEmptyStatus(devices);
                    }
                }
                if (sessionID != Guid.Empty)    //error handling in stop - to reduce problems withh session timeout on RecorderStatusService2 component...
                {
                    // Errors while closing the session are ignored, since the session is abandoned
                    // either way.
                    try { statusService2.StopStatusSession(Token, sessionID); }
                    catch { }
                }
            }
            return sessionID != Guid.Empty;
        }

        /// <summary>
        /// A null status tells listeners the device's state is unknown.
        /// </summary>
        private void SendEmptyStatus(IEnumerable<Guid> devicesUnregistred)
        {
            foreach (var deviceID in devicesUnregistred)
            {
                OnStatusReceived(new LiveStreamStatusEventArgs(deviceID, null));
            }
        }

        /// <summary>
        /// Flattens cameras, microphones, speakers, metadata, inputs and outputs, in that order,
        /// and stops early once SendStatusReceived returns false.
        /// </summary>
        private void SendStatus(Status statusAll)
        {
            List<LiveStreamDeviceStatus> statusList = new List<LiveStreamDeviceStatus>();
            
            foreach (var ms in statusAll.CameraDeviceStatusArray)
                statusList.Add(new LiveStreamDeviceStatus(ms));

            foreach (var ms in statusAll.MicrophoneDeviceStatusArray)
                statusList.Add(new LiveStreamDeviceStatus(ms));

            foreach (var ms in statusAll.SpeakerDeviceStatusArray)
                statusList.Add(new LiveStreamDeviceStatus(ms));

            foreach (var ms in statusAll.MetadataDeviceStatusArray)
                statusList.Add(new LiveStreamDeviceStatus(ms));

            foreach (var io in statusAll.InputDeviceStatusArray)
                statusList.Add(new LiveStreamDeviceStatus(io));

            foreach (var io in statusAll.OutputDeviceStatusArray)
                statusList.Add(new LiveStreamDeviceStatus(io));

            foreach (LiveStreamDeviceStatus s in statusList)
            {
                var e = new LiveStreamStatusEventArgs(s.IdDevice, s);
                if (!SendStatusReceived(e))
                    break;  //registration of device has been removed, no need to send status for next devices
            }
        }

        /// <summary>
        /// Runs under the lock so Stop cannot change the set mid-send; devices outside the current
        /// registration are filtered out, and false is returned only once stop has been signaled.
        /// </summary>
        private bool SendStatusReceived(LiveStreamStatusEventArgs e)
        {
            lock (lockObj) //protect from propagate registration when status receiver is disposed...
            {
                if (stopSignaled)
                    return false;    //session has been stopped, no need to propagate...

                if (devices.Contains(e.DeviceID))    //only devices in registration should be propagated...
                    OnStatusReceived(e);

                return !stopSignaled;
            }
        }

        private void OnStatusReceived(LiveStreamStatusEventArgs e)
        {
            // Copying the delegate first means a concurrent unsubscribe cannot null it between the
            // check and the call.
            var handler = StatusReceived;
            handler?.Invoke(this, e);
        }
    }

    /// <summary>
    /// Immutable snapshot of one device's status; media and IO fields stay false or default when
    /// they do not apply.
    /// </summary>
    public class LiveStreamDeviceStatus
    {
        public DateTime Time { get; private set; }
        public Guid IdDevice { get; private set; }
        public bool IsChange { get; private set; }

        public bool IsEnabled { get; private set; }
        public bool IsStarted { get; private set; }
        
        //media device specific part
        public bool IsRecording { get; private set; }
        public bool Error { get; private set; }
        public bool ErrorNotLicensed { get; private set; }
        public bool ErrorNotConnected { get; private set; }
        public bool ErrorOverflow { get; private set; }
        public bool ErrorWriteDb { get; private set; }
        public bool DbMoveInProgress { get; private set; }
        public bool DbRepairInProgress { get; private set; }

        //io device specific part
        public bool IsIODevice { get; private set; }
        public IOState State { get; private set; }

        /// <summary>
        /// Builds a status carrying only time and id, with every flag false.
        /// </summary>
        public LiveStreamDeviceStatus(DateTime time, Guid deviceID)
        {
            this.Time = time;
            this.IdDevice = deviceID;
        }

        /// <summary>
        /// Copies the fields common to all device kinds.
        /// </summary>
        public LiveStreamDeviceStatus(DeviceStatusBase status)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }
            this.Time = status.Time;
            this.IdDevice = status.DeviceId;
            this.IsChange = status.IsChange;
            this.IsEnabled = status.Enabled;
            this.IsStarted = status.Started;
            this.Error = status.Error;
            this.ErrorNotLicensed = status.ErrorNotLicensed;
            this.ErrorNotConnected = status.ErrorNoConnection;
        }

        /// <summary>
        /// Adds the recording and database flags on top of the common fields.
        /// </summary>
        public LiveStreamDeviceStatus(MediaStreamDeviceStatusBase status)
            : this(status as DeviceStatusBase)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }
            this.IsRecording = status.Recording;
            this.ErrorOverflow = status.ErrorOverflow;
            this.ErrorWriteDb = status.ErrorWritingGop;
            this.DbMoveInProgress = status.DbMoveInProgress;
            this.DbRepairInProgress = status.DbRepairInProgress;
        }

        /// <summary>
        /// Marks the status as an IO device and maps the service's IO state onto the driver enum;
        /// any other value leaves State at its default.
        /// </summary>
        public LiveStreamDeviceStatus(IODeviceStatusBase status)
            : this(status as DeviceStatusBase)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }
            this.IsIODevice = true;
            switch (status.State)
            {
                case RecorderWebservice.Shared.Status2.IOState.IsOn:
                    this.State = IOState.IsOn;
                    break;
                case RecorderWebservice.Shared.Status2.IOState.IsOff:
                    this.State = IOState.IsOff;
                    break;
                case RecorderWebservice.Shared.Status2.IOState.IsError:
                    this.State = IOState.IsError;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Status is null when the session failed and the device's state is unknown.
    /// </summary>
    public class LiveStreamStatusEventArgs : LiveStreamEventArgs
    {
        public LiveStreamDeviceStatus Status { get; private set; }

        public LiveStreamStatusEventArgs(Guid deviceID, LiveStreamDeviceStatus deviceStatus) 
            : base(deviceID)
        {
            this.Status = deviceStatus;
        }
    }
}
