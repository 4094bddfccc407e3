using System;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Platform.Data;
using VideoOS.Platform.Util.AdaptiveStreaming;

namespace VideoOS.Platform.Util
{

    /// <summary>
    /// Common implementation of the MediaService.
    /// Must be overridden by specific DRARIVEL Solution.
    /// </summary>
    public class InternalMediaService
    {
        /// <summary>
        /// Allows you to set an special implementation of the InternalMediaService object.
        /// </summary>
        /// <remarks>
        /// Used by the PRIBEZO. Normally not used by plugins.
        /// It is common to replace _instance with a derived class in a static constructor
        /// and then use the Instance property to set it.
        /// </remarks>
        public static InternalMediaService Instance
        {
            // Returns the installed media service; forwarding overloads call through this so that
            // overrides take effect.
            get { return _instance; }
            // Null is not rejected; forwarding calls made after a null is assigned would throw a
            // NullReferenceException.
            set { _instance = value; }
        }

        /// <summary>
        /// Default base instance; most of its calls throw through HandleNotImplemented.
        /// </summary>
        private static InternalMediaService _instance = new InternalMediaService();

        /// <summary>
        /// Gets a value indicating whether the service was correct initialized.
        /// </summary>
        /// <value><c>true</c> if service was initialized; otherwise, <c>false</c>.</value>
        public virtual bool Initialized
        {
            // Always false in the base service.
            get { return false; }
        }

        /// <summary>
        /// Used to give access to events that can be used for setting up multicast, 
        /// and used in diagnostics logging
        /// The intended use is to setup a delegate for MulticastConfigDoneEvent.
        /// An event will be triggered as soon as the client has finished initialized for multicast.
        /// The event will only be triggered if multicast is also setup in the XP System as well as multicast has been enabled on the device
        /// </summary>
        public event EventHandler<MulticastConfigDoneEventArgs> MulticastConfigDoneEvent
            = (a, b) => { };

        /// <summary>
        /// 
        /// </summary>
        /// <param name="deviceFQID"></param>
        /// <param name="streamId"></param>
        /// <param name="media"></param>
        /// <param name="requestSignatures"></param>
        /// <returns></returns>
        public virtual Object LiveVideoRawConnect(FQID deviceFQID, Guid streamId, String media, Boolean requestSignatures)
        {
            // Base raw-connect target; every other LiveVideoRawConnect overload ends here.
            HandleNotImplemented();
            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="deviceFQID"></param>
        /// <param name="streamId"></param>
        /// <param name="media"></param>
        /// <param name="requestSignatures"></param>
        /// <param name="enableMulticast"></param>
        /// <returns></returns>
        public virtual Object LiveVideoRawConnect(FQID deviceFQID, Guid streamId, String media, Boolean requestSignatures, bool enableMulticast)
        {
            // enableMulticast is dropped here.
            return LiveVideoRawConnect(deviceFQID, streamId, media, requestSignatures);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="deviceFQID"></param>
        /// <param name="streamId"></param>
        /// <param name="media"></param>
        /// <param name="requestSignatures"></param>
        /// <param name="enableMulticast"></param>
        /// <param name="connectTimeout"></param>
        /// <returns></returns>
        public virtual Object LiveVideoRawConnect(FQID deviceFQID, Guid streamId, String media, Boolean requestSignatures, bool enableMulticast, TimeSpan connectTimeout)
        {
            // connectTimeout is dropped.
            return LiveVideoRawConnect(deviceFQID, streamId, media, requestSignatures, enableMulticast);
        }

        /// <summary>
        /// EnableMulticast flag can be set to true to enable retrieval of data as multicast if stream configured for that. 
        /// The default is that multicast is disabled
        /// </summary>
        /// <param name="connectParams"></param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public virtual Object LiveVideoRawConnect(LiveVideoRawConnectParams connectParams)
        {
            // A null connectParams throws a NullReferenceException here; CA1062 is suppressed
            // above.
            return LiveVideoRawConnect(connectParams.DeviceFqid, connectParams.StreamId, connectParams.Media, connectParams.RequestSignatures, connectParams.EnableMulticast, connectParams.ConnectTimeout);
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height)
        {
            // Base target that all bitmap-less LiveVideoConnect overloads finally reach.
            HandleNotImplemented();
            return null;
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, Boolean keepAspectRatio, Boolean fillSpace)
        {
            // Drops the aspect and fill flags.
            return Instance.LiveVideoConnect(deviceFQID, width, height);
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, Boolean keepAspectRatio, Boolean fillSpace, bool keyFramesOnly)
        {
            // Drops keyFramesOnly.
            return Instance.LiveVideoConnect(deviceFQID, width, height, keepAspectRatio, fillSpace);
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, Boolean keepAspectRatio, Boolean fillSpace, bool keyFramesOnly, Guid streamId)
        {
            // Drops keyFramesOnly and streamId.
            return Instance.LiveVideoConnect(deviceFQID, width, height, keepAspectRatio, fillSpace);
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(LiveVideoConnectParams parameters)
        {
            // Reads these fields from parameters; Fps, AllowUpscaling, HardwareDecodingMode,
            // EnableMulticast and ConnectTimeout are not passed on. A null parameters throws a
            // NullReferenceException.
            return Instance.LiveVideoConnect(parameters.DeviceFqid, parameters.Width, parameters.Height, parameters.KeepAspectRatio, parameters.FillSpace, parameters.KeyFramesOnly, parameters.StreamId);
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, BitmapFormat bitmapFormat)
        {
            // Base target for the BitmapFormat overloads.
            HandleNotImplemented();
            return null;
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, Boolean keepAspectRatio, Boolean fillSpace, BitmapFormat bitmapFormat)
        {
            // Drops the aspect and fill flags and keeps the format.
            return Instance.LiveVideoConnect(deviceFQID, width, height, bitmapFormat);
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, Boolean keepAspectRatio, Boolean fillSpace, BitmapFormat bitmapFormat,
                                               bool keyFramesOnly)
        {
            // Drops keyFramesOnly.
            return Instance.LiveVideoConnect(deviceFQID, width, height, keepAspectRatio, fillSpace, bitmapFormat);
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, Boolean keepAspectRatio, Boolean fillSpace, BitmapFormat bitmapFormat,
                                               bool keyFramesOnly, Guid streamId)
        {
            // Drops keyFramesOnly and streamId.
            return Instance.LiveVideoConnect(deviceFQID, width, height, keepAspectRatio, fillSpace, bitmapFormat);
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, Boolean keepAspectRatio, Boolean fillSpace, BitmapFormat bitmapFormat,
                                               bool keyFramesOnly, Guid streamId, bool enableMulticast)
        {
            // Drops keyFramesOnly, streamId and enableMulticast.
            return Instance.LiveVideoConnect(deviceFQID, width, height, keepAspectRatio, fillSpace, bitmapFormat);
        }

        /// <summary>
        /// EnableMulticast flag can be set to true to enable transport multicast if stream configured for that. 
        /// The default is that multicast is disabled
        /// </summary>
        public virtual Object LiveVideoConnect(FQID deviceFQID, int width, int height, Boolean keepAspectRatio, Boolean fillSpace, BitmapFormat bitmapFormat,
                                               bool keyFramesOnly, Guid streamId, bool enableMulticast, TimeSpan connectTimeout)
        {
            // Drops connectTimeout and forwards the other values to the nine-argument overload.
            return Instance.LiveVideoConnect(deviceFQID, width, height, keepAspectRatio, fillSpace, bitmapFormat, keyFramesOnly, streamId, enableMulticast);
        }

        /// <summary>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public virtual Object LiveVideoConnect(LiveVideoConnectBitmapParams connectParams)
        {
            // Fps is not forwarded; a null connectParams throws a NullReferenceException.
            return Instance.LiveVideoConnect(connectParams.DeviceFqid, connectParams.Width, connectParams.Height,
                connectParams.KeepAspectRatio, connectParams.FillSpace,
                connectParams.BitmapFormat, connectParams.KeyFramesOnly, connectParams.StreamId, connectParams.EnableMulticast, connectParams.ConnectTimeout);
        }

        /// <summary>
        /// Connects to a PCM audio source.
        /// </summary>
        /// <param name="connectParameters">The connect parameters.</param>
        /// <returns></returns>
        public virtual Object LiveAudioConnect(PcmAudioConnectParams connectParameters)
        {
            // Throws here; the null return is reachable only from an override.
            HandleNotImplemented();
            return null;
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveGet(Object sessionId, TimeSpan waitTime)
        {
            // Throws here; the object returned by an override depends on how the session was
            // connected.
            HandleNotImplemented();
            return null;
        }

        /// <summary>
        /// </summary>
        public virtual Object LiveGet(Object sessionId, TimeSpan waitTime, bool rawData)
        {
            // rawData is dropped.
            return LiveGet(sessionId, waitTime);
        }

        /// <summary>
        /// </summary>
        public virtual void LiveDisconnect(Object sessionId)
        {
            // Throws even on cleanup, so callers releasing a session on the base service must
            // catch the exception.
            HandleNotImplemented();
        }

        /// <summary>
        /// Sets the live mode start.
        /// </summary>
        /// <param name="sessionId">Session id used in call to a *Connect method </param>
        /// <param name="start">true => begin sending live images
        /// false => stop sending live images - primarily used for stopping
        /// sending video and audio on paused filters, not for closing connections!</param>
        public virtual void SetLiveModeStart(Object sessionId, bool start)
        {
            // Throws in the base service.
            HandleNotImplemented();
        }

        /// <summary>
        /// Sets the live mode start, giving extra parameters for the stream selection to use.
        /// To avoid affecting the signature of the primary method of this class, and avoid breaking any overrides,
        /// we use an overload taking an extra parameter and calling the old method
        /// Sets the live mode start
        /// </summary>
        /// <param name="sessionId">Session id used in call to a *Connect method </param>
        /// <param name="start">true => begin sending live images
        /// false => stop sending live images - primarily used for stopping
        /// sending video and audio on paused filters, not for closing connections!</param>
        /// <param name="streamSelectionParams">Parameters used by the stream selector
        /// </param>
        public virtual void SetLiveModeStart(Object sessionId, bool start, IStreamSelectionParams streamSelectionParams)
        {
            // streamSelectionParams is dropped, so overrides of the two-argument method keep
            // working unchanged.
            SetLiveModeStart(sessionId, start);
        }

        /// <summary>
        /// </summary>
        public virtual void SetNewToken(Object sessionId, string token)
        {
            // Throws in the base service.
            HandleNotImplemented();
        }

        /// <summary>
        /// </summary>
        public virtual void SetRemovableMasksLifted(Object sessionId, bool lifted)
        {
            // does nothing in this environment
        }

        /// <summary>
        /// </summary>
        public virtual void SetFps(Object sessionId, double fps)
        {
            // does nothing in this environment
        }

        /// <summary>
        /// </summary>
        public virtual void SetWidthHeight(Object sessionId, int width, int height)
        {
            // Throws in the base service.
            HandleNotImplemented();
        }

        /// <summary>
        /// </summary>
        public virtual void SetWidthHeight(Object sessionId, int width, int height, bool allowUpscaling)
        {
            // allowUpscaling is dropped.
            SetWidthHeight(sessionId, width, height);
        }

        /// <summary>
        /// </summary>
        public virtual void SetCropRectangle(Object sessionId, double x, double y, double width, double height)
        {
            // Throws in the base service.
            HandleNotImplemented();
        }

        /// <summary>
        /// </summary>
        public virtual void SetQuality(Object sessionId, int quality)
        {
            // Throws in the base service.
            HandleNotImplemented();
        }

        /// <summary>
        /// </summary>
        public virtual void SetDecoderWidthHeight(Object sessionId, int width, int height)
        {
        }

        /// <summary>
        /// Sets the PCM parameters.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="channels">The channels.</param>
        /// <param name="samplingRate">The sampling rate.</param>
        /// <param name="bitsPerSample">The bits per sample.</param>
        public virtual void SetPcmParameters(Object sessionId, uint channels, uint samplingRate, uint bitsPerSample)
        {
            // Throws in the base service; the values are not validated here.
            HandleNotImplemented();
        }

        ///<summary>
        ///PRIBEZO_EXT: Marks the session for NO reuse of the streaming client.
        ///</summary>
        public virtual void MarkSessionForNoReuse(Object sessionId)
        {
        }

        /// <summary>
        /// Calling this will trigger the event MulticastConfigDoneEvent if multicast is setup on server and device, otherwise not
        /// Simply pass on the device fqid that was used with LiveVideoConnect (or an FQID from the same device) 
        /// </summary>
        public virtual bool SetupMulticast(FQID deviceFqid)
        {
            // Returns false and never raises MulticastConfigDoneEvent.
            return false;
        }
        /// <summary>
        /// Used to indicate that the client has been set up for multicast receipt of live video
        /// </summary>
        /// <param name="deviceId">The device that can be used to receive video</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "It is an event but we need too allow derived classes to trigger it")]
        protected void FireMulticastConfigDone(Guid deviceId)
        {
            // The event starts with an empty handler, so it is never null and needs no null check
            // before raising.
            MulticastConfigDoneEvent(this, new MulticastConfigDoneEventArgs(deviceId));
        }

        /// <summary>
        /// </summary>
        private static void HandleNotImplemented()
        {
            // Media version of the same check, naming Media initialization instead of Export
            // initialization.
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Standalone)
            {
                // Logs first so the cause is recorded even if the exception is caught.
                EnvironmentManager.Instance.Log(true, "TryLoad", "VideoOS.Platform.SDK.Media.Environment.Initialize() not called.", null);
                // The message must stay in step with the logged text.
                throw new DRARIVELException(@"VideoOS.Platform.SDK.Media.Environment.Initialize() not called.");
            }

            // Any other environment type gets the generic message.
            throw new DRARIVELException(@"Method not supported for this Environment");
        }

        /// <summary>
        /// Arguments for the event indicating that client setup for multicast receipt is done
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Want to make it clear that it is only used with InternalMediaService")]
        public class MulticastConfigDoneEventArgs : EventArgs
        {
            /// <summary>
            /// Constructor used to set the device id
            /// </summary>
            /// <param name="deviceId">id of the device</param>
            public MulticastConfigDoneEventArgs(Guid deviceId)
            {
                // Set once here; the public setter still lets handlers change it.
                DeviceId = deviceId;
            }

            /// <summary>
            /// 
            /// </summary>
            public Guid DeviceId { get; set; }
        }

        #region Connect Parameters Classes

        /// <summary>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class RawConnectParams
        {
            /// <summary>
            /// 
            /// </summary>
            public FQID DeviceFqid { get; set; }
            /// <summary>
            /// </summary>
            public Guid StreamId { get; set; } = Guid.Empty;
            /// <summary>
            /// </summary>
            public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromMilliseconds(-1);
            /// <summary>
            /// </summary>
            public bool SendInitialImage { get; set; } = true;
        }

        /// <summary>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class VideoConnectParams : RawConnectParams
        {
            /// <summary>
            /// </summary>
            public bool EnableMulticast { get; set; }
        }

        /// <summary>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class LiveVideoRawConnectParams : VideoConnectParams
        {
            /// <summary>
            /// 
            /// </summary>
            public string Media { get; set; }
            /// <summary>
            /// 
            /// </summary>
            public bool RequestSignatures { get; set; }
        }

        /// <summary>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class TranscodedVideoConnectParams : VideoConnectParams
        {
            /// <summary>
            /// 
            /// </summary>
            public int Width { get; set; }
            /// <summary>
            /// 
            /// </summary>
            public int Height { get; set; }
            /// <summary>
            /// 
            /// </summary>
            public bool KeepAspectRatio { get; set; }
            /// <summary>
            /// 
            /// </summary>
            public bool FillSpace { get; set; }
            /// <summary>
            /// 
            /// </summary>
            public bool KeyFramesOnly { get; set; }
        }

        /// <summary>
        /// </summary>
        public class LiveVideoConnectParams : TranscodedVideoConnectParams
        {
            /// <summary>
            /// </summary>
            public LiveVideoConnectParams()
            {
                // The default is set in the constructor because the other properties rely only on
                // type defaults.
                HardwareDecodingMode = "Auto";
            }

            /// <summary>
            /// </summary>
            public double Fps { get; set; }
            /// <summary>
            /// </summary>
            public bool AllowUpscaling { get; set; }
            /// <summary>
            /// </summary>
            public string HardwareDecodingMode { get; set; }
        }

        /// <summary>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public class LiveVideoConnectBitmapParams : TranscodedVideoConnectParams
        {
            /// <summary>
            /// 
            /// </summary>
            public BitmapFormat BitmapFormat { get; set; }
            /// <summary>
            /// 
            /// </summary>
            public double Fps { get; set; }
        }

        /// <summary>
        /// Parameters used when opening a PCM source.
        /// </summary>
        public class PcmAudioConnectParams : RawConnectParams
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PcmAudioConnectParams"/> class.
            /// </summary>
            public PcmAudioConnectParams()
            {
                // Defaults: 1 channel at 8000 Hz with 16 bits per sample, which is 8000 × 2 bytes
                // = 16000 bytes per second.
                Channels = 1;
                SampleRate = 8000;
                BitsPerSample = 16;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="PcmAudioConnectParams"/> class with the given settings.
            /// </summary>
            /// <param name="settings">The settings.</param>
            internal PcmAudioConnectParams(PcmSourceSettings settings)
            {
                // The cast to uint turns a negative channel count into a very large value, because
                // the default unchecked context does not throw.
                Channels = (uint)settings.Channels;
                // Assigned without a cast, so SamplingRate must already be convertible to uint.
                SampleRate = settings.SamplingRate;
                // Same unchecked cast as for the channel count.
                BitsPerSample = (uint)settings.BitsPerSample;
            }

            /// <summary>
            /// Gets or sets the channels.
            /// </summary>
            /// <value>The channels.</value>
            public uint Channels { get; set; }
            /// <summary>
            /// Gets or sets the sampling rate in Hz
            /// </summary>
            public uint SampleRate { get; set; }
            /// <summary>
            /// Gets or sets the bits per sample.
            /// </summary>
            /// <value>The bits per sample.</value>
            public uint BitsPerSample { get; set; }
        }
        #endregion

        /// <summary>
        /// Sets the stream selection parameters used when streaming as client.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="streamSelectionParams">The stream selection params.</param>
        public virtual void SetStreamSelectionParams(Object sessionId, IStreamSelectionParams streamSelectionParams)
        {
            // Only logs and returns, unlike most members, which throw; the parameters are ignored.
            EnvironmentManager.Instance.Log(true, "SetStreamSelectionParams", "SetStreamSelectionParams() not implemented in this environment", null);
        }

    }


}
