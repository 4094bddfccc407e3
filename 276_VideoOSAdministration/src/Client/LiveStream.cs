/*
 * Carries live video frames and status from recorder connections to application event handlers,
 * coalescing bursts so that consumers see only the latest pending item per device. Recorder
 * connections are created on demand by the registration methods and raise events on their own
 * threads. PutEventInQueue stores each event in a LiveData object and a pending map, then wakes
 * one background thread through the monitor on dataReadyDic. That thread drains the pending maps
 * and decodes and resizes frames on request. It raises each public event first on itself, then
 * synchronously on the UI thread through a Windows Forms synchronization context. Where locks
 * nest, this is taken before dataInactiveDic and dataInactiveDic before a LiveData's own lock, and
 * event handlers run with none of them held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

using VideoOS.Vms.Utilities;
using VideoOS.Vms.Utilities.Diagnostics;
using VideoOS.Common.Media;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Class handling live stream and device status
    /// </summary>
    public class LiveStream : IDisposable
    {
        internal static readonly ILogger Logger = App.DebugLoggerFactory.CreateLogger("LiveStream");
        /// <summary>
        /// Created in the constructor, so UI events run on the thread that constructed this object;
        /// Dispose sets it to null, after which the null-conditional Send calls skip UI dispatch.
        /// </summary>
        private SynchronizationContext _syncContext = null;
        /// <summary>
        /// This map and the three recorder maps after it are read and changed only under
        /// lock(this); the Create and Destroy helpers rely on the caller holding it.
        /// </summary>
        private Dictionary<Guid, LiveStreamRecorder> _recorders = new Dictionary<Guid, LiveStreamRecorder>();                // recorderID, liveStreamRecorder
        /// <summary>
        /// Filled only while BatchRegister runs, so recorders left without registrations are
        /// destroyed once at the end of the batch rather than inside each Unregister call.
        /// </summary>
        private Dictionary<Guid, LiveStreamRecorder> _recordersToUpdate = new Dictionary<Guid, LiveStreamRecorder>();        // during a batch update: recorderID, liveStreamRecorder
        private Dictionary<Guid, Guid> _DeviceRegistrationToRecorder = new Dictionary<Guid, Guid>();                        // registrationID, recorderID
        private Dictionary<Guid, LiveStatusRecorder> _statusRecorders = new Dictionary<Guid, LiveStatusRecorder>();         // recorderID, statusRecorder

        /// <summary>
        /// Guarded by its own lock, which also serializes decoding and per-device cleanup; a device
        /// has an entry from its first registration until an unregister reports its id, and only
        /// non-status events for devices present here are queued.
        /// </summary>
        private Dictionary<Guid, LiveData> dataInactiveDic = new Dictionary<Guid, LiveData>();  // deviceID, liveMedia -  data stored in decoding thread (interface - callback is unknown thread)
        /// <summary>
        /// Both pending maps are guarded by the lock on dataReadyDic, whose monitor also wakes the
        /// event thread; each key holds at most one pending LiveData, so newer items replace older
        /// ones.
        /// </summary>
        private Dictionary<Guid, LiveData> dataReadyDic = new Dictionary<Guid, LiveData>();     // deviceID, liveMedia - data stored in client thread (to be processed by client)
        /// <summary>
        /// Kept apart from dataReadyDic so that a pending device status never displaces a pending
        /// frame for the same device.
        /// </summary>
        private Dictionary<Guid, LiveData> dataStatusDic = new Dictionary<Guid, LiveData>();    // deviceId, status - very light version of the liveMedia class

        /// <summary>
        /// Guarded by its own lock; holds the last status accepted by SetRecorderStatus for each
        /// recorder.
        /// </summary>
        private Dictionary<Guid, RecorderStatusInfo> _recorderStatus = new Dictionary<Guid, RecorderStatusInfo>();    // recorderID, status

        /// <summary>
        /// Both counters are created lazily and stay null if creation throws; the received counter
        /// is retried on every queued event, the processed counter once when the event thread
        /// starts.
        /// </summary>
        private PerformanceCounter _eventsReceivedPrSec;
        private PerformanceCounter _eventsProcessedPrSec;

        // EventHandler handling for LivestreamEvent Received and status received events
        private SendOrPostCallback spCallbackDataReceivedUI;
        private SendOrPostCallback spCallbackStatusReceivedUI;
        private SendOrPostCallback spCallbackRecorderStatusReceivedUI;
        /// <summary>
        /// Single consumer of the pending maps; as a background thread it does not keep the process
        /// alive.
        /// </summary>
        private Thread eventThread;
        /// <summary>
        /// Volatile because the event thread and recorder callbacks read it without a lock; it is
        /// set to true only by Dispose and never reset.
        /// </summary>
        private volatile bool isDisposed;

        /// <summary>
        /// Constructor
        /// </summary>
        public LiveStream()
        {
            // WindowsFormsSynchronizationContext binds to the thread running this constructor, so
            // the *UI events are delivered on that thread.
            _syncContext = new WindowsFormsSynchronizationContext();

            // The delegates are created once and reused for every Send call.
            spCallbackDataReceivedUI   = OnDataReceivedUI;
            spCallbackStatusReceivedUI = OnStatusReceivedUI;
            spCallbackRecorderStatusReceivedUI = OnRecorderStatusReceivedUI;

            isDisposed = false;
            // The thread starts at once and blocks on the dataReadyDic monitor until the first
            // item is queued or Dispose pulses it.
            eventThread = new Thread(EventThreadEntryPoint);
            eventThread.Name = "Livestream Events";
            eventThread.Priority = ThreadPriority.Normal;
            eventThread.IsBackground = true;
            eventThread.Start();
        }

        /// <summary>
        /// Event that is signaled when a livestream event is received (called for each event)
        /// </summary>
        public event EventHandler<LiveStreamEventArgs> DataReceived;
        /// <summary>
        /// Runs on the event thread. Handler exceptions are logged and swallowed so the UI-thread
        /// event is still raised; Send blocks until the UI handlers have finished.
        /// </summary>
        private void OnDataReceived(LiveStreamEventArgs e)
        {
            try
            {
                DataReceived?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Logger.LogError($"OnDataReceived => {ex.ToString()}");
            }

            _syncContext?.Send(spCallbackDataReceivedUI, e);   // context thread entry point
        }

        /// <summary>
        /// Event that is signaled when a livestream event is received (called for each event) in the UI thread
        /// </summary>
        public event EventHandler<LiveStreamEventArgs> DataReceivedUI;
        /// <summary>
        /// Runs on the UI thread through Send; the as-cast yields null for any other argument type,
        /// and handlers would receive that null.
        /// </summary>
        private void OnDataReceivedUI(object o)
        {
            LiveStreamEventArgs e = o as LiveStreamEventArgs;
            try
            {
                DataReceivedUI?.Invoke(this, e);
            }
            catch(Exception ex)
            {
                Logger.LogError($"OnDataReceivedUI => {ex.ToString()}");
            }
        }

        /// <summary>
        /// Event that is signaled when a device status is received (called for each event)
        /// </summary>
        public event EventHandler<LiveStreamStatusEventArgs> StatusReceived;
        /// <summary>
        /// Same two-stage dispatch as OnDataReceived: event-thread handlers first, then a blocking
        /// hand-off to the UI thread.
        /// </summary>
        private void OnStatusReceived(LiveStreamStatusEventArgs e)
        {
            try
            {
                StatusReceived?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Logger.LogError($"OnStatusReceived => {ex.ToString()}");
            }

            _syncContext?.Send(spCallbackStatusReceivedUI, e);
        }

        /// <summary>
        /// Event that is signaled when a device status is received (called for each event) in the UI thread
        /// </summary>
        public event EventHandler<LiveStreamStatusEventArgs> StatusReceivedUI;
        private void OnStatusReceivedUI(object o)
        {
            LiveStreamStatusEventArgs e = o as LiveStreamStatusEventArgs;
            try
            {
                StatusReceivedUI?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Logger.LogError($"OnStatusReceivedUI => {ex.ToString()}");
            }
        }

        /// <summary>
        /// Event that is signaled when a recorder status is received (called for each event)
        /// </summary>
        public event EventHandler<LiveStreamRecorderStatusEventArgs> RecorderStatusReceived;
        /// <summary>
        /// Same two-stage dispatch as OnDataReceived, used for recorder statuses queued by
        /// SetRecorderStatus.
        /// </summary>
        private void OnRecorderStatusReceived(LiveStreamRecorderStatusEventArgs e)
        {
            try
            {
                RecorderStatusReceived?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Logger.LogError($"OnRecorderStatusReceived => {ex.ToString()}");
            }

            _syncContext?.Send(spCallbackRecorderStatusReceivedUI, e);
        }

        /// <summary>
        /// Event that is signaled when a recorder status is received (called for each event) in the UI thread
        /// </summary>
        public event EventHandler<LiveStreamRecorderStatusEventArgs> RecorderStatusReceivedUI;
        private void OnRecorderStatusReceivedUI(object o)
        {
            LiveStreamRecorderStatusEventArgs e = o as LiveStreamRecorderStatusEventArgs;
            try
            {
                RecorderStatusReceivedUI?.Invoke(this, e);
            }
            catch (Exception ex)
            {
                Logger.LogError($"OnRecorderStatusReceivedUI => {ex.ToString()}");
            }
        }

        /// <summary>
        /// Retrieve the web server URL for the livestream recorder for a particular recorder
        /// </summary>
        /// <param name="recorderId">Recorder id</param>
        /// <returns>Url to the web server</returns>
        public Uri GetRecorderUri(Guid recorderId)
        {
            // Returns null when no stream connection exists for the id, which holds until a device
            // on that recorder is registered and again after its last registration is removed.
            lock (this)
            {
                if (_recorders.TryGetValue(recorderId, out LiveStreamRecorder liveStreamRecorder))
                    return liveStreamRecorder.GetLiveStreamDriverUri();
            }
            return null;
        }

        /// <summary>
        /// Set a new URL for a recorder driver web server (typically due to a fail-over situation, but also for reconfigurations)
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="recorderWebserverUri"></param>
        public void SwitchRecorder(Guid recorderId, Uri recorderWebserverUri)
        {
            // Updates both the stream connection and the status connection; either may be absent,
            // and an unknown id changes nothing.
            lock (this)
            {
                if (_recorders.TryGetValue(recorderId, out LiveStreamRecorder liveStreamRecorder))
                    liveStreamRecorder.SetLiveStreamDriverUri(recorderWebserverUri);
                if (_statusRecorders.TryGetValue(recorderId, out LiveStatusRecorder liveStatusRecorder))
                    liveStatusRecorder.RecorderBaseUri = recorderWebserverUri;
            }
        }

        /// <summary>
        /// Stop all livestreaming data and status
        /// </summary>
        public void Dispose()
        {
            // Repeat calls do nothing. The flag is set first so that callbacks already inside
            // PutEventInQueue release their data, and the event thread stops at its next check.
            if (!isDisposed)
            {
                isDisposed = true;

                lock (this)
                {
                    // ToList copies the values because DestroyLiveStreamRecorder removes entries
                    // from the dictionary, and changing it while enumerating would throw.
                    foreach(LiveStreamRecorder lsr in _recorders.Values.ToList())
                    {
                        DestroyLiveStreamRecorder(lsr);
                    }
                    foreach(LiveStatusRecorder lsr in _statusRecorders.Values.ToList())
                    {
                        DestroyLiveStatusRecorder(lsr);
                    }
                }

                lock (dataReadyDic)      // signal - otherwise thread wait forever
                {
                    Monitor.Pulse(dataReadyDic);
                }

                // Waits at most one second; the thread may still be inside a handler or a UI Send,
                // and the pending maps below are cleared either way.
                eventThread.Join(1000);
                eventThread = null;

                lock (dataReadyDic)
                {
                    // Releases frames and transcoders of everything still pending, then empties
                    // both maps.
                    foreach (LiveData ld in dataReadyDic.Values.Concat(dataStatusDic.Values))
                    {
                        ld.ClearData();
                    }
                    dataReadyDic.Clear();
                    dataStatusDic.Clear();
                }

                if (_eventsReceivedPrSec != null)
                    _eventsReceivedPrSec.Close();
                if (_eventsProcessedPrSec != null)
                    _eventsProcessedPrSec.Close();

                _syncContext = null;
            }
        }

        /// <summary>
        /// Register a device for livestream test. One camera will be selected per recorder
        /// </summary>
        /// <param name="liveStreamRegistration">Device liveStreamRegistration</param>
        /// <returns></returns>
        public Guid Register(LiveStreamRegistration liveStreamRegistration)
        {
            // Single registrations reject IO devices; BatchRegister instead filters them out and
            // asks status connections to resend their state.
            if (liveStreamRegistration == null)
            {
                throw new ArgumentNullException("liveStreamRegistration", "missing registration");
            }

            if (liveStreamRegistration.IsIODevice)
            {
                throw new ArgumentException("Can not register IO devices (only batch update works)", "liveStreamRegistration");
            }

            return Register(liveStreamRegistration, false);
        }

        /// <summary>
        /// Creates the recorder connection on first use and a LiveData bucket for the device if
        /// none exists, so several registrations of one device share a bucket. The Add below throws
        /// if the recorder returns a registration id that is already mapped.
        /// </summary>
        private Guid Register(LiveStreamRegistration liveStreamRegistration, bool batchUpdate)
        {
            lock (this)
            {
                Device device = liveStreamRegistration.Device;
                Guid recorderID = device.IPHardware.Recorder.ID;
                Guid deviceId = device.ID;

                Guid registrationID = Guid.Empty;

                if (!_recorders.ContainsKey(recorderID))
                {
                    CreateLiveStreamRecorder(device.IPHardware.Recorder);
                }

                LiveStreamRecorder lsr;
                lock (dataInactiveDic)
                {
                    if (!dataInactiveDic.ContainsKey(deviceId))
                    {
                        dataInactiveDic.Add(deviceId, new LiveData());
                    }
                }

                lsr = _recorders[recorderID];
                lock (lsr)
                {
                    registrationID = lsr.RegisterDevice(liveStreamRegistration);
                    _DeviceRegistrationToRecorder.Add(registrationID, recorderID);
                    if (batchUpdate)
                    {
                        _recordersToUpdate[recorderID] = lsr;
                    }
                }

                // The device, recorder and device ids are all read above, before the registration
                // drops its device reference.
                liveStreamRegistration.ClearDeviceReference();

                return registrationID;
            }
        }

        /// <summary>
        /// Unregister a previously registered device
        /// </summary>
        /// <param name="registrationID">registration id to unregister</param>
        public void Unregister(Guid registrationID)
        {
            Unregister(registrationID, false);
        }

        /// <summary>
        /// An unknown registration id throws KeyNotFoundException from the indexer. The device's
        /// bucket is cleared and removed only when the recorder reports a non-empty device id; the
        /// event thread then skips decoding for it and clears any pending item it still holds.
        /// </summary>
        private void Unregister(Guid registrationID, bool batchUpdate)
        {
            lock (this)
            {
                Guid recorderID = _DeviceRegistrationToRecorder[registrationID];
                _DeviceRegistrationToRecorder.Remove(registrationID);

                LiveStreamRecorder lsr = _recorders[recorderID];

                lock (dataInactiveDic)
                {
                    // Holding the dataInactiveDic lock makes the removal atomic with respect to
                    // the event thread, which checks membership and decodes under the same lock.
                    lsr.UnRegisterDevice(registrationID, out Guid deviceID);
                    if (deviceID!= Guid.Empty && dataInactiveDic.ContainsKey(deviceID))
                    {
                        dataInactiveDic[deviceID].ClearData();
                        dataInactiveDic.Remove(deviceID);
                    }
                }

                // In batch mode the empty-recorder check is left to BatchRegister, which runs it
                // after all unregistrations and registrations.
                if (batchUpdate)
                {
                    _recordersToUpdate[recorderID] = lsr;
                }
                else if (!lsr.HasRegistrations)
                {
                    DestroyLiveStreamRecorder(lsr);
                }
            }
        }

        /// <summary>
        /// Register/Unregister many cameras and speakers in a single batch operation.
        /// One camera pr recorder will receive metadata and status information if selected for preview.
        /// </summary>
        /// <param name="liveStreamRegistrations">devices to register (if any)</param>
        /// <param name="unregisterIds">devices to unregister (if any)</param>
        /// <returns>BatchResult array with all created devices or null if nothing is registered</returns>
        public BatchResult[] BatchRegister(LiveStreamRegistration[] liveStreamRegistrations, BatchResult[] unregisterIds)
        {
            // Computed before filtering, since filtering drops the IO registrations whose presence
            // triggers the resend below.
            bool registeredIODevicePresent = liveStreamRegistrations != null && liveStreamRegistrations.Any(lsr=>lsr.IsIODevice);

            liveStreamRegistrations = liveStreamRegistrations?.Where(lsr => !lsr.IsIODevice).ToArray();

            BatchResult[] res;
            lock (this)
            {
                res = null;
                _recordersToUpdate.Clear();

                lock (dataInactiveDic)
                {
                    // Unregistrations run before registrations, so re-registering the same device
                    // within one batch ends with its LiveData bucket present; in the other order
                    // the unregister would remove the bucket the new registration relies on.
                    if (unregisterIds != null && unregisterIds.Length > 0)
                    {
                        foreach(BatchResult result in unregisterIds)
                        {
                            Unregister(result.RegistrationId, true);
                        }
                    }

                    if (liveStreamRegistrations != null && liveStreamRegistrations.Length > 0)
                    {
                        ArrayList lst = new ArrayList();
                        foreach (LiveStreamRegistration liveStreamRegistration in liveStreamRegistrations)
                        {
                            // Each new registration id is paired with its device id so the caller
                            // can match results to devices.
                            Guid registrationID = Register(liveStreamRegistration, true);
                            lst.Add(new BatchResult(liveStreamRegistration.IDDevice, registrationID));
                        }
                        // res stays null when no registrations remain after filtering, even if
                        // unregistrations were performed.
                        res = (BatchResult[])lst.ToArray(typeof(BatchResult));
                    }
                }

                // recorders with no registrations = destroy recorder connection
                foreach (LiveStreamRecorder lsr in _recordersToUpdate.Values)
                {
                    // Destroying removes the recorder from _recorders, not from
                    // _recordersToUpdate, so this enumeration is unaffected.
                    if (!lsr.HasRegistrations)
                    {
                        DestroyLiveStreamRecorder(lsr);
                    }
                }
                _recordersToUpdate.Clear();

                // Any IO device in the batch makes every status connection resend its initial
                // state.
                if(registeredIODevicePresent)
                {
                    foreach(LiveStatusRecorder lsr in _statusRecorders.Values)
                    {
                        lsr.ResendInitialState();
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Register item state for status for a group of IO devices
        /// </summary>
        public void Register(LiveStatusRegistration statusRegistration)
        {
            // Treats the registration as the complete set of status connections: recorders missing
            // from it are stopped and removed, new ones are created, and every listed recorder
            // receives its device list through RegisterDevices.
            if (statusRegistration == null)
            {
                throw new ArgumentNullException("statusRegistration");
            }

            lock (this)
            {
                // destroy old recorders
                var recordersToRemove = new List<LiveStatusRecorder>();
                foreach (var statusRecorder in _statusRecorders.Values)
                {
                    if (!statusRegistration.recorderRegistrations.ContainsKey(statusRecorder.RecorderId))
                        recordersToRemove.Add(statusRecorder);
                }
                foreach(var statusRecorder in recordersToRemove)
                {
                    DestroyLiveStatusRecorder(statusRecorder);
                }

                // create new recorders and update devices
                foreach(var recorderRegistration in statusRegistration.recorderRegistrations.Values)
                {
                    if(!_statusRecorders.TryGetValue(recorderRegistration.Id, out LiveStatusRecorder statusRecorder))
                    {
                        statusRecorder = CreateLiveStatusRecorder(recorderRegistration);
                    }
                    statusRecorder.RegisterDevices(recorderRegistration.Devices);
                }
            }
        }

        /// <summary>
        /// Caller holds lock(this). The StatusReceived handler queues each status event; the Add
        /// throws if a connection with this id already exists.
        /// </summary>
        private LiveStatusRecorder CreateLiveStatusRecorder(LiveStatusRegistration.RecorderRegistration recordersRegistration)
        {
            LiveStatusRecorder lsr = new LiveStatusRecorder(recordersRegistration.Id, recordersRegistration.Uri);
            lsr.StatusReceived += LiveStatusRecorder_StatusReceived;
            _statusRecorders.Add(lsr.RecorderId, lsr);
            return lsr;
        }
        /// <summary>
        /// Stops the connection before detaching its handler and dropping it from the map.
        /// </summary>
        private void DestroyLiveStatusRecorder(LiveStatusRecorder lsr)
        {
            lsr.Stop();
            lsr.StatusReceived -= LiveStatusRecorder_StatusReceived;
            _statusRecorders.Remove(lsr.RecorderId);
        }
        /// <summary>
        /// Caller holds lock(this); the Add throws on a duplicate id, which Register rules out with
        /// ContainsKey beforehand.
        /// </summary>
        private LiveStreamRecorder CreateLiveStreamRecorder(Recorder recorder)
        {
            Logger.LogInformation($"Creating LiveStream for recorder: {recorder.ID.ToString()}");
            LiveStreamRecorder lsr = new LiveStreamRecorder(recorder);
            lsr.DataReceived += LiveStreamRecorder_DataReceived;
            _recorders.Add(recorder.ID, lsr);

            return lsr;
        }
        /// <summary>
        /// Detaches the handler and removes the map entry before disposing the recorder connection.
        /// </summary>
        private void DestroyLiveStreamRecorder(LiveStreamRecorder lsr)
        {
            Logger.LogInformation($"Destroying LiveStream for recorder: {lsr.ID.ToString()}");
            lsr.DataReceived -= new EventHandler<LiveStreamEventArgs>(LiveStreamRecorder_DataReceived);
            _recorders.Remove(lsr.ID);
            lsr.Dispose();
        }
        /// <summary>
        /// Called on the recorder's thread; queuing keeps decoding and handler work off that
        /// thread.
        /// </summary>
        private void LiveStreamRecorder_DataReceived(object sender, LiveStreamEventArgs e)
        {
            PutEventInQueue(e);
        }
        private void LiveStatusRecorder_StatusReceived(object sender, LiveStreamStatusEventArgs e)
        {
            PutEventInQueue(e);
        }
        /// <summary>
        /// Not attached to any recorder event; SetRecorderStatus calls it directly to queue each
        /// accepted status.
        /// </summary>
        private void LiveStreamRecorder_RecorderStatusReceived(object sender, LiveStreamRecorderStatusEventArgs e)
        {
            PutEventInQueue(e);
        }

        /// <summary>
        /// Records which kind of handler was running, so the event thread's error log can name it.
        /// </summary>
        private enum ActiveEvent
        {
            DeviceStatus,
            RecorderStatus,
            DataEvent,

            NoneActive,
        }

        /// <summary>
        /// Written only by the event thread and read only for its error message.
        /// </summary>
        private ActiveEvent activeEvent = ActiveEvent.NoneActive;

        // Replace existing status
        private void PutEventInQueue(EventArgs e)
        {
            // Called on recorder threads and from SetRecorderStatus. The key is the device id, or
            // the recorder id for recorder statuses, and stays Guid.Empty for any other argument
            // type, which then finds no bucket and is dropped.
            Guid deviceId = Guid.Empty;
            
            LiveStreamEventArgs lsea = e as LiveStreamEventArgs;
            
            LiveStreamRecorderStatusEventArgs rsea = e as LiveStreamRecorderStatusEventArgs;

            // Device status args are LiveStreamEventArgs too, so they are keyed by their device.
            if (lsea != null)
                deviceId = lsea.DeviceID;
            else if (rsea != null)
                deviceId = rsea.RecorderId;

            LiveData data = null;
            lock (dataInactiveDic)           // protects the data structure itself
            {
                // Device and recorder statuses each get a fresh LiveData so they cannot overwrite
                // a frame pending in the device's persistent bucket; frames are dropped when the
                // device has no bucket.
                if(e is LiveStreamStatusEventArgs || rsea != null)
                {
                    data = new LiveData(); // put in "collect" bucket
                    data.SetData(e);
                }
                else 
                {
                    if(dataInactiveDic.ContainsKey(deviceId))
                    {
                        data = dataInactiveDic[deviceId];
                        // SetData replaces any frame still pending in this bucket and releases its
                        // reference, so a device has at most one frame waiting.
                        data.SetData(e);
                    }
                }
                

                // Once disposal has begun, new data is released here instead of being queued.
                if (isDisposed && data!=null)
                {
                    data.ClearData();
                    data = null;
                }
            }

            if (data != null)
            {
                lock (dataReadyDic)
                {
                    try
                    {
                        // Creation failures are ignored so that counters never block delivery; the
                        // next event tries again.
                        if (_eventsReceivedPrSec == null)
                        {
                            _eventsReceivedPrSec = LiveStreamPerformance.CreateEventsReceivedCounter("_Total");
                        }
                        _eventsReceivedPrSec.Increment();
                    }
                    catch
                    {
                    }

                    // Device statuses are keyed by device, so only the most recent pending
                    // status per device is kept.
                    if(data.IsDeviceStatus)
                    {
                        // A newer status replaces a pending one for the same device and the older
                        // LiveData is cleared, disposing its transcoder. Example: statuses S1 and
                        // S2 for device D arrive before the thread wakes; S1 is cleared and only
                        // S2 is raised.
                        if (dataStatusDic.TryGetValue(deviceId, out LiveData oldStatus) && oldStatus != data)
                            oldStatus.ClearData();
                        dataStatusDic[deviceId] = data;
                    }
                    else
                    {
                        // For frames the bucket is the same object already queued, so it is not
                        // cleared; for a recorder status the previous pending object is cleared
                        // and replaced.
                        if (dataReadyDic.TryGetValue(deviceId, out LiveData oldData) && oldData != data)
                            oldData.ClearData();
                        dataReadyDic[deviceId] = data;          // if exist - then remove from procssed list
                    }
                    
                    // No wake-up is lost, because the event thread checks the counts and waits
                    // under this same lock.
                    Monitor.Pulse(dataReadyDic);           // signal
                }
            }
        }

        /// <summary>
        /// Body of the single consumer thread; loops until isDisposed is set, and logs and
        /// continues after any exception from a batch.
        /// </summary>
        private void EventThreadEntryPoint()
        {
            try
            {
                // Created once; if creation fails the processed counter stays null and is skipped.
                if (_eventsProcessedPrSec == null)
                {
                    _eventsProcessedPrSec = LiveStreamPerformance.CreateEventsProcessedCounter("_Total");
                }
            }
            catch
            {
            }

            while (!isDisposed)
            {
                try
                {
                    LiveData[] ldTable = null;
                    lock (dataReadyDic)
                    {
                        // Waits only when nothing is pending; a new item or Dispose's pulse wakes
                        // it, and a wake with empty maps just produces an empty batch.
                        if (dataReadyDic.Count == 0 && dataStatusDic.Count==0)
                        {
                            Monitor.Wait(dataReadyDic);   // Wait...
                        }

                        if (isDisposed)
                            break;

                        // Both maps are copied and cleared inside the lock and processed outside
                        // it, so producers keep queuing and replacing items while handlers run.
                        // Frames and recorder statuses come before device statuses in each batch.
                        ldTable = new LiveData[dataReadyDic.Count+ dataStatusDic.Count];
                        dataReadyDic.Values.CopyTo(ldTable, 0);
                        dataStatusDic.Values.CopyTo(ldTable, dataReadyDic.Count);
                        dataReadyDic.Clear();
                        dataStatusDic.Clear();
                    }

                    foreach (LiveData data in ldTable)
                    {
                        if (!isDisposed)
                        {
                            // Each processor takes and clears its own item from the LiveData, so
                            // one object can raise media, status, IO change and recorder status
                            // events in that order.
                            ProcessLiveMedia(data);
                            ProcessLiveStatus(data);
                            ProcessLiveIOChange(data);
                            ProcessLiveRecorderStatus(data);
                            // Transient status objects and buckets of devices unregistered
                            // meanwhile are not in dataInactiveDic, so they are cleared here;
                            // buckets of registered devices are kept with their transcoder for
                            // reuse.
                            lock (dataInactiveDic)
                            {
                                if (!dataInactiveDic.ContainsValue(data))
                                    data.ClearData();
                            }
                        }
                        else
                        {
                            data.ClearData();
                        }

                        activeEvent = ActiveEvent.NoneActive;
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(string.Format(CultureInfo.InvariantCulture, "Event Thread exception ActiveEvent={0}: {1}", activeEvent.ToString(), e.ToString()));
                }
            }
        }

        /// <summary>
        /// Retrieve a media item.
        /// This funtion must be called for each event received to prevent for media buffers not being used
        /// </summary>
        /// <param name="liveData"></param>
        private void ProcessLiveMedia(LiveData liveData)
        {
            // Reading Media clears it from the bucket, so from here this method owns the frame
            // reference and releases it below whether or not an event was sent.
            LiveStreamMediaEventArgs liveMedia = liveData.Media;
            if (liveMedia == null)
                return;

            try
            {
                bool sendEvent = true;
                if (liveMedia.GenericFrame != null)
                {
                    try
                    {
                        // Without BitmapNeeded the event is raised with the frame only, and
                        // nothing is decoded.
                        if (liveMedia.BitmapNeeded)
                        {
                            lock (dataInactiveDic) // protects the decoder
                            {
                                // A missing bucket means the device was unregistered after this
                                // item was queued; nothing is decoded and no event is sent.
                                bool deviceNotDisposed = dataInactiveDic.ContainsKey(liveMedia.DeviceID);

                                IBitmapWrapper image = null;
                                if (deviceNotDisposed)
                                {
                                    image = liveData.DecodeImage(liveMedia.GenericFrame.ParentGop, liveMedia.GenericFrame.FrameIndex);
                                }

                                if (image != null)
                                {
                                    IBitmapWrapper resImage = image;
                                    Size imageSize = image.InternalBitmap.Size;

                                    // Width and Height both -1 keep the decoded size; otherwise
                                    // the image is scaled with integer division to fit the
                                    // requested box while keeping its aspect ratio. Example:
                                    // 1920x1080 asked for 320x240 gives 1080*320/1920 = 180, not
                                    // above 240, so 320x180; asked for 400x100 gives 225 > 100, so
                                    // width becomes 1920*100/1080 = 177, giving 177x100.
                                    if (liveMedia.Width != -1 || liveMedia.Height != -1)
                                    {
                                        int w = liveMedia.Width;
                                        int h = liveMedia.Height;

                                        // keep aspect ration
                                        if (((imageSize.Height * w) / imageSize.Width) > h)
                                        {
                                            w = (imageSize.Width * h) / imageSize.Height;
                                        }
                                        else
                                        {
                                            h = (imageSize.Height * w) / imageSize.Width;
                                        }

                                        Bitmap resizedImage = new Bitmap(image.InternalBitmap, w, h);
                                        resImage = MediaProcessingFactory.Instance.CreateBitmapWrapper(resizedImage);
                                        // The resized copy replaces the decoded image, which is
                                        // disposed here.
                                        image.Dispose();
                                    }

                                    liveMedia.Image = resImage;
                                    // This reference covers the event and is dropped below after
                                    // the handlers return.
                                    liveMedia.Image.IncrementReferenceCount();
                                }
                                else
                                {
                                    sendEvent = false;  // No image - don't bother
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        sendEvent = false;  // No image due to temporary problem (out of memory?)
                    }
                }

                if (sendEvent)
                {
                    activeEvent = ActiveEvent.DataEvent;
                    OnDataReceived(liveMedia as LiveStreamEventArgs);
                }
                // OnDataReceived waits for the UI handlers through Send, so the frame and image
                // references are released only after every handler has returned.
                if (liveMedia.GenericFrame != null)
                {
                    liveMedia.GenericFrame.DecrementReferenceCount();
                    
                    if(liveMedia.Image != null)
                        liveMedia.Image.DecrementReferenceCount();
                }
            }
            catch (Exception e)
            {
                Logger.LogError("Event Thread exception (media): " + e.ToString());
            }

            // Counts the item as processed even when no event was raised.
            TryIncrementEventsProcessedPrSec();
        }

        private void ProcessLiveStatus(LiveData liveData)
        {
            // Each LiveData getter returns its pending item once and clears it, so a status cannot
            // be raised twice.
            LiveStreamStatusEventArgs liveStatus = liveData.Status;
            if (liveStatus == null)
                return;
            try
            {
                activeEvent = ActiveEvent.DeviceStatus;
                OnStatusReceived(liveStatus);
            }
            catch (Exception e)
            {
                Logger.LogError("Event Thread exception (status): " + e.ToString());
            }

            TryIncrementEventsProcessedPrSec();
        }

        private void ProcessLiveIOChange(LiveData liveData)
        {
            // Produced by SetData for IO device statuses; it is raised through DataReceived, after
            // the status itself has gone through StatusReceived.
            LiveStreamIOEventArgs liveIOChange = liveData.IOChange;
            if (liveIOChange == null)
                return;

            try
            {
                activeEvent = ActiveEvent.DataEvent;
                OnDataReceived(liveIOChange);
            }
            catch (Exception e)
            {
                Logger.LogError("Event Thread exception (ioChange): " + e.ToString());
            }

            TryIncrementEventsProcessedPrSec();
        }

        private void ProcessLiveRecorderStatus(LiveData liveData)
        {
            LiveStreamRecorderStatusEventArgs liveRecorderStatus = liveData.RecorderStatus;
            if (liveRecorderStatus == null)
                return;

            try
            {
                activeEvent = ActiveEvent.RecorderStatus;
                OnRecorderStatusReceived(liveRecorderStatus);
            }
            catch (Exception e)
            {
                Logger.LogError("Event Thread exception (recorderStatus): " + e.ToString());
            }

            TryIncrementEventsProcessedPrSec();
        }

        private void TryIncrementEventsProcessedPrSec()
        {
            if (_eventsProcessedPrSec != null)
            {
                _eventsProcessedPrSec.Increment();
            }
        }

        /// <summary>
        /// Store the recorder status list and signal a recorder status event for each recorder
        /// </summary>
        /// <param name="infoList">status list received from the server</param>
        public void SetRecorderStatus(RecorderStatusInfo[] infoList)
        {
            // A null list is ignored; an empty list changes nothing.
            if (infoList == null)
                return;

            // Holding this lock while queuing keeps each call's cache updates and queued events
            // from interleaving with another call's.
            lock (_recorderStatus)
            {
                if (Logger.IsEnabled(LogLevel.Debug))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat(CultureInfo.InvariantCulture, "SetRecorderStatus. Info list count: {0}", infoList.Length);
                    foreach (RecorderStatusInfo info in infoList)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "\r\n    RecorderStatusResponse. {0}; {1}; {2}; {3}; {4}", info.Id, info.ServiceId, info.Status, info.ConnectionStatus, info.AttachStatus);
                    }
                    Logger.LogDebug(sb.ToString());
                }

                foreach (RecorderStatusInfo info in GetDistinctRecorderStatusInfo(infoList))
                {
                    // Later lists overwrite earlier entries per recorder; recorders absent from a
                    // list keep their last status.
                    _recorderStatus[info.Id] = info;
                    // Going through the queue delivers recorder statuses on the event thread and
                    // then the UI thread, and pending statuses for one recorder replace each
                    // other.
                    LiveStreamRecorder_RecorderStatusReceived(null, new LiveStreamRecorderStatusEventArgs(info.Id, info));
                }
            }
        }

        // Status from the recorder itself wins over status reported by a failover server
        private static List<RecorderStatusInfo> GetDistinctRecorderStatusInfo(RecorderStatusInfo[] infolist)
        {
            // Entries a recorder reported about itself (Id equals ServiceId) come first; a
            // failover entry is added only when no entry for that recorder exists yet. Example: A
            // reported by A and by F, and B only by F, yields A's own entry plus F's entry for B;
            // of two failover entries for one recorder the first wins.
            List<RecorderStatusInfo> result = infolist.Where(info => info.Id == info.ServiceId).ToList();

            foreach (RecorderStatusInfo failoverInfo in infolist.Where(info => info.Id != info.ServiceId).ToList())
            {
                if (!result.Exists(info => info.Id == failoverInfo.Id))
                {
                    result.Add(failoverInfo);
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieve the last known status for a recorder
        /// </summary>
        /// <param name="id">recorder id</param>
        /// <returns>status or null if unknown</returns>
        public RecorderStatusInfo GetRecorderStatus(Guid id)
        {
            // Returns null for recorders that no accepted list has reported.
            lock (_recorderStatus)
            {
                RecorderStatusInfo info = null;
                _recorderStatus.TryGetValue(id, out info);
                return info;
            }
        }

        /// <summary>
        /// False for unknown recorders; true only when the attach status is Attached and the
        /// connection status is Connected.
        /// </summary>
        public bool RecorderIsAttachedAndConnected(Guid id)
        {
            RecorderStatusInfo info = GetRecorderStatus(id);
            return info != null && info.AttachStatus == RecorderAttachStatus.Attached && info.ConnectionStatus == RecorderConnectionStatus.Connected;
        }

        /// <summary>
        /// Holds at most one pending item of each kind for a device, plus the transcoder used to
        /// decode that device's frames. Each instance locks itself, so producers and the event
        /// thread can use it concurrently.
        /// </summary>
        private class LiveData
        {
            /// <summary>
            /// Disposed by ClearData, after which DecodeImage returns null.
            /// </summary>
            private ILiveTranscoder _transcoder;

            public LiveData()
            {
                media = null;
                status = null;
                ioChange = null;
                recorderStatus = null;
                // Every instance creates its own transcoder, including the short-lived ones built
                // for status events; the flag passed comes from the feature manager's license
                // check.
                _transcoder = MediaProcessingFactory.Instance.CreateLiveTranscoder(StaticApp.App.FeatureManager.IsFeatureLicensed("NvidiaVMD"));
            }

            private LiveStreamMediaEventArgs media;
            /// <summary>
            /// Each getter returns the pending item and clears it in one locked step, so an item is
            /// handed out only once.
            /// </summary>
            public LiveStreamMediaEventArgs Media
            {
                get
                {
                    lock (this)
                    {
                        LiveStreamMediaEventArgs ret = media;
                        media = null;
                        return ret;
                    }
                }
            }

            private LiveStreamIOEventArgs ioChange;
            public LiveStreamIOEventArgs IOChange
            {
                get
                {
                    lock (this)
                    {
                        LiveStreamIOEventArgs ret = ioChange;
                        ioChange = null;
                        return ret;
                    }
                }
            }

            private LiveStreamStatusEventArgs status;
            public LiveStreamStatusEventArgs Status
            {
                get
                {
                    lock (this)
                    {
                        LiveStreamStatusEventArgs ret = status;
                        status = null;
                        return ret;
                    }
                }
            }

            private LiveStreamRecorderStatusEventArgs recorderStatus;
            public LiveStreamRecorderStatusEventArgs RecorderStatus
            {
                get
                {
                    lock (this)
                    {
                        LiveStreamRecorderStatusEventArgs ret = recorderStatus;
                        recorderStatus = null;
                        return ret;
                    }
                }
            }
            /// <summary>
            /// A frame replaces any pending frame and leaves the other kinds untouched. A device
            /// status fills status and, for IO devices, also ioChange; a recorder status fills
            /// recorderStatus, and other argument types change nothing.
            /// </summary>
            public void SetData(EventArgs e)
            {
                lock (this) // protect access to media/Status
                {
                    LiveStreamMediaEventArgs liveMedia = e as LiveStreamMediaEventArgs;
                    LiveStreamStatusEventArgs liveStatus = e as LiveStreamStatusEventArgs;
                    LiveStreamRecorderStatusEventArgs liveRecorderStatus = e as LiveStreamRecorderStatusEventArgs;

                    if (liveMedia != null)
                    {
                        // The replaced frame is released here; the new frame's reference stays
                        // with this object until the event thread takes it or ClearData runs.
                        if (media != null && media.GenericFrame != null)
                        {
                            media.GenericFrame.DecrementReferenceCount();
                        }

                        media = liveMedia;
                        return;
                    }

                    LiveStreamDeviceStatus device = null;

                    if(liveStatus != null)
                    {
                        status = liveStatus;
                        device = liveStatus.Status;
                    }
                    else if(liveRecorderStatus != null)
                    {
                        recorderStatus = liveRecorderStatus;
                    }

                    // A status for an IO device also produces an IOChange with its state, which is
                    // raised as a DataReceived event.
                    if (device != null && device.IsIODevice)
                    {
                        ioChange = new LiveStreamIOEventArgs(device.State, device.IsChange, device.IdDevice);
                        return;
                    }
                }
            }

            /// <summary>
            /// Releases a pending frame, drops all pending items and disposes the transcoder; the
            /// object still accepts SetData afterwards but can no longer decode.
            /// </summary>
            public void ClearData()
            {
                lock (this) // protect access to media/Status
                {
                    if (media != null && media.GenericFrame != null)
                    {
                        media.GenericFrame.DecrementReferenceCount();
                    }

                    media = null;
                    status = null;
                    ioChange = null;
                    recorderStatus = null;
                    _transcoder?.Dispose();
                    _transcoder = null;
                }
            }
            /// <summary>
            /// True while a device status is pending; PutEventInQueue reads it right after SetData
            /// to choose the status map.
            /// </summary>
            public bool IsDeviceStatus
            {
                get
                {
                    lock(this)
                    {
                        return status != null;
                    }
                }
            }

            /// <summary>
            /// Locking this object keeps decoding from racing ClearData while it disposes the
            /// transcoder; once the transcoder is gone the result is null.
            /// </summary>
            public IBitmapWrapper DecodeImage(GenericGop gop, int frameIdx)
            {

                lock (this) // protect access to media/Status
                {
                    IBitmapWrapper image = null;
                    if (_transcoder != null)
                        image = _transcoder.DecodeLatestToIndexBitmap(gop, frameIdx, false);
                    return image;
                }
            }
        }
    }
}
