/*
 * Forwards each operation of the driver-process contract to a WCF channel on a named-pipe endpoint
 * whose address is built from the driver proxy id. Every method is a one-line pass-through:
 * arguments go to the channel unchanged, and results or exceptions come back unchanged, with no
 * caching, retrying or catching here. Calls after Connect carry its int session id. Stream,
 * speaker and playback calls also carry the Guid that their Create call returned. InstanceId and
 * LastUsed are plain state for callers, and nothing in this class updates LastUsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.IO.Drivers.DriverFrameworkShared;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Implements the interface with a connection to the a specific instance of a driver
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class DriverProcessClientImplementation : ClientBase<IDriverFrameworkProcess>, IDriverFrameworkProcess
    {
        /// <summary>
        /// All object can have an instance ID, for checking reuse later
        /// </summary>
        public Guid InstanceId { get; }
        /// <summary>
        /// Store the time of the last use, to make cleanup easier
        /// </summary>
        public DateTime LastUsed { get; set; }

        /// <summary>
        /// Constructor - Per definition named pipe and what that means for connection.
        /// </summary>
        /// <param name="driverProxyId">GUID of the driver</param>
        /// <param name="binding">Binding is used to select protocol</param>
        public DriverProcessClientImplementation(Guid driverProxyId, Binding binding)
            : base(binding, new EndpointAddress(string.Format(CultureInfo.InvariantCulture,
                "net.pipe://localhost/{0}", driverProxyId)))
        {
            InstanceId = Guid.NewGuid();
        }

        /// <inheritdoc />
        public void KeepAlive()
        {
            // Has no result; a broken pipe shows up only as an exception thrown by the channel
            // call.
            Channel.KeepAlive();
        }

        /// <inheritdoc />
        public ICollection<PluginDriverInformation> GetAllPluginDrivers(string path)
        {
            return Channel.GetAllPluginDrivers(path);
        }

        /// <inheritdoc />
        public PluginDriverInformation GetPluginDriverInformation()
        {
            return Channel.GetPluginDriverInformation();
        }

        /// <inheritdoc />
        public int Connect(Uri url, string userName, string password, ICollection<HardwareSetting> hardwareSettings)
        {
            // The int returned here is the session id that every later call in this class takes as
            // its first argument; credentials and hardware settings are passed exactly as given.
            return Channel.Connect(url, userName, password, hardwareSettings);
        }

        /// <inheritdoc />
        public void Disconnect(int sessionId)
        {
            // Takes the session id obtained from Connect; this class keeps no session state of its
            // own to clear.
            Channel.Disconnect(sessionId);
        }

        /// <inheritdoc />
        public ProductInformation GetProductInformation(int sessionId)
        {
            return Channel.GetProductInformation(sessionId);
        }

        /// <inheritdoc />
        public HardwareInfo GetHardwareInformation(int sessionId)
        {
            return Channel.GetHardwareInformation(sessionId);
        }

        /// <inheritdoc />
        public void StoreEventSubscription(int sessionId, HashSet<Guid> events)
        {
            // Events arrive as a HashSet, so a Guid added twice by the caller is sent once.
            Channel.StoreEventSubscription(sessionId, events);
        }

        /// <inheritdoc />
        public ICollection<DriverEvent> FetchDriverEvents(int sessionId)
        {
            // Events come back only when asked for, so a caller has to call this again to get
            // later ones.
            return Channel.FetchDriverEvents(sessionId);
        }

        /// <inheritdoc />
        public void UpdateSettings(int sessionId, ICollection<HardwareSetting> hardwareSettings, ICollection<DeviceSetting> deviceSettings, ICollection<StreamSetting> streamSettings, ICollection<MetadataSetting> metadataSettings)
        {
            // All four setting collections go out in one call, together with the session id.
            Channel.UpdateSettings(sessionId, hardwareSettings, deviceSettings, streamSettings, metadataSettings);
        }

        /// <inheritdoc />
        public Guid CreateStream(int sessionId, string deviceId, Guid streamId)
        {
            // The Guid returned is the value GetLiveFrame and DestroyStream then take as
            // streamSessionId.
            return Channel.CreateStream(sessionId, deviceId, streamId);
        }

        /// <inheritdoc />
        public LiveStreamResult GetLiveFrame(int sessionId, Guid streamSessionId, TimeSpan timeout)
        {
            // The timeout is forwarded as is; this method adds no wait of its own.
            return Channel.GetLiveFrame(sessionId, streamSessionId, timeout);
        }

        /// <inheritdoc />
        public void DestroyStream(int sessionId, Guid streamSessionId)
        {
            Channel.DestroyStream(sessionId, streamSessionId);
        }

        /// <inheritdoc />
        public ICollection<string> GetPresets(int sessionId, string deviceId)
        {
            // Presets are addressed by name within a device, and the id of that device is passed
            // as a string.
            return Channel.GetPresets(sessionId, deviceId);
        }

        /// <inheritdoc />
        public void AddPreset(int sessionId, string deviceId, string name)
        {
            Channel.AddPreset(sessionId, deviceId, name);
        }

        /// <inheritdoc />
        public void UpdatePreset(int sessionId, string deviceId, string name)
        {
            Channel.UpdatePreset(sessionId, deviceId, name);
        }

        /// <inheritdoc />
        public void DeletePreset(int sessionId, string deviceId, string name)
        {
            Channel.DeletePreset(sessionId, deviceId, name);
        }

        /// <inheritdoc />
        public void ActivatePreset(int sessionId, string deviceId, string name)
        {
            Channel.ActivatePreset(sessionId, deviceId, name);
        }

        /// <inheritdoc />
        public void CenterAndZoomToRectangle(int sessionId, string deviceId,
            PtzRectangleData rectangleData)
        {
            // The rectangle data is sent unchanged; how it maps to camera motion is left to the
            // far side.
            Channel.CenterAndZoomToRectangle(sessionId, deviceId, rectangleData);
        }

        /// <inheritdoc />
        public void CenterOnPositionInView(int sessionId, string deviceId, PtzCenterData centerData)
        {
            Channel.CenterOnPositionInView(sessionId, deviceId, centerData);
        }

        /// <inheritdoc />
        public PtzGetAbsoluteData GetAbsolutePosition(int sessionId, string deviceId)
        {
            // Returns the position object the channel produced, without checking it.
            return Channel.GetAbsolutePosition(sessionId, deviceId);
        }

        /// <inheritdoc />
        public void Move(int sessionId, string deviceId, string direction)
        {
            Channel.Move(sessionId, deviceId, direction);
        }

        /// <inheritdoc />
        public void MoveAbsolute(int sessionId, string deviceId, PtzMoveAbsoluteData moveAbsoluteData)
        {
            Channel.MoveAbsolute(sessionId, deviceId, moveAbsoluteData);
        }

        /// <inheritdoc />
        public void MoveHome(int sessionId, string deviceId)
        {
            Channel.MoveHome(sessionId, deviceId);
        }

        /// <inheritdoc />
        public void MoveStart(int sessionId, string deviceId, PtzMoveStartData ptzArgs)
        {
            Channel.MoveStart(sessionId, deviceId, ptzArgs);
        }

        /// <inheritdoc />
        public void MoveRelative(int sessionId, string deviceId, string direction)
        {
            // The direction is a free string, like the one Move takes, and no value is checked
            // here.
            Channel.MoveRelative(sessionId, deviceId, direction);
        }

        public void MoveStop(int sessionId, string deviceId)
        {
            // Takes no other argument, so it stops whatever motion the device has under way.
            Channel.MoveStop(sessionId, deviceId);
        }

        public void LensCommand(int sessionId, string deviceId, string command)
        {
            Channel.LensCommand(sessionId, deviceId, command);
        }

        public void SetAux(int sessionId, string deviceId, int auxNumber, bool enable)
        {
            // auxNumber and enable are sent as given; no range check on auxNumber happens here.
            Channel.SetAux(sessionId, deviceId, auxNumber, enable);
        }

        public bool? GetOutputState(int sessionId, string deviceId)
        {
            // The nullable result is passed through unchanged, null included.
            return Channel.GetOutputState(sessionId, deviceId);
        }

        public void TriggerOutput(int sessionId, string deviceId, int durationInMS)
        {
            // durationInMS is in milliseconds, so a value of 500 asks for a half-second trigger.
            Channel.TriggerOutput(sessionId, deviceId, durationInMS);
        }

        public string DriverCommand(int sessionId, string deviceId, string command, string parameters)
        {
            // Both command and parameters are free strings, and the reply string is returned
            // untouched.
            return Channel.DriverCommand(sessionId, deviceId, command, parameters);
        }

        public void SetOutputActivated(int sessionId, string deviceId, bool activated)
        {
            // Sets a fixed on or off state, unlike TriggerOutput, which takes a duration.
            Channel.SetOutputActivated(sessionId, deviceId, activated);
        }

        /// <inheritdoc />
        public Guid CreateSpeakerStream(int sessionId, string deviceId)
        {
            // The Guid returned is the streamInstance that SendSpeakerFrame and
            // DestroySpeakerStream take.
            return Channel.CreateSpeakerStream(sessionId, deviceId);
        }

        /// <inheritdoc />
        public bool SendSpeakerFrame(int sessionId, Guid streamInstance, byte[] data)
        {
            // Each call sends one whole byte array; the bool result comes from the channel
            // unchanged.
            return Channel.SendSpeakerFrame(sessionId, streamInstance, data);
        }

        /// <inheritdoc />
        public void DestroySpeakerStream(int sessionId, Guid streamInstance)
        {
            Channel.DestroySpeakerStream(sessionId, streamInstance);
        }

        /// <inheritdoc />
        public Guid CreatePlayback(int sessionId, string deviceId)
        {
            // The Guid returned is the playbackId that MoveTo, Navigate, ReadData, GetSequences
            // and DestroyPlayback take.
            return Channel.CreatePlayback(sessionId, deviceId);
        }

        /// <inheritdoc />
        public bool MoveTo(int sessionId, Guid playbackId, DateTime dateTime, MoveCriteria moveCriteria)
        {
            // dateTime is sent as given, with no time-zone conversion in this method.
            return Channel.MoveTo(sessionId, playbackId, dateTime, moveCriteria);
        }

        /// <inheritdoc />
        public bool Navigate(int sessionId, Guid playbackId, NavigateCriteria navigateCriteria)
        {
            return Channel.Navigate(sessionId, playbackId, navigateCriteria);
        }

        /// <inheritdoc />
        public PlaybackReadResponse ReadData(int sessionId, Guid playbackId)
        {
            // Returns whatever the channel read for this playback; no paging or buffering is done
            // here.
            return Channel.ReadData(sessionId, playbackId);
        }

        /// <inheritdoc />
        public ICollection<SequenceEntry> GetSequences(int sessionId, Guid playbackId, SequenceType sequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            // The window around dateTime is bounded by the two time spans and the two counts, one
            // of each on either side, all forwarded unchanged.
            return Channel.GetSequences(sessionId, playbackId, sequenceType, dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
        }

        /// <inheritdoc />
        public void DestroyPlayback(int sessionId, Guid playbackId)
        {
            // Takes the playbackId from CreatePlayback; this class tracks no open playbacks
            // itself.
            Channel.DestroyPlayback(sessionId, playbackId);
        }
    }
}
