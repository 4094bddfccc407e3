using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.ICPDriver.Proxies.Recorder;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Toolkit;
using NotSupportedException = System.NotSupportedException;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Base class for creating Meltalio driver devices.
    /// </summary>
    public abstract class ICPMediaDeviceDriverBase : MediaDeviceBase
    {
        internal Guid ICPDeviceId { get; private set; }

        /// <summary>
        /// True if speaker - False if microphone. (Only relevant for Audio type decives)
        /// </summary>
        internal bool IsSpeaker { get; private set; }

        internal ICPHardwareDriver ParentHardware
        {
            get { return (ICPHardwareDriver)Parent; }
        }

        private readonly Dictionary<StreamHwid, ICPMediaStream> streamList;
        private readonly RecorderCommandServiceWrapper _recorderCommandServiceWrapper;

        /// <summary>
        /// Create instance of media device driver base class
        /// </summary>
        /// <param name="deviceId">The guid that identifies the device instance.</param>
        /// <param name="parent">The hardware driver instance that this media driver belongs to.</param>
        /// <param name="deviceDefinition">The definition object which contains all definitions for the device driver.</param>
        /// <param name="settingsXml">The settings for the device.</param>
        /// <param name="tag">The tag that may contain any custom defined data.</param>
        protected ICPMediaDeviceDriverBase(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            streamList = new Dictionary<StreamHwid, ICPMediaStream>();

            ICPDeviceId = new Guid(Settings.Get(Definition.Hwid.Text, "DeviceID"));
            IsSpeaker = (Definition.Hwid.Type == DeviceTypeEnum.SpeakerChannel);

            _recorderCommandServiceWrapper = new RecorderCommandServiceWrapper(ParentHardware);
        }

        /// <summary>
        /// Creates the live stream of one of the device's streams and keeps it among the device's
        /// streams.
        /// </summary>
        public override IMediaStream CreateStream(StreamHwid streamHwid, string deviceName, string streamName)
        {
            var stream = new ICPMediaStream(this, streamHwid, deviceName, streamName);
            lock (streamList)
            {
                streamList[streamHwid] = stream;
            }
            return stream;
        }

        /// <inheritdoc />
        public override void ReleaseStream(StreamHwid streamHwid)
        {
            lock (streamList)
            {
                streamList.Remove(streamHwid);
            }
        }

        /// <summary>
        /// Combined state for all streams back in time.
        /// States lower returned rank higher.
        /// Want live before playback.
        /// </summary>
        /// <returns>Combined state of all streams.</returns>
        public override StreamState GetCombinedStreamState()
        {
            // With no streams the result stays NotAvailable.
            StreamState combindedState = StreamState.NotAvailable;
            lock (streamList)
            {
                if (streamList.Count > 0)
                {
                    StreamState lowestState = StreamState.NotAvailable;
                    foreach (var media in streamList.Values)
                    {
                        var state = media.State;
                        // Ranking is NotAvailable, then Ready, then Started: the first stream sets
                        // the state, Ready can only move up to Started, and once Started it stays,
                        // so any started stream makes the whole device Started.
                        switch (lowestState)
                        {
                            case StreamState.NotAvailable:
                                lowestState = state;
                                break;
                            case StreamState.Ready:
                                if (state == StreamState.Started)
                                {
                                    lowestState = state;
                                }
                                break;
                            case StreamState.Started:
                                break;
                        }
                        combindedState = lowestState;
                    }
                }
            }
            return combindedState;
        }

        /// <summary>
        /// Only is relevant for cameras
        /// </summary>
        /// <returns>Always true.</returns>
        public override bool EdgeStorageSupported()
        {
            return true;
        }

        /// <summary>
        /// Creates a CreateCameraActivator that can return a live stream even when video is stored in storage server.
        /// </summary>
        public override IEdgeMediaStream CreateEdgeStream(int deviceIndex, int streamIndex)
        {
            Log.LogMethod(true);
            return new ICPMediaEdgeStream(this);
        }

        /// <summary>
        /// Used by ICPMediaEdgeStream
        /// </summary>
        internal DriverSettings DriverSettingsInternal
        {
            get { return Settings; }
        }

        internal DeviceDefinition DeviceDefinitionInternal
        {
            get { return Definition; }
        }

        /// <summary>
        /// Builds the toolkit XML config; only "Camera" maps to VIDEO, every other device type gets
        /// AUDIO.
        /// </summary>
        internal T CreateImageServerToolkit<T>(string deviceType, string serverUrl, string deviceId, string token) where T : IToolkit
        {
            string mediaType = deviceType == "Camera" ? "VIDEO" : "AUDIO";
            // Values are inserted unescaped into the XML, so they must not contain markup
            // characters.
            string xmlConfig = String.Format( CultureInfo.InvariantCulture, 
                @"<?xml version='1.0' encoding='utf-16'?>" +
                "<toolkit type='source'>" +
                "  <provider>is</provider>" +
                "  <config>" + 
                "    <media_type>{0}</media_type>" +
                "    <server_uri>{1}</server_uri>" +
                "    <device_id>{2}</device_id>" +
                "    <authorization method='token'>" + 
                "       <token update_key='istoken'>{3}</token>" + 
                "    </authorization>" +
                "  </config>" +
                "</toolkit>", 
                mediaType, serverUrl, deviceId, token);

            var factory = ParentHardware.ToolkitFactory;

            IToolkit instance;
            // The factory belongs to the parent hardware and is shared by all its devices, so
            // instance creation is serialized on it.
            lock (factory)
            {
                instance = factory.CreateInstance(xmlConfig);
            }
            // Throws InvalidCastException if the created instance is not a T.
            return (T)instance;
        }

        internal IDriverMediaStorageReader CreateMediaBrowser(RequestMediaDataType[] mediaDataType)
        {
            Log.LogMethod(true);
            return new ICPMediaBrowser(this, mediaDataType);
        }

        /// <summary>
        /// Gets a list of sequences within the requested time interval.
        /// </summary>
        /// <param name="requestSequenceType">Type of sequences.
        /// RequestSequenceData - Request sequences with recorded data.
        /// RequestSequenceMotion - Request sequences with recorded motion data. </param>
        /// <param name="dateTime">The time of interest.</param>
        /// <param name="maxTimeBefore">The maximum time to search backward in time from dateTime.</param>
        /// <param name="maxCountBefore">The max number of sequences to get with start time before dateTime.</param>
        /// <param name="maxTimeAfter">The maximum time to search forward in time from dateTime.</param>
        /// <param name="maxCountAfter">The max number of sequences to get with start time after dateTime.</param>
        /// <returns>Sequences found within time interval.</returns>
        public DriverSequenceEntry[] GetSequences(DriverRequestSequenceType requestSequenceType, DateTime dateTime,
            TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {   
            Log.LogMethod(true); 
            var sequenceList = new List<Sequence>();

            // Only camera device types query the timeline; audio devices always get an empty
            // array.
            if (RegisteredDeviceType.IsCamera(DeviceType))
            {
                Guid sequenceType;
                switch (requestSequenceType)
                {
                    case DriverRequestSequenceType.RequestSequenceData:
                        sequenceType = CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable;
                        break;
                    case DriverRequestSequenceType.RequestSequenceMotion:
                        sequenceType = CommandApiIDs.TimeLineInformationTypeGuids.ActivitiesDetected;
                        break;
                    // Unknown request types fall back to recorded data, the same as
                    // RequestSequenceData.
                    default:
                        sequenceType = CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable;
                        break;
                }

                var sequenceUtil = new TimelineUtil(ICPDeviceId, sequenceType);

                var sequence = sequenceUtil.GetSequenceAtTimeMinutes(
                    _recorderCommandServiceWrapper,
                    dateTime,
                    maxTimeBefore,
                    maxCountBefore,
                    maxTimeAfter,
                    maxCountAfter);

                // A null result from the timeline lookup is treated as no sequences.
                if (sequence != null)
                {
                    sequenceList.AddRange(sequence);
                }
            }

            Log.LogMethod(false);
            return sequenceList.Select(s => new DriverSequenceEntry(s.BeginTime, s.EndTime)).ToArray();
        }

        /// <summary>
        /// Not implemented on device or hardware level.
        /// </summary>
        /// <param name="command">not used.</param>
        /// <param name="parameter">not used.</param>
        /// <returns>always throws exception</returns>
        public override string CustomCommandWithResponse(string command, string parameter)
        {
            throw new NotSupportedException("Device does not support this command.");
        }
    }
}
