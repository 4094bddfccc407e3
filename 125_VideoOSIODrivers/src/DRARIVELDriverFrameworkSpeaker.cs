/*
 * Drives a remote speaker through the driver framework proxy: frames passed to PutFrame open a
 * speaker stream on first use, and a one-shot timer closes it once frames stop arriving. The
 * constructor also hooks the parent hardware driver's device events and relays those from this
 * device whose ids are subscribed, translated to the ids reported upward. The stream id field is
 * the state shared by PutFrame, the connect step and the timer callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using VideoOS.IO.Drivers.DriverFrameworkShared;

using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// A configurable speaker hardware driver implementation.
    /// </summary>
    public sealed class DRARIVELDriverFrameworkSpeaker : DRARIVELDriverFrameworkMediaDeviceDriverBase, VideoOS.Common.Integration.Drivers.ISpeaker
    {
        /// <summary>
        /// PutFrame rejects frames of this length or shorter as carrying no audio.
        /// </summary>
        private const int _packetHeaderLength = 42;

        private Timer _disconnectTimer;
        /// <summary>
        /// Guid.Empty means no open remote stream; ConnectRemoteSpeaker sets it and the timer
        /// callback clears it.
        /// </summary>
        private Guid _streamInstance = Guid.Empty;
        private string _ICPDeviceId;

        private HashSet<Guid> _eventSubscriptions = new HashSet<Guid>();
        private Dictionary<Guid, Guid> _userSelectedEvents = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Built lazily by EventMap; the constructor reads EventMap, so this field is filled before
        /// the event handler reads it directly.
        /// </summary>
        private static Dictionary<Guid, Guid> _eventMap;

        public static Dictionary<Guid, Guid> EventMap
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<Guid, Guid>();
                    // Each built-in event id maps to its driver-side counterpart id, which is the
                    // id that gets raised.
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStarted, BuiltInEventTypes.EventIDs.FeedOverflowStartedDriver);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStopped, BuiltInEventTypes.EventIDs.FeedOverflowStoppedDriver);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.DeviceSettingsChanged, BuiltInEventTypes.EventIDs.DeviceSettingsChangedDriver);
                }
                return _eventMap;
            }
        }

        /// <summary>
        /// Cerates an instance of the driver.
        /// </summary>
        /// <param name="deviceId">ID to assign to device.</param>
        /// <param name="parent">The hardware driver that created this device driver instance.</param>
        /// <param name="deviceDefinition">The main definition, including driver configuration and discovery results.</param>		/// <param name="settingsXml">XML representation of initial settings.</param>
        public DRARIVELDriverFrameworkSpeaker(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            if (deviceDefinition == null) throw new ArgumentNullException("deviceDefinition");

            // The cast throws InvalidCastException if the parent is any other hardware driver
            // type.
            DRARIVELDriverFrameworkHardwareDriver theParent = (DRARIVELDriverFrameworkHardwareDriver)Parent;
            theParent.DeviceEvent += _hardwareDriver_DeviceEvent;

            _ICPDeviceId = Settings.Get(Definition.Hwid.Text, "DeviceID");
            // Created disabled with an infinite due time; PutFrame arms it.
            _disconnectTimer = new Timer(DisconnectRemoteSpreaker, null, Timeout.Infinite, Timeout.Infinite);
            _userSelectedEvents = theParent.BuildDeviceEventMap(deviceDefinition);
            //_eventMap gets added to subscriptions to cover built in driver events.
            _eventSubscriptions.UnionWith(EventMap.Keys);
            // Subscriptions are the union of built-in and user-selected source ids, so the handler
            // ignores every other event id.
            _eventSubscriptions.UnionWith(_userSelectedEvents.Keys);
        }

        /// <summary>
        /// Filters by source device, subscription and shutdown state, copies the metadata, then
        /// raises the mapped id; built-in mappings are checked before user-selected ones, so an id
        /// present in both uses the built-in target.
        /// </summary>
        private void _hardwareDriver_DeviceEvent(object sender, DriverEvent e)
        {
            if (!_ICPDeviceId.Equals(e.SourceId))
                return;

            if (!_eventSubscriptions.Contains(e.EventId))
                return;

            if (DeviceState == InternalState.ShutDownFinished)
                return;

            EventMetaDataCollection metadata = new EventMetaDataCollection();
            if (e.Metadata != null)
            {
                foreach (string key in e.Metadata.Keys)
                {
                    metadata.SetMetadataAsString(key, e.Metadata[key]);
                }
            }

            if (_eventMap.TryGetValue(e.EventId, out Guid mapped))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, mapped, false, null, metadata));
            }
            else if (_userSelectedEvents.TryGetValue(e.EventId, out mapped))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, mapped, false, null, metadata));
            }
        }

        /// <summary>
        /// Mapped to an output type called 'AudioOutput'
        /// </summary>
        public override string DeviceType { [DebuggerStepThrough] get { return "AudioOutput"; } }

        /// <summary>
        /// Sends an audio packet to the media server.
        /// </summary>
        /// <param name="frame">The packet.</param>
        /// <returns>True if packet delivery was accepted.</returns>
        public bool PutFrame(VideoOS.Platform.Primitives.IReadOnlyBuffer frame)
        {
            if (frame == null || frame.Length <= _packetHeaderLength)
            {
                Log.LogError("DRARIVELDriverFrameworkSpeaker.PutFrame() - Received empty frame.");
                return false;
            }

            try
            {
                InternalState state = DeviceState;
                // Frames arriving in any other state are dropped and the method returns false
                // without logging.
                if (state == InternalState.Starting || state == InternalState.Started)
                {
                    // The first frame after a disconnect opens the stream; if that fails the frame
                    // is dropped.
                    if (_streamInstance == Guid.Empty)
                    {
                        if (!ConnectRemoteSpeaker())
                            return false;
                    }

                    // Postpone hanging up time
                    _disconnectTimer.Change(500, Timeout.Infinite);

                    // Each frame, header included, is copied whole into a new array before
                    // sending. Example: with frames every 20 ms the timer keeps being pushed back,
                    // and the stream closes 500 ms after the last frame.
                    byte[] data = new byte[frame.Length];
                    frame.CopyTo(0, data, 0, frame.Length);
                    DriverFrameworkProxy.SendSpeakerFrame(SessionId, _streamInstance, data);
                    return true;
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown; any other exception is logged and the method
                // returns false.
                throw;
            }
            catch (Exception ex)
            {
                Log.LogException(ex, "DRARIVELDriverFrameworkSpeaker.PutFrame()");
            }
            return false;
        }

        private bool ConnectRemoteSpeaker()
        {
            _streamInstance = DriverFrameworkProxy.CreateSpeakerStream(SessionId, _ICPDeviceId);
            if (_streamInstance == Guid.Empty)
            {
                Log.LogError("DRARIVELDriverFrameworkSpeaker.ConnectRemoteSpeaker() - Could not connect to remote speaker. Remote Speaker ID= " + _ICPDeviceId);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Timer callback: destroys the stream and clears the id so the next PutFrame reconnects.
        /// </summary>
        private void DisconnectRemoteSpreaker(object argument)
        {
            if (_streamInstance != Guid.Empty)
            {
                DriverFrameworkProxy.DestroySpeakerStream(SessionId, _streamInstance);
                _streamInstance = Guid.Empty;
            }
        }
	}
}
