using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Toolkit;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Shared base for the audio device drivers. It holds the remote device and recorder ids, finds
    /// the matching configuration item, and provides toolkits, edge storage, media browsing and
    /// sequence lookups.
    /// </summary>
    public abstract class NorsaTixMediaDeviceDriverBase : MediaDeviceBase
    {
        #region Private members

        /// <summary>
        /// Keep track of created media streams
        /// </summary>
        private Dictionary<Common.Integration.Definition.StreamHwid, NorsaTixMediaStream> streamList;

        private Item _item;
        
        /// <summary>
        /// The kind used to find this device's configuration item, such as Kind.Speaker or
        /// Kind.Microphone.
        /// </summary>
        protected abstract Guid ItemKind { get; }

        #endregion Private members

        #region Internal members

        internal Guid ICPDeviceId
        {
            get; private set;
        }
        internal Guid ICPRecorderId
        {
            get; private set;
        }

        #endregion Internal members

        internal NorsaTixHardwareDriver ParentHardware
        {
            get
            {
                return (NorsaTixHardwareDriver)Parent;
            }
        }

        /// <summary>
        /// Find the item with the DRARIVEL/MeltaLio map. This will also search the MeltaLio config if needed and update this local variable.
        /// </summary>
        /// <returns>Configuration item, e.g. used for interaction with Integration Server Toolkits.</returns>
        protected Item FindDrarivelItem()
        {
            // Only a successful lookup is cached. A failed lookup throws each time, so it is
            // retried on the next call.
            if (_item == null)
            {
                _item = ParentHardware.UserContext.Configuration.GetItem(ICPDeviceId, ItemKind);
                if (_item == null)
                {
                    Log.LogWarning("DrarivelItem not found");
                    throw new ICPDriverException("Could not find this device in SDK configuration.");
                }
            }
            return _item;
        }

        /// <summary>
        /// Forward a custom command for this device to the hardware driver.
        /// </summary>
        /// <param name="command">Name of command</param>
        /// <param name="parameter">Parameters to the command</param>
        /// <returns>Response from the hardware driver</returns>
        public override string CustomCommandWithResponse(string command, string parameter)
        {
            return ParentHardware.CustomCommandWithResponse(command, parameter, FindDrarivelItem().FQID);
        }

        protected NorsaTixMediaDeviceDriverBase(System.Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            :base (deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            streamList = new Dictionary<Common.Integration.Definition.StreamHwid, NorsaTixMediaStream>();
            // Both ids come from the hardware settings, and a missing or malformed value throws
            // during construction.
            ICPDeviceId = new Guid(DriverSettingsInternal.Get(DeviceDefinitionInternal.Hwid.Text, "DeviceID"));
            ICPRecorderId = new Guid(DriverSettingsInternal.Get(DeviceDefinitionInternal.Hwid.Text, "RecorderID"));
            ParentHardware.RecorderUpdatedEvent += NorsaTixMediaDeviceDriverBase_RecorderUpdatedEvent; ;
        }

        private void NorsaTixMediaDeviceDriverBase_RecorderUpdatedEvent(object sender, ICPRecorderUpdatedEventArgs e)
        {
            // Any update of the recorder this device belongs to resets the device connection.
            if (e.RecorderId == ICPRecorderId)
            {
                OnDeviceDriverEvent(this,
                   new DriverEventArgs(Id, BuiltInEventTypes.EventIDs.ResetDeviceConnection)); // Let's make it easy, ignore all driver internal errors and just flag the driver as disconnected.
            }
        }

        #region Driver methods

        /// <summary>
        /// Creates the live stream of the given hwid; the remote system knows it by the reference id
        /// of its definition (the remote stream's id, see StreamAndMetadataSetup).
        /// </summary>
        public override IMediaStream CreateStream(Common.Integration.Definition.StreamHwid streamHwid, string deviceName, string streamName)
        {
            foreach (StreamDefinition sd in DeviceDefinitionInternal.Streams)
            {
                if (sd.Hwid.Text == streamHwid.Text)
                {
                    var stream = new NorsaTixMediaStream(this, streamHwid, deviceName, streamName, sd.ReferenceId);
                    lock (streamList)
                    {
                        streamList[streamHwid] = stream;
                    }
                    return stream;
                }
            }
            throw new ArgumentException("No stream of the device has the hwid " + streamHwid.Text, nameof(streamHwid));
        }

        /// <inheritdoc />
        public override void ReleaseStream(Common.Integration.Definition.StreamHwid streamHwid)
        {
            lock (streamList)
            {
                streamList.Remove(streamHwid);
            }
        }

        /// <summary>
        /// Get combined stream state (user for display in client)
        /// </summary>
        /// <returns>Combine stream state</returns>
        public override StreamState GetCombinedStreamState()
        {
            // Ok when there are no streams. Otherwise it is the worst state among the streams, and
            // once Error is reached it stays. For example, Ok, Warning, Ok gives Warning, and
            // Warning, Error, Ok gives Error.
            StreamState state = StreamState.Ok;

            lock (streamList) // Dangerous to traverse collection without lock
            {
                if (streamList.Count > 0) // There are streams available
                {
                    StreamState state2 = StreamState.Ok;

                    foreach (NorsaTixMediaStream stream in streamList.Values)
                    {
                        StreamState s1 = stream.State;
                        switch (state2)
                        {
                            case StreamState.Ok:
                                state2 = s1;
                                break;

                            case StreamState.Warning:
                                if (s1 == StreamState.Error)
                                    state2 = s1;
                                break;

                            case StreamState.Error:
                                break;
                        }
                    }

                    state = state2;
                }
            }
            return state;
        }
        #region Edge storage
        /// <summary>
        /// Determine if he driver is able to support remote edge storage read and write.
        /// By overloading this method with a return true you are saying that the driver
        /// is going to create instances of IEdgeMediaStream to support edge storage.
        /// </summary>
        /// <returns></returns>
        public override bool EdgeStorageSupported()
        {
            return true;
        }

        /// <summary>
        /// Create an interface that can be used for getting access to a given stream.
        /// Only called if EdgeStorageSupported() returns true.
        /// </summary>
        /// <param name="deviceIndex">Index into list of declared sub devices in DeviceDefinition (starting at 0)</param>
        /// <param name="streamIndex">Index into stream device list in DeviceDefinition.StreamDefinition (starting at 0)</param>
        /// <returns>interface for accessing stream</returns>
        public override IEdgeMediaStream CreateEdgeStream(int deviceIndex, int streamIndex)
        {
            Log.LogMethod(true);
            // Both indexes are ignored, so every call gets an edge stream bound to this device.
            return new NorsaTixMediaEdgeStream(this);
        }
        #endregion Edge storage

        #endregion Driver methods

        #region Internals

        internal DriverSettings DriverSettingsInternal
        {
            get
            {
                return Settings;
            }
        }

        internal DeviceDefinition DeviceDefinitionInternal
        {
            get
            {
                return Definition;
            }
        }

        internal T CreateImageServerToolkit<T> (string deviceType, string deviceId, string token) where T : IToolkit
        {
            return CreateImageServerToolkit<T>(deviceType, deviceId, Guid.Empty, token);
        }

        /// <summary>
        /// Create an image server toolkit for the given device, serialized on the toolkit factory.
        /// </summary>
        /// <returns>The created toolkit.</returns>
        internal T CreateImageServerToolkit <T> (string deviceType, string deviceId, Guid streamId, string token) where T : IToolkit
        {
            string myUrl = ParentHardware.FindRecorderUrl(ICPRecorderId);
            // The stream_id attribute is added only for a non-empty stream id.
            string streamIdAttribute = streamId == Guid.Empty ? "" : " stream_id='" + streamId.ToString() + "'";
            string mediaType;
            switch (deviceType)
            {
                case "Camera":
                    mediaType = "VIDEO";
                    break;
                case "Metadata":
                    mediaType = "METADATA";
                    break;
                // Any device type other than Camera or Metadata is treated as audio.
                default:    // "Microphone":
                    mediaType = "AUDIO";
                    break;
            }
            // Construct configuration XML for toolkit
            string configXML = string.Format(CultureInfo.InvariantCulture, "<?xml version='1.0' encoding='utf-16'?><toolkit type='source'>" +
                                                  "  <provider>is</provider>" +
                                                  "  <config>" +
                                                  "    <media_type>{0}</media_type>" +
                                                  "    <server_uri>{1}</server_uri>" +
                                                  "    <device_id{3}>{2}</device_id>" +
                                                  "    <authorization method='token'>" +
                                                  "       <token update_key='istoken'>{4}</token>" +
                                                  "    </authorization>" +
                                                  "  </config>" +
                                                  "</toolkit>", mediaType, myUrl, deviceId, streamIdAttribute, token);

            IToolkitFactory f = ParentHardware.ToolkitFactory;
            // Instance creation is serialized on the shared factory, so all devices under one
            // hardware driver wait on the same lock.
            lock (f)
            {
                return (T)f.CreateInstance(configXML);
            }
        }

        internal IDriverMediaStorageReader CreateMediaBrowser(RequestMediaDataType[] mediaDataType)
        {
            Log.LogMethod(true);
            return new NorsaTixMediaBrowser(this, mediaDataType);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Called from interface that legacy shall support.")]
        public DriverSequenceEntry[] GetSequences(DriverRequestSequenceType requestSequenceType, DateTime dateTime,
                                                  TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            Log.LogMethod(true);
            List<object> d = new List<object>();

            // Figure out which sequence kind was requested
            Guid sequenceTypeGuid = DataType.SequenceTypeGuids.RecordingSequence;
            switch (requestSequenceType)
            {
                case DriverRequestSequenceType.RecordingSequence: sequenceTypeGuid = DataType.SequenceTypeGuids.RecordingSequence; break;
                case DriverRequestSequenceType.MotionSequence: sequenceTypeGuid = DataType.SequenceTypeGuids.MotionSequence; break;
                default: break;
            }

            // If the item is missing, this gives an empty array instead of throwing.
            try
            {
                Item referenceItem = FindDrarivelItem();
                // Locked on the shared item, so lookups for the same device do not overlap.
                lock (referenceItem)
                {
                    d = new SequenceDataSource(referenceItem).GetData(dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter, sequenceTypeGuid);
                }
            }
            catch (ICPDriverException)
            {
                // This can be ignored as device is not fully ready.
            }

            Log.LogMethod(false);
            return d.Cast<SequenceData>().Select(s => new DriverSequenceEntry(s.EventSequence.StartDateTime, s.EventSequence.EndDateTime)).ToArray();
        }
        #endregion Internals
    }
}
