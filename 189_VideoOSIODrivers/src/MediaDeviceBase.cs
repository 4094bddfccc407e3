using System;
using System.Linq;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// This is the abstract support class for all driver devices that can support one or more media stream. 
    /// The implementation forwards most device functions to the driver 
    /// itself.
    /// </summary>
    public abstract class MediaDeviceBase : DeviceBase, Common.Integration.Drivers.IMediaStreamDevice
    {
        ///<inheritdoc/>
        public MediaDeviceBase(Guid deviceId, HardwareDriverBase parent, Common.Integration.Definition.DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
        }

        #region IMediaStreamDevice interface methods
        /// <summary>
        /// Create a media stream.
        /// This is called when a DriverProcess SendCommand requests to create a media stream.
        /// </summary>
        /// <param name="streamHwid">Stream HWID which provides the stream index to create</param>
        /// <param name="deviceName">PlatformName from driver requests stream</param>
        /// <param name="streamName">Client understandable name for stream</param>
        /// <returns>An implementation of <see cref="Common.Integration.Drivers.IMediaStream">Common.Integration.Drivers.IMediaStream</see>, which the driver will use to send 
        /// settings, states, errors and received data to server/clients.
        /// </returns>
        public abstract Common.Integration.Drivers.IMediaStream CreateStream(Common.Integration.Definition.StreamHwid streamHwid, string deviceName, string streamName);

        /// <summary>
        /// Called in response to MediaStream event Release has been received.
        /// This is after stream settings, connection states, configuration errors, or decode state has been passed to the server.
        /// </summary>
        /// <param name="streamHwid">Stream HWID to release</param>
        public abstract void ReleaseStream(Common.Integration.Definition.StreamHwid streamHwid);

        ///<inheritdoc/> 
        public abstract Common.Integration.Drivers.StreamState GetCombinedStreamState();
        
        /// <summary>
        /// If device supports receiving media stream with non-zero (>0) Pre-recording this function shall return true.
        /// </summary>
        /// <returns>true if device support non-zero Pre-recording value.</returns>
        public abstract bool EdgeStorageSupported();

        /// <returns>IEdgeMediaStream interface</returns>
        public abstract Common.Integration.Drivers.IEdgeMediaStream CreateEdgeStream(int deviceIndex, int streamIndex);


        /// <summary>
        /// Raised only through OnStreamStateEvent, which derived stream devices call.
        /// </summary>
        public event EventHandler<Common.Integration.Drivers.StreamEventArgs> StreamStateEvent;

        /// <summary>
        /// Like OnDeviceDriverEvent, this checks for null without taking a local copy of the
        /// handler first.
        /// </summary>
        protected virtual void OnStreamStateEvent(object sender, Common.Integration.Drivers.StreamEventArgs e)
        {
            if (StreamStateEvent != null)
                StreamStateEvent(sender, e);
        }

        /// <summary>
        /// If <see cref="EdgeStorageSupported"/> is false, this property is not used.
        /// When false is returned - the driver will go into pause/complete halt when faced with media overflow
        /// (not keeping up with frame input).
        /// When true is returned - the driver can select to invoke SetToMediaOverflowMode and ClearMediaOverflowMode as
        /// appropriate.
        /// </summary>
        public bool StableMediaFeedExpected
        {
            // Read from the parent hardware on each access, so every device under one parent
            // reports the same value.
            get { return Parent.StableMediaFeedExpected; }
        }
        #endregion
    }
}
