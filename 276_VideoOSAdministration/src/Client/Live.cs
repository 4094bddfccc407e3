namespace VideoOS.Administration.Client
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Text;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Web.Services.Protocols;
    using System.Windows.Forms;

    using Microsoft.Extensions.Logging;

    using VideoOS.Administration.Client.Properties;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.Configuration;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.Common.Integration.Media;
    using VideoOS.Common.Media;
    using VideoOS.Platform;
    using VideoOS.RecorderWebservice.Shared.Status2;
    using IOState = VideoOS.Common.Integration.Drivers.IOState;

    #region Live registration classes, including classes used when starting the camera or accessing device.

    /// <summary>
    /// The LiveStreamRegistration class is used when registering a specific camera for live support
    /// </summary>
    public class LiveStreamRegistration
    {
        /// <summary>
        /// Constructor creating a registration object with the indicated settings
        /// The device will be handled with the exact settings specified
        /// </summary>
        /// <param name="device">The device to register</param>
        /// <param name="fullFps">Indicate if full fps is wanted</param>
        /// <param name="bitmapNeeded">Indicate if more detailed information is wanted (ignored, bitmap is always calculated - some place used for timescale calculation)</param>
        /// <param name="width">Indicate if returned video should be scaled to a given width</param>
        /// <param name="height">Indicate if returned video should be scaled to a given height</param>
        /// <param name="useRecPipe">Indicate if the recorder playback pipeline should be used</param>
        /// <param name="isSmartWallDevice">Is it used for live content in smart wall</param>
        private LiveStreamRegistration(Device device, bool fullFps, bool bitmapNeeded, int width, int height, bool useRecPipe, bool isSmartWallDevice, bool isIODevice)
        {
            Device = device;
            // The ID is copied out of the device so it stays available after ClearDeviceReference
            // sets Device to null.
            IDDevice = device.ID;
            FullFps = fullFps;
            BitmapNeeded = bitmapNeeded;
            Width = width;
            Height = height;
            UseRecPipe = useRecPipe;
            IsSmartWallDevice = isSmartWallDevice;
            IsIODevice = isIODevice;
            StreamId = Guid.Empty;

            // Only cameras on the recording pipeline get a stream ID; every other registration
            // keeps Guid.Empty. SingleOrDefault throws if more than one stream is both the primary
            // track and not the live default.
            if (useRecPipe && RegisteredDeviceType.IsCamera(device.DeviceType))
            {
                // Register the primary track's stream ID for the recording pipeline when it is not the live default stream
                StreamInfo primaryTrack = StreamsConfiguration.FromXml(device.Streams).SingleOrDefault(si => si.IsPrimaryTrack && !si.LiveDefault);
                if (primaryTrack != null)
                {
                    StreamId = primaryTrack.StreamReferenceId;
                }
            }
        }

        /// <summary>
        /// ID of device to register camera for
        /// </summary>
        public Device Device
        {
            get; private set;
        }

        /// <summary>
        /// clear device reference enabling garbage collector to do its job
        /// </summary>
        public void ClearDeviceReference()
        {
            // IDDevice stays valid after this, but Device and anything read through it, such as
            // the name and type used when a device entry is created, are no longer available.
            Device = null;
        }

        /// <summary>
        /// ID of device to register camera for
        /// </summary>
        public Guid IDDevice
        {
            get; private set;
        }

        /// <summary>
        /// Indicate if max fps should be used
        /// false indicate, that fps can be somewhat reduced - not used
        /// </summary>
        public bool FullFps
        {
            get; private set;
        }

        /// <summary>
        /// Indicate if more detailed information is wanted
        /// </summary>
        public bool BitmapNeeded
        {
            get; private set;
        }

        /// <summary>
        /// Indicate if returned video should be scaled to a given width
        /// </summary>
        public int Width
        {
            get; private set;
        }

        /// <summary>
        /// Indicate if returned video should be scaled to a given height
        /// </summary>
        public int Height
        {
            get; private set;
        }

        /// <summary>
        /// Indicate if the recording pipeline should be used
        /// </summary>
        public bool UseRecPipe
        {
            get; private set;
        }

        /// <summary>
        /// Indicate if the device is used to present smart wall live content
        /// </summary>
        public bool IsSmartWallDevice
        {
            get; private set;
        }

        /// <summary>
        /// Indicate if the device is an IO unit
        /// </summary>
        public bool IsIODevice
        {
            get; private set;
        }

        /// <summary>
        /// Indicate to play-back on selection other stream than default (not used: StreamGuid.Empty) or
        /// indicate the to-be-played stream when IsIODevice = true (not used: StreamGuid.Empty).
        /// For Camera the recorder might stop playback in the wanted stream as primary stream (not primary track) instead of selection stream.
        /// For Camera the StreamID can only be used if UseRecPipe is true.
        /// </summary>
        public Guid StreamId
        {
            get; private set;
        }

        /// <summary>
        /// Build a LiveStreamRegistration object for the Camera
        /// </summary>
        /// <param name="device">the device to register</param>
        /// <param name="fullFps">if full fps is wanted</param>
        /// <param name="bitmapNeeded">always true</param>
        /// <param name="width">the preferred width</param>
        /// <param name="height">the preferred height</param>
        /// <param name="useRecPipe">use recording pipeline. Useful when live playing recorded video (play-back sequences)</param>
        /// <returns>registration instance</returns>
        public static LiveStreamRegistration GetCameraRegistration(Device device, bool fullFps, bool bitmapNeeded, int width, int height, bool useRecPipe, bool isSmartWallDevice)
        {
            return new LiveStreamRegistration(device, fullFps, bitmapNeeded, width, height, useRecPipe, isSmartWallDevice, false);
        }

        /// <summary>
        /// Build a LiveStreamRegistration object for the Camera
        /// </summary>
        /// <param name="device">the device to register</param>
        /// <param name="fullFps">if full fps is wanted</param>
        /// <param name="bitmapNeeded">always true</param>
        /// <param name="width">the preferred width</param>
        /// <param name="height">the preferred height</param>
        /// <param name="useRecPipe">use recording pipeline. Useful when live playing recorded video (play-back sequences)</param>
        /// <returns>registration instance</returns>
        public static LiveStreamRegistration GetCameraRegistration(Device device, bool fullFps, bool bitmapNeeded, int width, int height, bool useRecPipe)
        {
            return new LiveStreamRegistration(device, fullFps, bitmapNeeded, width, height, useRecPipe, false, false);
        }
        /// <summary>
        /// Build a LiveStreamRegistration object for the Camera
        /// </summary>
        /// <param name="device">the device to register</param>
        /// <param name="bitmapNeeded">always true</param>
        /// <param name="width">the preferred width</param>
        /// <param name="height">the preferred height</param>
        /// <param name="useRecPipe">use recording pipeline. Useful when live playing recorded video (play-back sequences)</param>
        /// <returns>registration instance</returns>
        public static LiveStreamRegistration GetCameraRegistrationMaxFps(Device device, bool bitmapNeeded, int width, int height, bool useRecPipe)
        {
            // Same as GetCameraRegistration, but fullFps is always true and the device is never a
            // smart wall device.
            var fullFps = true;
            return GetCameraRegistration(device, fullFps, bitmapNeeded, width, height, useRecPipe);
        }

        /// <summary>
        /// Build a LiveStreamRegistration object for the Microphone
        /// </summary>
        /// <param name="device">the device to register</param>
        /// <returns>registration instance</returns>
        public static LiveStreamRegistration GetAudioRegistration(Device device)
        {
            // Width and height of -1 mean no scaling, since a microphone delivers no video.
            // BitmapNeeded is false for the same reason.
            return new LiveStreamRegistration(device, true, false, -1, -1, false, false, false);
        }

        /// <summary>
        /// Build a LiveStreamRegistration object for the metadata device
        /// </summary>
        /// <param name="device">the device to register</param>
        /// <returns>registration instance</returns>
        public static LiveStreamRegistration GetMetadataRegistration(Device device)
        {
            // Same settings as audio: a metadata device has no image to scale or render.
            return new LiveStreamRegistration(device, true, false, -1, -1, false, false, false);
        }

        /// <summary>
        /// Build a LiveStreamRegistration object for the IO device
        /// </summary>
        /// <param name="device">the device to register (not deviceMessageId)</param>
        /// <returns>registration instance</returns>
        public static LiveStreamRegistration GetIORegistration(Device device)
        {
            // This is the only factory that sets IsIODevice to true.
            return new LiveStreamRegistration(device, true, false, -1, -1, false, false, true);
        }
    }

    /// <summary>
    /// The LiveStatusRegistration class is used when registering devices for live event status support
    /// </summary>
    public class LiveStatusRegistration
    {
        /// <summary>
        /// Constructor creating a registration object with no device registration
        /// Devices are instead registered indirectly, see GetRegistration
        /// </summary>
        private LiveStatusRegistration()
        {
            recorderRegistrations = new Dictionary<Guid, RecorderRegistration>();
        }

        internal Dictionary<Guid, RecorderRegistration> recorderRegistrations { get; private set; }

        private void RegisterDevice(Guid deviceId, Guid recorderId, Uri recorderUri)
        {
            RecorderRegistration recorderRegistration = null;
            // Registrations are grouped per recorder, so a recorder entry is created only for the
            // first device seen on it. Later devices on the same recorder reuse the URI captured
            // for that first device.
            if (!recorderRegistrations.TryGetValue(recorderId, out recorderRegistration))
            {
                recorderRegistration = new RecorderRegistration(recorderId, recorderUri);
                recorderRegistrations.Add(recorderId, recorderRegistration);
            }
            recorderRegistration.RegisterDevice(deviceId);
        }

        /// <summary>
        /// Build a LiveStatusRegistration object for a set of devices
        /// </summary>
        /// <returns>registration instance</returns>
        public static LiveStatusRegistration GetRegistration(Device[] devices)
        {
            // A null array is rejected. An empty array gives a registration with no recorders.
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            var registration = new LiveStatusRegistration();

            foreach (Device device in devices)
            {
                Recorder recorder = device.IPHardware.Recorder;
                RecordingServerService recordingServerService = recorder.ActiveService;
                // A device whose recorder has no active service is left out without any error. The
                // result can therefore hold fewer devices than were passed in.
                if (recordingServerService != null)
                {
                    registration.RegisterDevice(device.ID, recorder.ID, recordingServerService.CalculateWebServerUri(StaticApp.App.ServerManager.IsPublicUserRequest));
                }
            }
            return registration;
        }

        // maps for each recorder, all the registered devices for that recorder

        internal class RecorderRegistration
        {
            /// <summary>
            /// Create registration object for a recorder
            /// </summary>
            /// <param name="recorderId"></param>
            /// <param name="recorderUri"></param>
            internal RecorderRegistration(Guid recorderId, Uri recorderUri)
            {
                Id = recorderId;
                Uri = recorderUri;
                Devices = new HashSet<Guid>();
            }

            /// <summary>
            /// Recorders ID
            /// </summary>
            public Guid Id
            {
                get; private set;
            }
            /// <summary>
            /// The recorder's web server URI
            /// </summary>
            public Uri Uri
            {
                get; private set;
            }
            /// <summary>
            /// Registered devices connected to the recorder
            /// </summary>
            public HashSet<Guid> Devices
            {
                get; private set;
            }

            /// <summary>
            /// Register a device connected to this recorder
            /// </summary>
            /// <param name="deviceId"></param>
            public void RegisterDevice(Guid deviceId)
            {
                // Devices is a set, so registering the same device twice has no extra effect.
                Devices.Add(deviceId);
            }
        }
    }

    /// <summary>
    /// EventArgs object used for return information regarding devices used with registration.
    /// </summary>
    public class BatchResult
    {
        /// <summary>
        /// Constructor for BatchResult object
        /// </summary>
        /// <param name="deviceID">device ID of device </param>
        /// <param name="registrationId">registration ID</param>
        public BatchResult(Guid deviceID, Guid registrationId)
        {
            DeviceID = deviceID;
            RegistrationId = registrationId;
        }

        /// <summary>
        /// Device ID
        /// </summary>
        public Guid DeviceID
        {
            get; private set;
        }

        /// <summary>
        /// device registration id
        /// </summary>
        public Guid RegistrationId
        {
            get; private set;
        }
    }
    #endregion Live registration classes, including classes used when starting the camera or accessing device.

    #region events preformatted

    /// <summary>
    /// EventArgs object used for events (used to get status about delivered video and metadata)
    /// </summary>
    public class LiveStreamEventArgs : EventArgs
    {
        /// <summary>
        /// Base constructor for EventArgs object
        /// </summary>
        /// <param name="deviceID">device ID of device that just delivered an image</param>
        public LiveStreamEventArgs(Guid deviceID)
        {
            DeviceID = deviceID;
        }

        /// <summary>
        /// Device ID
        /// </summary>
        public Guid DeviceID
        {
            get; private set;
        }
    }

    /// <summary>
    /// EventArgs object used for status events (is used to get information about the StatusChanged event)
    /// </summary>
    public class LiveStreamRecorderStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Base constructor for EventArgs object
        /// </summary>
        /// <param name="recorderId">device ID of recorder that informs about updated status </param>
        /// <param name="info">the actual general status info </param>
        public LiveStreamRecorderStatusEventArgs(Guid recorderId, RecorderStatusInfo info)
        {
            RecorderId = recorderId;
            Status = info;
        }

        /// <summary>
        /// Status info
        /// </summary>
        public RecorderStatusInfo Status { get; }

        /// <summary>
        /// Device ID
        /// </summary>
        public Guid RecorderId { get; }
    }

    #endregion events preformatted

    /// <summary>
    /// Implementation of the ILiveRecorder interface.
    /// This class handles the management of all cameras that need to be fetched as live from a given recorder.
    /// </summary>
    internal class LiveStreamRecorder : ILiveRecorder, IDisposable
    {
        /// <summary>
        /// Raised when data available. Is raised for every image received
        /// </summary>
        public event EventHandler<LiveStreamEventArgs> DataReceived;

        /// <summary>
        /// Is used to call the EventHandler when available
        /// </summary>
        /// <param name="e">data to be delivered</param>
        private void OnDataReceived(LiveStreamEventArgs e)
        {
            // The handler is copied to a local, so a subscriber removed on another thread between
            // the check and the call cannot cause a null invocation.
            EventHandler<LiveStreamEventArgs> handler = DataReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        // map of current registrations on this particular recorder
        private Dictionary<Guid, DeviceEntry> Devices = new Dictionary<Guid, DeviceEntry>();

        private readonly TimeSpan statisticsFrequency = TimeSpan.FromSeconds(2);
        private System.Threading.Timer statisticsTimer;
        private volatile Uri liveFeedUri;
        private volatile bool isDisposed;


        /// <summary>
        /// Recorders ID
        /// </summary>
        public Guid ID
        {
            get;
            private set;
        }

        public ILogger Logger { get; private set; }

        /// <summary>
        /// Recorder constructor. Creates a new recorder collection object, used for coordinating registrations and delivery from a given recorder
        /// </summary>
        /// <param name="recorder">the indicated recorder</param>
        public LiveStreamRecorder(Recorder recorder)
        {
            ID = recorder.ID;
            liveFeedUri = recorder.ActiveService.CalculateWebServerUri(StaticApp.App.ServerManager.IsPublicUserRequest);
            Logger = LiveStream.Logger;
            Logger.LogDebug("LiveStreamRecorder created, Recorder Id: {0}", ID);
            // The due time is 2 seconds and the period is infinite, so the timer fires only once.
            // StatisticsTimerCallback re-arms it at the end of each pass. Because of this, passes
            // can never overlap, even when the web calls take longer than the interval.
            statisticsTimer = new System.Threading.Timer(StatisticsTimerCallback, null, statisticsFrequency, System.Threading.Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Retrieves the statistics and revises the "AveFrameSize" on the registered device entries.
        /// </summary>
        /// <param name="state"></param>
        private void StatisticsTimerCallback(object state)
        {
            using (var statisticsFetcher = new RecorderStatusService2())
            {
                try
                {
                    var builder = new UriBuilder(liveFeedUri);
                    builder.Path = "RecorderStatusService/RecorderStatusService2.asmx";
                    statisticsFetcher.Url = builder.Uri.AbsoluteUri;
                    // Without a token, no statistics are fetched at all. AveFrameSize keeps its
                    // last value, and the timer is still re-armed below.
                    var authentication = ConnectionManager.Instance.Token.IsNull ? string.Empty : ConnectionManager.Instance.Token.Value;
                    if (!string.IsNullOrEmpty(authentication))
                    {
                            DeviceEntry[] deviceEntries;
                            // The entries are copied under the lock so that the slow web calls
                            // below run without holding it. RegisterDevice and UnRegisterDevice
                            // are not blocked while they run. An entry may be disposed after the
                            // copy is taken, which is why IsDisposed is checked for each entry.
                            lock (this)
                            {
                                deviceEntries = Devices.Values.ToArray();
                            }

                            foreach (DeviceEntry deviceEntry in deviceEntries)
                            {
                                // Once the recorder is disposed, the rest of the pass is skipped
                                // instead of making further web calls.
                                if (this.isDisposed)
                                {
                                    break;
                                }
                                if (!deviceEntry.IsDisposed && RegisteredDeviceType.IsCamera(deviceEntry.DeviceType))
                                {
                                    // One request is made per camera. With n cameras, each pass
                                    // makes n round trips to the recording server.
                                    VideoDeviceStatistics deviceStats = statisticsFetcher.GetVideoDeviceStatistics(authentication, new[] { deviceEntry.DeviceId }).FirstOrDefault();
                                    if (deviceStats != null && deviceStats.VideoStreamStatisticsArray != null && deviceStats.VideoStreamStatisticsArray.Any())
                                    {
                                        VideoStreamStatistics streamStats;
                                        // Single throws if no stream, or more than one stream,
                                        // carries the flag. The catch below then ends the whole
                                        // pass, so later cameras keep their old AveFrameSize until
                                        // the next pass.
                                        if (deviceEntry.RecPipe)
                                        {
                                            streamStats = deviceStats.VideoStreamStatisticsArray.Single(vs => vs.RecordingStream);
                                        }
                                        else
                                        {
                                            streamStats = deviceStats.VideoStreamStatisticsArray.Single(vs => vs.LiveStreamDefault);
                                        }
                                        // ImageSizeInBytes is narrowed to int. For example, 45000
                                        // bytes is stored as 45000.
                                        deviceEntry.AveFrameSize = (int)streamStats.ImageSizeInBytes;
                                    }
                                }
                            }
                    }
                }
                catch (Exception)
                {
                    // No statistics, just let it go
                }
            }

            // The timer is re-armed under the same lock that Dispose takes, so it cannot be
            // re-armed after Dispose has run. The null-conditional call covers the statisticsTimer
            // = null that Dispose sets.
            lock (this)
            {
                if (!isDisposed)
                {
                    this.statisticsTimer?.Change(this.statisticsFrequency, System.Threading.Timeout.InfiniteTimeSpan);
                }
            }
        }

        /// <summary>
        /// Register the specified device for live replay with the requested settings
        /// The registration forces that device is replaying
        /// </summary>
        /// <param name="lsRegistration">the live stream registration object - holding the settings that are to be used</param>
        /// <returns>a registration identifying the actual registration - later used for getting the delivery</returns>
        public Guid RegisterDevice(LiveStreamRegistration lsRegistration)
        {
            // The lock makes the check-then-create below atomic. Without it, two concurrent
            // registrations for the same device could both try Devices.Add, and the second would
            // throw on the duplicate key.
            lock (this)
            {
                LiveStreamDeviceRegistration liveStreamDeviceRegistration = new LiveStreamDeviceRegistration(
                    lsRegistration.FullFps,
                    lsRegistration.BitmapNeeded,
                    lsRegistration.Width,
                    lsRegistration.Height,
                    lsRegistration.UseRecPipe,
                    lsRegistration.StreamId);

                // Several registrations for one device share a single DeviceEntry. The name, type
                // and smart wall flag come from the first registration only, and later ones only
                // add their own settings.
                DeviceEntry deviceEntry = FindDeviceEntry(lsRegistration.IDDevice);
                if (deviceEntry == null)
                {
                    deviceEntry = CreateDeviceEntry(lsRegistration);
                }

                deviceEntry.AddRegistration(liveStreamDeviceRegistration);

                // Each call returns a new ID, even for an identical registration. This ID, not the
                // device ID, is what UnRegisterDevice expects.
                return liveStreamDeviceRegistration.RegistrationID;
            }
        }

        /// <summary>
        /// Unregister the specified device - only delivering image when all registrations are gone
        /// </summary>
        /// <param name="registrationID">the registrations ID - to be removed (the actual camera)</param>
        /// <param name="UnregistredDeviceIdIfRemoved">receives the device ID when its last registration was removed, otherwise Guid.Empty</param>
        public void UnRegisterDevice(Guid registrationID, out Guid UnregistredDeviceIdIfRemoved)
        {
            lock (this)
            {
                // The out value is Guid.Empty when the ID is unknown, or when the device still has
                // other registrations.
                UnregistredDeviceIdIfRemoved = Guid.Empty;

                // Registration IDs come from Guid.NewGuid, so at most one entry holds a given ID.
                // That is why the loop stops at the first match.
                foreach (DeviceEntry deviceEntry in Devices.Values)
                {
                    if (deviceEntry.HasRegistration(registrationID))
                    {
                        deviceEntry.RemoveRegistration(registrationID);

                        if (!deviceEntry.HasRegistrations())
                        {
                            UnregistredDeviceIdIfRemoved = deviceEntry.DeviceId;
                            // we no longer need to deliver images from that camera
                            DestroyDeviceEntry(deviceEntry);
                        }
                        break;
                    }
                }
            }
        }

        private DeviceEntry CreateDeviceEntry(LiveStreamRegistration lsRegistration)
        {
            // The entry is subscribed before it is added to the map, and DestroyDeviceEntry
            // reverses both steps. Keep the two in step so a removed entry stops raising events on
            // this recorder.
            var deviceEntry = new DeviceEntry(this, lsRegistration.IDDevice, lsRegistration.Device.Name, lsRegistration.Device.DeviceType, lsRegistration.IsSmartWallDevice);
            deviceEntry.DataReceived += DeviceEntry_DataReceived;
            Devices.Add(lsRegistration.IDDevice, deviceEntry);

            return deviceEntry;
        }

        private void DestroyDeviceEntry(DeviceEntry deviceEntry)
        {
            // The handler is removed before Dispose, so an entry being torn down cannot forward
            // data through this recorder.
            deviceEntry.DataReceived -= DeviceEntry_DataReceived;
            Devices.Remove(deviceEntry.DeviceId);
            deviceEntry.Dispose();
        }

        /// <summary>
        /// Determine if the LiveStreamRecorder collection has any live registrations
        /// </summary>
        public bool HasRegistrations
        {
            get
            {
                lock (this)
                {
                    return Devices.Count > 0;
                }
            }
        }

        private DeviceEntry FindDeviceEntry(Guid deviceId)
        {
            DeviceEntry deviceEntry = null;
            if (Devices.TryGetValue(deviceId, out deviceEntry))
            {
                return deviceEntry;
            }

            return null;
        }

        /// <summary>
        /// Implements Dispose when addressed through the IDisposable interface.
        /// </summary>
        /// <param name="disposing">
        /// When true, indicates that this method was invoked by the Dispose method.
        /// This means that the Dispose method was called and all necessary resources and references to resources need to be released.
        /// When false, indicates that this method was invoked by the finalizer. 
        /// This means that the destructor of the inheriting class was invoked, and that any references to resources now are invalid.
        /// In this case only unmanaged resources need to be released.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (!isDisposed)
                {
                    // The flag is set before cleanup. The timer callback and
                    // DeviceEntry_DataReceived read it without the lock, and from this point they
                    // stop work early.
                    isDisposed = true;

                    if (disposing)
                    {
                        // Remove devices
                        statisticsTimer.Dispose();
                        statisticsTimer = null;
                        // The values are copied to an array first, because DestroyDeviceEntry
                        // removes from Devices. Removing while enumerating the live collection
                        // would throw.
                        var entriesToBeDeleted = Devices.Values.ToArray();
                        // Can not use clear here, since we need to call DestroyDeviceEntry.
                        foreach (DeviceEntry deviceEntry in entriesToBeDeleted)
                        {
                            DestroyDeviceEntry(deviceEntry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes all used resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        public Uri GetLiveStreamDriverUri()
        {
            return liveFeedUri;
        }

        public void SetLiveStreamDriverUri(Uri recorderWebServerUri)
        {
            // The new URI is picked up at the start of the next statistics pass, since the
            // callback reads liveFeedUri fresh each time. liveFeedUri is volatile, so the timer
            // thread sees the write.
            liveFeedUri = recorderWebServerUri;
        }

        private void DeviceEntry_DataReceived(object sender, LiveStreamEventArgs e)
        {
            // Data arriving after dispose is dropped, so subscribers get no events from a disposed
            // recorder.
            if (this.isDisposed)
            {
                return;
            }
            OnDataReceived(e);
        }
    }

    // This class contains the needed information from a Live Stream registration that is to be preserved
    // when delivering to the corresponding event triggers
    internal class LiveStreamDeviceRegistration
    {
        public LiveStreamDeviceRegistration(bool fullFps, bool bitmapNeeded, int width, int height, bool useRecPipe, Guid streamId)
        {
            // A new GUID per instance keeps every registration distinct, even when all the
            // settings match.
            RegistrationID = Guid.NewGuid();
            FullFps = fullFps;
            BitmapNeeded = bitmapNeeded;
            Width = width;
            Height = height;
            UseRecPipe = useRecPipe;
            StreamId = streamId;
        }

        public Guid RegistrationID { get; }

        public bool FullFps { get; }

        public bool BitmapNeeded { get; }

        public int Width { get; }

        public int Height { get; }

        public bool UseRecPipe { get; }

        public Guid StreamId { get; }
    }

    /// <summary>
    /// EventArgs object used for LiveStreamRecorder events
    /// </summary>
    public class LiveStreamMediaEventArgs : LiveStreamEventArgs
    {
        /// <summary>
        /// Constructor for a 'NoVideo' frame
        /// Called every time there is a video loss
        /// </summary>
        /// <param name="deviceID">device ID of device that just delivered a video frame </param>
        public LiveStreamMediaEventArgs(Guid deviceID)
            : base(deviceID)
        {
            // set everything to default so the user does not need to worry about this
            GenericFrame = null;
            // All no-video arguments share one static bitmap wrapper. The reference count is
            // raised for each instance, so each consumer's release is balanced against this
            // increment.
            Image = NoVideoPreview.NoVideo;
            Image.IncrementReferenceCount();
            LastKnownAveFrameSize = 0;
            RecPipe = false;
            BitmapNeeded = false;
            Width = 0;
            Height = 0;
            NoVideo = true;
        }
        /// <summary>
        /// Constructor for a 'NoVideo' frame
        /// Called every time there is a video loss
        /// </summary>
        /// <param name="deviceID">device ID of device that just delivered a video frame </param>
        public LiveStreamMediaEventArgs(Guid deviceID, string deviceName)
            : base(deviceID)
        {
            // Each call replaces the shared static wrapper with a new image for this device name.
            // An instance created earlier keeps the wrapper it took and incremented, not the
            // newest one.
            ReconnectingVideoPreview.ReconnectingVideo = VideoOS.Common.Media.MediaProcessingFactory.Instance.CreateBitmapWrapper(ReconnectingVideoPreview.GenerateReconnectingVideoImage(deviceName));
            // set everything to default so the user does not need to worry about this
            GenericFrame = null;
            Image = ReconnectingVideoPreview.ReconnectingVideo;
            // The count is raised on the wrapper just created, as in the no-video constructor.
            Image.IncrementReferenceCount();
            LastKnownAveFrameSize = 0;
            RecPipe = false;
            BitmapNeeded = false;
            Width = 0;
            Height = 0;
            NoVideo = true;
        }

        /// <summary>
        /// Constructor for a video frame
        /// Called whenever a new video frame is available OR on video loss
        /// </summary>
        /// <param name="videoFrame">the video frame - null if no video</param>
        /// <param name="deviceID">device ID of device that just delivered a video frame </param>
        /// <param name="bitmapNeeded">indicate a need for the Bitmap to be created every time (false means no bitmap)</param>
        /// <param name="width">the delivered video width</param>
        /// <param name="height">the delivered video height</param>
        /// <param name="lastKnownAveFrameSize">the last known average frame size in bytes</param>
        /// <param name="recPipe">indicate if the recorder pipeline is used</param>
        public LiveStreamMediaEventArgs(GenericFrame videoFrame, Guid deviceID, bool bitmapNeeded, int width, int height, int lastKnownAveFrameSize, bool recPipe)
            : base(deviceID)
        {
            GenericFrame = videoFrame;
            // A real frame starts with no bitmap. Image stays null until something assigns it.
            Image = null;
            LastKnownAveFrameSize = lastKnownAveFrameSize;
            RecPipe = recPipe;
            BitmapNeeded = bitmapNeeded;
            Width = width;
            Height = height;
            NoVideo = false;
        }

        /// <summary>
        /// The received frame
        /// </summary>
        public GenericFrame GenericFrame { get; }

        /// <summary>
        /// The video picture as bitmap (calculated only if BitmapNeeded is true)
        /// It is possible to manipulate this bitmap directly
        /// Before modifying the image, call Image.Decouple to make a decoupled bitmap than can be changed without destroying the playback.
        /// </summary>
        public VideoOS.Common.Media.IBitmapWrapper Image { get; set; }

        /// <summary>
        /// Indicate if the Image Bitmap was requested from before
        /// </summary>
        public bool BitmapNeeded { get; }

        /// <summary>
        /// The width of the image (calculated only if BitmapNeeded is true)
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// The height of the image (calculated only if BitmapNeeded is true)
        /// </summary>
        public int Height { get; }

        /// <summary>
        /// The last known average frame size in Bytes
        /// </summary>
        public int LastKnownAveFrameSize { get; }

        /// <summary>
        /// Indicate if the recorder pipeline is used
        /// </summary>
        public bool RecPipe { get; }

        /// <summary>
        /// Indicate if this is NoVideo (no video loss)
        /// </summary>
        public bool NoVideo { get; }
    }

    /// <summary>
    /// EventArgs object used for LiveStreamRecorder events with IO state information
    /// </summary>
    public class LiveStreamIOEventArgs : LiveStreamEventArgs
    {
        /// <summary>
        /// Constructor for an IO state frame
        /// </summary>
        /// <param name="state">the IO state:
        /// 1) the actual IO state (the state of the IO when it went into alarm and when output is operated) or
        /// 2) OutputCommandExecuted when Command.OutputCommandExpectedToBeExecuted is true after output have been controlled.</param>
        /// <param name="stateChanged">Only valid if State is the actual IO state: true if 1) A state changed happened 2) Initially when open the state</param>
        /// <param name="deviceID">device ID of device that just delivered an event </param>
        public LiveStreamIOEventArgs(IOState state, bool stateChanged, Guid deviceID)
            : base(deviceID)
        {
            State = state;
            StateChanged = stateChanged;
        }

        /// <summary>
        /// The received state change
        /// </summary>
        public IOState State { get; private set; }

        /// <summary>
        /// Indicate if this is state change
        /// (For state StateType.OutputCommandExecuted it always return false)
        /// </summary>
        public bool StateChanged { get; private set; }
    }

    internal class NoVideoPreview
    {
        private static object _noVideoBitmapLock = new object();
        private static Bitmap _noVideoBitmap;
        /// <summary>
        /// The wrapper is built once, when the class is first used, and then shared by every
        /// no-video event.
        /// </summary>
        public static VideoOS.Common.Media.IBitmapWrapper NoVideo = VideoOS.Common.Media.MediaProcessingFactory.Instance.CreateBitmapWrapper(GenerateNoVideoImage());

        public static Bitmap GenerateNoVideoImage()
        {
            lock (_noVideoBitmapLock)
            {
                // The 640x480 image is rendered once and cached, so every call returns the same
                // Bitmap instance.
                if (_noVideoBitmap == null)
                {
                    _noVideoBitmap = NoVideoPreview.CreateNoVideoImage(640, 480, ClientResources.PreviewNoVideoText);
                }

                return _noVideoBitmap;
            }
        }

        private static Bitmap CreateNoVideoImage(int width, int height, string text)
        {
            Bitmap bmp;
            using (Graphics dc = Graphics.FromImage(bmp = new Bitmap(width, height)))
            {
                dc.FillRectangle(Brushes.Black, 0, 0, width, height);
                // The text is measured with the same 80-point font used to draw it, so the
                // centring matches what is drawn.
                SizeF size = dc.MeasureString(text, new Font("Verdana", 80));
                // width / 2 is integer division. For a 640-wide image and text measured at 300
                // pixels, x = 320 - 150 = 170, which centres the text horizontally. The same
                // applies to y.
                float x = width / 2 - (size.Width / 2);
                float y = height / 2 - (size.Height / 2);
                dc.DrawString(text, new Font("Verdana", 80), Brushes.WhiteSmoke, x, y);
            }
            return bmp;
        }
    }

    internal class ReconnectingVideoPreview
    {
        private static object _reconnectingVideoBitmapLock = new object();
        private static Bitmap _reconnectingVideoBitmap;
        public static VideoOS.Common.Media.IBitmapWrapper ReconnectingVideo;

        public static Bitmap GenerateReconnectingVideoImage(string deviceName)
        {
            lock (_reconnectingVideoBitmapLock)
            {
                // A new bitmap is rendered on every call, because the text includes the device
                // name. The result is not cached across devices.
                _reconnectingVideoBitmap = null;
                _reconnectingVideoBitmap = ReconnectingVideoPreview.CreateReconnectingVideoImage(640, 480, string.Format(CultureInfo.CurrentCulture, ClientResources.ConnectionLostReconnecting, deviceName));
                return _reconnectingVideoBitmap;
            }
        }

        private static Bitmap CreateReconnectingVideoImage(int width, int height, string text)
        {
            // Only the part before the first '|' is drawn. With no '|', the whole text is drawn.
            var splittedText = text.Split('|');
            Bitmap bmp = new Bitmap(width, height);
            Graphics dc = Graphics.FromImage(bmp);
            dc.FillRectangle(Brushes.Black, 0, 0, width, height);

            using (var f = new Font("Verdana", 15))
            {
                var format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                // For a 480-high image the text box starts at y = 200 with a 25-pixel margin on
                // each side, so it is 590 wide and centred horizontally.
                var rect = new RectangleF(25, height - 280, width - 50, height);
                dc.DrawString(splittedText[0], f, Brushes.WhiteSmoke, rect, format);
            }
            dc.Dispose();
            return bmp;
        }
    }
    #region Rows, Properties and factories

    /// <summary>
    /// Has properties describing an Action in the common DRARIVEL action picker dialog.
    /// </summary>
    public class DRARIVELActionInfo
    {
        internal DRARIVELActionInfo(string selectionText, string descriptionText, string pickerDefaultText, string pickerDefaultText2)
        {
            this.SelectionText = selectionText;
            this.DescriptionText = descriptionText;
            this.PickerDefaultText = pickerDefaultText;
            this.PickerDefaultText2 = pickerDefaultText2;
        }

        /// <summary>
        /// Gets the selection text. Shown in the drop down.
        /// </summary>
        public string SelectionText
        {
            get; private set;
        }

        /// <summary>
        /// Gets the description text. Usually shown as a header.
        /// </summary>
        public string DescriptionText
        {
            get; private set;
        }

        /// <summary>
        /// Gets the default text for a picker control that represents the Action.
        /// </summary>
        public string PickerDefaultText
        {
            get; private set;
        }

        /// <summary>
        /// Gets the default 2nd text for a picker control that represents the Action.
        /// </summary>
        public string PickerDefaultText2
        {
            get; private set;
        }
    }

    /// <summary>
    /// Has information about a Event in the PRIBEZO.
    /// </summary>
    public class DRARIVELEventInfo
    {
        internal DRARIVELEventInfo(string name)
        {
            this.Name = name;
            Icon = null;
        }

        internal DRARIVELEventInfo(string name, Image icon)
        {
            this.Name = name;
            Icon = icon;
        }

        /// <summary>
        /// Gets the event name.
        /// </summary>
        public string Name
        {
            get; private set;
        }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        public Image Icon
        {
            get; private set;
        }
    }

    public class ManagementClientVmoClientFactory : IManagementClientVmoClientFactory
    {
        private VideoOS.Common.Interfaces.IServiceContainer _serviceContainer;

        public ManagementClientVmoClientFactory(VideoOS.Common.Interfaces.IServiceContainer serviceContainer)
        {
            _serviceContainer = serviceContainer ?? throw new ArgumentNullException(nameof(serviceContainer));
        }

        public Management.VmoClient.VmoClient CreateClient(Common.Interfaces.IConnectionInfo connectionInfo, IdentityServer.Common.Handlers.ITokenCache tokenCache)
        {
            return new Management.VmoClient.VmoClient(CreateServerConnection(connectionInfo, tokenCache));
        }

        public Management.VmoClient.VmoClient CreateClient(Common.Interfaces.IConnectionInfo connectionInfo)
        {
            return new Management.VmoClient.VmoClient(CreateServerConnection(connectionInfo));
        }

        public Management.VmoClient.VmoClient CreateClient(Uri serverAddress, IdentityServer.Common.Handlers.ITokenCache tokenCache)
        {
            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }
            if (tokenCache == null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }

            // Uri normalises the scheme to lower case, so an exact comparison with "https" is
            // enough. Any other scheme is treated as HTTP.
            var useSecureConnection = serverAddress.Scheme.Equals(Uri.UriSchemeHttps);
            var serverConnection = new Management.VmoClient.ServerConnection(serverAddress.Host, useSecureConnection, tokenCache)
            {
                ServerPort = serverAddress.Port,
                NetworkProtocol = useSecureConnection ? Management.VmoClient.NetworkProtocol.Https : Management.VmoClient.NetworkProtocol.Http
            };

            return new Management.VmoClient.VmoClient(serverConnection);
        }

        public Management.VmoClient.VmoClient CreateLegacyClient(Uri serverAddress, System.Net.NetworkCredential networkCredential)
        {
            bool IsWindowsUser()
            {
                // Both a user name and a password are required. Otherwise the connection is built
                // without explicit credentials.
                return !string.IsNullOrEmpty(networkCredential?.UserName) && !string.IsNullOrEmpty(networkCredential?.Password);
            }

            if (serverAddress == null)
            {
                throw new ArgumentNullException(nameof(serverAddress));
            }

            // The token cache store is disposed when this method returns, while the returned
            // client is still in use.
            using (var tokenCacheStore = new Management.VmoClient.SiteTokenCacheStore())
            {
                var siteConnectorFactory = new Management.VmoClient.SiteConnectorFactory(tokenCacheStore, new Management.VmoClient.ClientTokenSettings("GrantValidatorClient"));
                var siteConnector = siteConnectorFactory.Create();
                var serverConnection = IsWindowsUser()
                    ? new Management.VmoClient.ServerConnection(serverAddress.Host, Management.VmoClient.SiteConnector.GetUserDomainNameOrEmpty(networkCredential), networkCredential.Password)
                    : new Management.VmoClient.ServerConnection(serverAddress.Host);

                serverConnection.NetworkProtocol = serverAddress.Scheme.Equals(Uri.UriSchemeHttps) ? Management.VmoClient.NetworkProtocol.Https : Management.VmoClient.NetworkProtocol.Http;
                serverConnection.ServerPort = serverAddress.Port;

                var client = new Management.VmoClient.VmoClient(serverConnection);

                return client;
            }
        }

        public Management.VmoClient.ServerConnection CreateServerConnection(Common.Interfaces.IConnectionInfo connectionInfo, IdentityServer.Common.Handlers.ITokenCache tokenCache)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }

            Management.VmoClient.ServerConnection serverConnection = null;

            // A token cache takes precedence: when one is given, AuthenticationType is not
            // consulted, and the port comes from ServerAddress.
            if (tokenCache != null)
            {
                serverConnection = new Management.VmoClient.ServerConnection(
                    connectionInfo.ServerAddress.Host,
                    connectionInfo.UseSecureConnection,
                    tokenCache);
                serverConnection.ServerPort = connectionInfo.ServerAddress.Port;
                serverConnection.NetworkProtocol = connectionInfo.UseSecureConnection ? Management.VmoClient.NetworkProtocol.Https : Management.VmoClient.NetworkProtocol.Http;
                return serverConnection;
            }

            switch (connectionInfo.AuthenticationType)
            {
                case Common.Interfaces.ConnectionAuthenticationType.UseCurrentWindowsToken:
                    serverConnection = new Management.VmoClient.ServerConnection(connectionInfo.ServerAddress.Host);
                    // Without a token cache the port is fixed at 80 for HTTP and 443 for HTTPS.
                    // Any port in ServerAddress is ignored.
                    serverConnection.ServerPort = 80;
                    serverConnection.NetworkProtocol = Management.VmoClient.NetworkProtocol.Http;
                    break;
                case Common.Interfaces.ConnectionAuthenticationType.WindowsUserHttp:
                    serverConnection = new Management.VmoClient.ServerConnection(connectionInfo.ServerAddress.Host, connectionInfo.UserDomainName, connectionInfo.Password);
                    serverConnection.ServerPort = 80;
                    serverConnection.NetworkProtocol = Management.VmoClient.NetworkProtocol.Http;
                    break;
                case Common.Interfaces.ConnectionAuthenticationType.WindowsUserHttps:
                    serverConnection = new Management.VmoClient.ServerConnection(connectionInfo.ServerAddress.Host, connectionInfo.UserDomainName, connectionInfo.Password);
                    serverConnection.ServerPort = 443;
                    serverConnection.NetworkProtocol = Management.VmoClient.NetworkProtocol.Https;
                    break;
                default:
                    // Any authentication type not listed above is rejected, instead of returning a
                    // connection that was never built.
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture, "Unknown AuthenticationType."));
            }
            return serverConnection;
        }

        public Management.VmoClient.ServerConnection CreateServerConnection(Common.Interfaces.IConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }

            // The token cache comes from the container's active cache. When it is null, the
            // overload falls back to the AuthenticationType switch.
            var tokenCache = _serviceContainer.GetRequiredService<ITokenCacheFactory>().ActiveTokenCache;
            return CreateServerConnection(connectionInfo, tokenCache);
        }
    }

    public class MaskEditorUISettings
    {
        public MaskEditorUISettings()
        {
            this.ShowCells = true;
            this.ShowGrid = true;
            // A new settings object starts with cells and grid shown and a pen size of 1.
            this.PenSize = 1;
        }

        public bool ShowCells
        {
            get; set;
        }

        public bool ShowGrid
        {
            get; set;
        }

        public int PenSize
        {
            get; set;
        }
    }

    #endregion
}
