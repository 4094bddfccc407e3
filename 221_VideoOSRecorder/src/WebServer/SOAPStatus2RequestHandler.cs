/*
 * Handles the recorder's status SOAP operations. ExecuteFunction first checks that the caller
 * holds the status API permission, then dispatches on the request element's local name. Each
 * handler reads its parameters from child elements in the request namespace and writes result XML
 * into the response writer. Session calls go through the status provider: a client starts a
 * session with this handler as consumer, subscribes to device, event, hardware or configuration
 * changes, polls GetStatus with a timeout, then stops the session. Other calls read current state
 * directly: current device and hardware status, storage disk usage, per-device stream statistics,
 * and the recorder's attach and connection state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

using VideoOS.Recorder.ObjectModel;
using VDB = VideoOS.Database;
using VI = VideoOS.Common.Integration;
using VideoOS.RecorderWebservice.Shared.Status2;

namespace VideoOS.Recorder.WebServer
{
	internal class SOAPStatus2RequestHandler : SOAPRequestHandlerBase, IStatusConsumer
	{
        #region Private Properties

		/// <summary>
		/// Reads through the recorder environment on every access rather than caching, so each
		/// request uses whatever security provider the environment holds at that moment; the other
		/// three accessors below work the same way.
		/// </summary>
		private ISecurityProvider SecurityProvider
        {
            get
            {
                return _recorderEnvironment.SecurityProvider;
            }
        }

        private IStatusProvider StatusProvider
        {
            get
            {
                return _recorderEnvironment.StatusProvider;
            }
        }

        private IMediaDbManager MediaDbManager
        {
            get
            {
                return _recorderEnvironment.MediaDbManager;
            }
        }

        private IDeviceProvider DeviceProvider
        {
            get
            {
                return _recorderEnvironment.DeviceProvider;
            }
        }

        #endregion

        #region Public contructor, methods
		
		/// <summary>
		/// The third argument is the SOAP namespace this handler answers to, passed to the base
		/// class together with the connection and environment.
		/// </summary>
		public SOAPStatus2RequestHandler(IWebConnection connection, IRecorderEnvironment recorderEnvironment)
			: base(connection, recorderEnvironment, "http://videoos.net/2/MeltaLioCSRecorderStatus2")
		{
		}

		/// <summary>
		/// Only forwards to the base class, which does all of the stopping.
		/// </summary>
		public override void Stop(bool waitForTermination)
		{
			base.Stop (waitForTermination);
		}

		/// <summary>
		/// Only forwards to the base class; this handler holds no state of its own to release.
		/// </summary>
		public override void Close() 
		{
			base.Close();
        }
		
		#endregion
		
		#region Protected methods

        /// <summary>
        /// Version number reported to the base class for this handler.
        /// </summary>
        protected override int GetVersion()
        {
            return 1;
        }

        /// <summary>
        /// Checks permission before looking at the operation name, so even an unknown operation is
        /// rejected when the caller lacks rights. Returns true when the name matched one of the
        /// cases and its handler finished, and false for any other name so the caller can tell the
        /// request was not handled here. Exceptions from handlers, including
        /// MethodHandlingException for missing parameters, propagate out of this method.
        /// </summary>
        protected override bool ExecuteFunction(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Rejects both a missing _activeSTI and one without the status API application
            // permission, with the same exception text.
            if(_activeSTI == null || !SecurityProvider.HasApplicationPermission(_activeSTI, "APPLICATIONACCESSSTATUSAPI"))
            {
                throw new MethodHandlingException("Insufficient user rights to access Status API");
            }

            switch (node.LocalName)
            {
                case "StartStatusSession":
                    HandleStartStatusSession(responseWriter);
                    break;
                case "StopStatusSession":
                    HandleStopStatusSession(node, requestNS);
                    break;
                case "SubscribeDeviceStatus":
                    HandleSubscribeDeviceStatus(node, requestNS);
                    break;
                case "SubscribeEventStatus":
                    HandleSubscribeEventStatus(node, requestNS);
                    break;
                case "SubscribeHardwareStatus":
                    HandleSubscribeHardwareStatus(node, requestNS);
                    break;
                case "SubscribeConfigurationStatus":
                    HandleSubscribeConfigurationStatus(node, requestNS);
                    break;
                case "GetStatus":
                    HandleGetStatus(node, requestNS, responseWriter);
                    break;
                case "GetCurrentDeviceStatus":
                    HandleGetCurrentDeviceStatus(node, requestNS, responseWriter);
                    break;
                case "GetCurrentHardwareStatus":
                    HandleGetCurrentHardwareStatus(node, requestNS, responseWriter);
                    break;
                case "GetRecordingStorageStatus":
                    GetRecordingStorageStatus(responseWriter);
                    break;
                case "GetArchiveStorageStatus":
                    GetArchiveStorageStatus(responseWriter);
                    break;
                case "GetAudioDeviceStatistics":
                    GetAudioDeviceStatistics(node, requestNS, responseWriter);
                    break;
                case "GetVideoDeviceStatistics":
                    GetVideoDeviceStatistics(node, requestNS, responseWriter);
                    break;
                case "GetMetadataDeviceStatistics":
                    GetMetadataDeviceStatistics(node, requestNS, responseWriter);
                    break;
                case "GetRecorderStatus":
                    GetRecorderStatus(responseWriter);
                    break;
                // Unknown operation names are not an error here; the false result leaves that
                // decision to the caller.
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Registers this handler as the session's consumer, which is why the class implements
        /// IStatusConsumer, and returns the new session id to the client.
        /// </summary>
        void HandleStartStatusSession(XmlWriter responseWriter)
        {
            Guid statusSessionId = StatusProvider.StartStatusSession(this);

            // Written raw without escaping. A Guid's default string holds only hex digits and
            // hyphens, so the element stays well formed, for example 8-4-4-4-12 characters.
            responseWriter.WriteRaw("<StartStatusSessionResult>" + statusSessionId.ToString() + "</StartStatusSessionResult>");
        }

        /// <summary>
        /// A missing statusSessionId element raises MethodHandlingException, while text that is not
        /// a valid Guid makes the Guid constructor throw FormatException instead.
        /// </summary>
        void HandleStopStatusSession(XmlNode node, string requestNS)
        {
            XmlNode tmpNode = node["statusSessionId", requestNS];
            if (tmpNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }

            Guid statusSessionId = new Guid(tmpNode.InnerText);

            StatusProvider.StopStatusSession(statusSessionId);
        }

        /// <summary>
        /// Parses the session id and an optional list of device ids, then subscribes the session to
        /// those devices.
        /// </summary>
        void HandleSubscribeDeviceStatus(XmlNode node, string requestNS)
        {
            XmlNode tmpNode = node["statusSessionId", requestNS];
            if (tmpNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }

            Guid statusSessionId = new Guid(tmpNode.InnerText);

            tmpNode = node["deviceIds", requestNS];
            // Stays null when the deviceIds element is absent or has no children, so the provider
            // receives null, not an empty array, in both cases.
            Guid[] deviceIds = null;
            if (tmpNode != null && tmpNode.HasChildNodes)
            {
                XmlNodeList deviceIdsNodes = tmpNode.ChildNodes;
                List<Guid> deviceIdsNodeList = new List<Guid>();
                // Each child's inner text must parse as a Guid; a single bad entry throws and no
                // subscription is made for any of them.
                for (int i = 0; i < deviceIdsNodes.Count; i++)
                {
                    deviceIdsNodeList.Add(new Guid(deviceIdsNodes[i].InnerText));
                }
                deviceIds = deviceIdsNodeList.ToArray();
            }

            StatusProvider.SubscribeDeviceStatus(statusSessionId, deviceIds);
        }

        /// <summary>
        /// Same parsing rules as the device subscription: a required session id, and an optional
        /// eventIds list that becomes null when absent or empty.
        /// </summary>
        void HandleSubscribeEventStatus(XmlNode node, string requestNS)
        {
            XmlNode tmpNode = node["statusSessionId", requestNS];
            if (tmpNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }

            Guid statusSessionId = new Guid(tmpNode.InnerText);

            tmpNode = node["eventIds", requestNS];
            Guid[] eventIds = null;
            if (tmpNode != null && tmpNode.HasChildNodes)
            {
                XmlNodeList eventIdsNodes = tmpNode.ChildNodes;
                List<Guid> eventIdsNodeList = new List<Guid>();
                for (int i = 0; i < eventIdsNodes.Count; i++)
                {
                    eventIdsNodeList.Add(new Guid(eventIdsNodes[i].InnerText));
                }
                eventIds = eventIdsNodeList.ToArray();
            }

            StatusProvider.SubscribeEventStatus(statusSessionId, eventIds);
        }

        /// <summary>
        /// Same parsing rules as the device subscription, applied to the hardwareIds element.
        /// </summary>
        void HandleSubscribeHardwareStatus(XmlNode node, string requestNS)
        {
            XmlNode tmpNode = node["statusSessionId", requestNS];
            if (tmpNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }

            Guid statusSessionId = new Guid(tmpNode.InnerText);

            tmpNode = node["hardwareIds", requestNS];
            Guid[] hardwareIds = null;
            if (tmpNode != null && tmpNode.HasChildNodes)
            {
                XmlNodeList hardwareIdsNodes = tmpNode.ChildNodes;
                List<Guid> hardwareIdsNodeList = new List<Guid>();
                for (int i = 0; i < hardwareIdsNodes.Count; i++)
                {
                    hardwareIdsNodeList.Add(new Guid(hardwareIdsNodes[i].InnerText));
                }
                hardwareIds = hardwareIdsNodeList.ToArray();
            }

            StatusProvider.SubscribeHardwareStatus(statusSessionId, hardwareIds);
        }

        /// <summary>
        /// Both parameters are required. The subscribe flag turns the session's
        /// configuration-change subscription on or off.
        /// </summary>
        void HandleSubscribeConfigurationStatus(XmlNode node, string requestNS)
        {
            XmlNode tmpNode = node["statusSessionId", requestNS];
            if (tmpNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }

            Guid statusSessionId = new Guid(tmpNode.InnerText);

            tmpNode = node["subscribe", requestNS];
            if (tmpNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("subscribe"));
            }
            // Boolean.Parse accepts "true" or "false" in any letter case, with surrounding
            // whitespace ignored; any other text, such as "1", throws FormatException.
            bool subscribe = Boolean.Parse(tmpNode.InnerText);

            StatusProvider.SubscribeConfigurationStatus(statusSessionId, subscribe);
        }

        /// <summary>
        /// Long-poll style call: the status provider is asked for the session's pending status with
        /// a timeout in milliseconds, and the result is written as a GetStatusResult element.
        /// </summary>
        void HandleGetStatus(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            XmlNode tmpNode = node["statusSessionId", requestNS];
            if (tmpNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }

            Guid statusSessionId = new Guid(tmpNode.InnerText);

            tmpNode = node["millisecondsTimeout", requestNS];
            if (tmpNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("millisecondsTimeout"));
            }
            // Parsed with invariant formatting, so the text must be a plain integer such as
            // "5000"; group separators or decimals throw.
            int millisecondsTimeout = Int32.Parse(tmpNode.InnerText, NumberFormatInfo.InvariantInfo);

            Status status;
            try
            {
                status = StatusProvider.GetStatus(statusSessionId, millisecondsTimeout);
            }
            catch (VI.StatusException)
            {
                throw new MethodHandlingException(string.Format(CultureInfo.InvariantCulture, "Unable to get status for session. Session id: '{0}'", statusSessionId));
            }

            responseWriter.WriteStartElement("GetStatusResult");
            WriteStatusResult(status, responseWriter);
            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Static because it reads from the recorder singleton's communication manager instead of
        /// this handler's environment.
        /// </summary>
        static void GetRecorderStatus(XmlWriter responseWriter)
        {
            var state = new AttachAndConnectionState(Recorder.Instance.CommunicationManager.GetAttachState, Recorder.Instance.CommunicationManager.GetConnectionState);
            responseWriter.WriteStartElement("GetRecorderStatusResult");
            WriteRecorderStatusResult(state, responseWriter);
            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Needs no session. Device ids are optional: an absent or empty deviceIds element passes
        /// null to the provider.
        /// </summary>
        void HandleGetCurrentDeviceStatus(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            XmlNode deviceIdsNode = node["deviceIds", requestNS];
            // Same parsing as the loops in the subscribe handlers, written with LINQ; one
            // unparseable id throws before the provider is called.
            var deviceIds = deviceIdsNode != null && deviceIdsNode.HasChildNodes 
                ? deviceIdsNode.ChildNodes.Cast<XmlNode>().Select(n => new Guid(n.InnerText)).ToArray() 
                : null;
            Status status = StatusProvider.GetCurrentDeviceStatus(deviceIds);
            responseWriter.WriteStartElement("GetCurrentDeviceStatusResult");
            WriteStatusResult(status, responseWriter);
            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Hardware counterpart of HandleGetCurrentDeviceStatus, with the same null rule for an
        /// absent or empty hardwareIds element.
        /// </summary>
        void HandleGetCurrentHardwareStatus(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            XmlNode hardwareIdsNode = node["hardwareIds", requestNS];
            var hardwareIds = hardwareIdsNode != null && hardwareIdsNode.HasChildNodes 
                ? hardwareIdsNode.ChildNodes.Cast<XmlNode>().Select(n=>new Guid(n.InnerText)).ToArray() : null;
            Status status = StatusProvider.GetCurrentHardwareStatus(hardwareIds);
            responseWriter.WriteStartElement("GetCurrentHardwareStatusResult");
            WriteStatusResult(status, responseWriter);
            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// A null status leaves the caller's wrapper element empty. Otherwise the six device arrays
        /// are always written in a fixed order, then the event and hardware arrays, then at most
        /// one configuration-changed element.
        /// </summary>
        void WriteStatusResult(Status status, XmlWriter responseWriter)
        {
            if (status != null)
            {
                WriteCameraDeviceStatus(status, responseWriter);
                WriteInputDeviceStatus(status, responseWriter);
                WriteOutputDeviceStatus(status, responseWriter);
                WriteMicrophoneDeviceStatus(status, responseWriter);
                WriteSpeakerDeviceStatus(status, responseWriter);
                WriteMetadataDeviceStatus(status, responseWriter);
                WriteEventStatus(status, responseWriter);
                WriteHardwareStatus(status, responseWriter);
                WriteConfigurationChangedStatus(status, responseWriter);
            }
        }

        /// <summary>
        /// Always writes the array element, so a null camera list produces an empty
        /// CameraDeviceStatusArray and not a missing one. Each entry gets base time, device fields,
        /// media stream fields and the camera-only Motion flag. The other device writers below
        /// follow the same pattern.
        /// </summary>
        void WriteCameraDeviceStatus(Status status, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("CameraDeviceStatusArray");
            if (status.CameraDeviceStatus != null)
            {
                foreach (CameraDeviceStatus cameraDeviceStatus in status.CameraDeviceStatus)
                {
                    responseWriter.WriteStartElement("CameraDeviceStatus");
                    FillStatusBaseFields(cameraDeviceStatus, responseWriter);
                    FillDeviceStatusBaseFields(cameraDeviceStatus, responseWriter);
                    FillMediaStreamDeviceStatusBaseFields(cameraDeviceStatus, responseWriter);
                    responseWriter.WriteElementString("Motion", ConvertToSoapBoolStr(cameraDeviceStatus.Motion));
                    responseWriter.WriteEndElement();
                }
            }
            responseWriter.WriteEndElement();
        }
        /// <summary>
        /// Input and output devices add the I/O state instead of the media stream fields used by
        /// cameras, microphones, speakers and metadata devices.
        /// </summary>
        void WriteInputDeviceStatus(Status status, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("InputDeviceStatusArray");
            if (status.InputDeviceStatus != null)
            {
                foreach (InputDeviceStatus inputDeviceStatus in status.InputDeviceStatus)
                {
                    responseWriter.WriteStartElement("InputDeviceStatus");
                    FillStatusBaseFields(inputDeviceStatus, responseWriter);
                    FillDeviceStatusBaseFields(inputDeviceStatus, responseWriter);
                    FillIODeviceStatusBaseFields(inputDeviceStatus, responseWriter);
                    responseWriter.WriteEndElement();
                }
            }
            responseWriter.WriteEndElement();
        }
        void WriteOutputDeviceStatus(Status status, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("OutputDeviceStatusArray");
            if (status.OutputDeviceStatus != null)
            {
                foreach (OutputDeviceStatus outputDeviceStatus in status.OutputDeviceStatus)
                {
                    responseWriter.WriteStartElement("OutputDeviceStatus");
                    FillStatusBaseFields(outputDeviceStatus, responseWriter);
                    FillDeviceStatusBaseFields(outputDeviceStatus, responseWriter);
                    FillIODeviceStatusBaseFields(outputDeviceStatus, responseWriter);
                    responseWriter.WriteEndElement();
                }
            }
            responseWriter.WriteEndElement();
        }
        void WriteMicrophoneDeviceStatus(Status status, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("MicrophoneDeviceStatusArray");
            if (status.MicrophoneDeviceStatus != null)
            {
                foreach (MicrophoneDeviceStatus microphoneDeviceStatus in status.MicrophoneDeviceStatus)
                {
                    responseWriter.WriteStartElement("MicrophoneDeviceStatus");
                    FillStatusBaseFields(microphoneDeviceStatus, responseWriter);
                    FillDeviceStatusBaseFields(microphoneDeviceStatus, responseWriter);
                    FillMediaStreamDeviceStatusBaseFields(microphoneDeviceStatus, responseWriter);
                    responseWriter.WriteEndElement();
                }
            }
            responseWriter.WriteEndElement();
        }
        void WriteSpeakerDeviceStatus(Status status, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("SpeakerDeviceStatusArray");
            if (status.SpeakerDeviceStatus != null)
            {
                foreach (SpeakerDeviceStatus speakerDeviceStatus in status.SpeakerDeviceStatus)
                {
                    responseWriter.WriteStartElement("SpeakerDeviceStatus");
                    FillStatusBaseFields(speakerDeviceStatus, responseWriter);
                    FillDeviceStatusBaseFields(speakerDeviceStatus, responseWriter);
                    FillMediaStreamDeviceStatusBaseFields(speakerDeviceStatus, responseWriter);
                    responseWriter.WriteEndElement();
                }
            }
            responseWriter.WriteEndElement();
        }
        void WriteMetadataDeviceStatus(Status status, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("MetadataDeviceStatusArray");
            if (status.MetadataDeviceStatus != null)
            {
                foreach (MetadataDeviceStatus metadataDeviceStatus in status.MetadataDeviceStatus)
                {
                    responseWriter.WriteStartElement("MetadataDeviceStatus");
                    FillStatusBaseFields(metadataDeviceStatus, responseWriter);
                    FillDeviceStatusBaseFields(metadataDeviceStatus, responseWriter);
                    FillMediaStreamDeviceStatusBaseFields(metadataDeviceStatus, responseWriter);
                    responseWriter.WriteEndElement();
                }
            }
            responseWriter.WriteEndElement();
        }
        /// <summary>
        /// Each event carries its own ids plus a Metadata element holding one KeyValue per entry.
        /// </summary>
        void WriteEventStatus(Status status, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("EventStatusArray");
            if (status.EventStatus != null)
            {
                foreach (EventStatus eventStatus in status.EventStatus)
                {
                    responseWriter.WriteStartElement("EventStatus");
                    FillStatusBaseFields(eventStatus, responseWriter);
                    responseWriter.WriteElementString("EventId", eventStatus.EventId.ToString());
                    responseWriter.WriteElementString("SourceId", eventStatus.SourceId.ToString());
                    responseWriter.WriteStartElement("Metadata");

                    // Unlike the outer lists, Metadata is iterated without a null check.
                    foreach (KeyValue kv in eventStatus.Metadata)
                    {
                        responseWriter.WriteStartElement("KeyValue");
                        responseWriter.WriteElementString("Key", kv.Key);
                        responseWriter.WriteElementString("Value", kv.Value);
                        responseWriter.WriteEndElement();
                    }
                    responseWriter.WriteEndElement();
                    // The first end closes Metadata and the second closes EventStatus; the two
                    // must stay paired with their start calls.
                    responseWriter.WriteEndElement();
                }
            }
            responseWriter.WriteEndElement();
        }
        /// <summary>
        /// Hardware entries use their own field filler because they carry a HardwareId rather than
        /// a DeviceId.
        /// </summary>
        void WriteHardwareStatus(Status status, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("HardwareStatusArray");
            if (status.HardwareStatus != null)
            {
                foreach (HardwareStatus hardwareStatus in status.HardwareStatus)
                {
                    responseWriter.WriteStartElement("HardwareStatus");
                    FillStatusBaseFields(hardwareStatus, responseWriter);
                    FillHardwareStatusFields(hardwareStatus, responseWriter);
                    responseWriter.WriteEndElement();
                }
            }
            responseWriter.WriteEndElement();
        }


        /// <summary>
        /// Writes only the newest configuration change and no array wrapper. An entry wins only
        /// when its time is strictly later than the best so far, so on a tie the first one stays.
        /// For example, times 10:00, 10:05 and 10:05 select the first 10:05 entry. An entry with a
        /// time of DateTime.MinValue is never selected, and then nothing is written.
        /// </summary>
        void WriteConfigurationChangedStatus(Status status, XmlWriter responseWriter)
        {
            ConfigurationChangedStatus configurationChangedStatus = null;
            if (status.ConfigurationChangedStatus!=null)
            {
                DateTime time = DateTime.MinValue;
                foreach(ConfigurationChangedStatus t in status.ConfigurationChangedStatus)
                {
                    if (t.Time>time)
                    {
                        time = t.Time;
                        configurationChangedStatus = t;
                    }
                }
            }
            if (configurationChangedStatus != null)
            {
                responseWriter.WriteStartElement("ConfigurationChangedStatus");
                FillStatusBaseFields(configurationChangedStatus, responseWriter);
                responseWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes both states as their ToString text, so for enum values the element holds the
        /// member name.
        /// </summary>
        static void WriteRecorderStatusResult(AttachAndConnectionState attachAndConnectionState, XmlWriter responseWriter)
        {
            responseWriter.WriteElementString("AttachState", attachAndConnectionState.AttachState.ToString());
            responseWriter.WriteElementString("ConnectionState", attachAndConnectionState.ConnectionState.ToString());
        }

        /// <summary>
        /// Every status element starts with its Time, formatted by the base-class time converter.
        /// </summary>
        void FillStatusBaseFields(VI.StatusBase statusBase, XmlWriter responseWriter)
        {
            responseWriter.WriteElementString("Time", ConvertToSoapTimeStr(statusBase.Time));
        }

        /// <summary>
        /// Error is reported when the device reports an error or is unlicensed. For example, Error
        /// false and Licensed false gives Error true and ErrorNotLicensed true, so clients that
        /// only read Error still see licensing problems.
        /// </summary>
        void FillDeviceStatusBaseFields(DeviceStatusBase deviceStatus, XmlWriter responseWriter)
        {
            responseWriter.WriteElementString("DeviceId", deviceStatus.DeviceId.ToString());
            responseWriter.WriteElementString("IsChange", ConvertToSoapBoolStr(deviceStatus.IsChange));
            responseWriter.WriteElementString("Enabled", ConvertToSoapBoolStr(deviceStatus.Enabled));
            responseWriter.WriteElementString("Started", ConvertToSoapBoolStr(deviceStatus.Started));
            responseWriter.WriteElementString("Error", ConvertToSoapBoolStr(deviceStatus.Error || !deviceStatus.Licensed));
            responseWriter.WriteElementString("ErrorNotLicensed", ConvertToSoapBoolStr(!deviceStatus.Licensed));
            responseWriter.WriteElementString("ErrorNoConnection", ConvertToSoapBoolStr(deviceStatus.NoConnection));
        }

        /// <summary>
        /// Wire names do not all match property names: DbMoveInProgress comes from Blocked,
        /// ErrorOverflow from Overflow and ErrorWritingGop from GopWriteError.
        /// </summary>
        void FillMediaStreamDeviceStatusBaseFields(MediaStreamDeviceStatusBase deviceStatus, XmlWriter responseWriter)
        {
            responseWriter.WriteElementString("Recording", ConvertToSoapBoolStr(deviceStatus.Recording));
            responseWriter.WriteElementString("DbMoveInProgress", ConvertToSoapBoolStr(deviceStatus.Blocked));
            responseWriter.WriteElementString("ErrorOverflow", ConvertToSoapBoolStr(deviceStatus.Overflow));
            responseWriter.WriteElementString("ErrorWritingGop", ConvertToSoapBoolStr(deviceStatus.GopWriteError));
            responseWriter.WriteElementString("DbRepairInProgress", ConvertToSoapBoolStr(deviceStatus.DbRepairInProgress));
        }

        /// <summary>
        /// The I/O state text comes from the base-class converter.
        /// </summary>
        void FillIODeviceStatusBaseFields(IODeviceStatusBase deviceStatus, XmlWriter responseWriter)
        {
            responseWriter.WriteElementString("State", ConvertToSoapIOStateStr(deviceStatus.State));
        }

        /// <summary>
        /// Mirrors FillDeviceStatusBaseFields for hardware, including folding the unlicensed state
        /// into Error.
        /// </summary>
        void FillHardwareStatusFields(HardwareStatus hardwareStatus, XmlWriter responseWriter)
        {
            responseWriter.WriteElementString("HardwareId", hardwareStatus.HardwareId.ToString());
            responseWriter.WriteElementString("IsChange", ConvertToSoapBoolStr(hardwareStatus.IsChange));
            responseWriter.WriteElementString("Enabled", ConvertToSoapBoolStr(hardwareStatus.Enabled));
            responseWriter.WriteElementString("Started", ConvertToSoapBoolStr(hardwareStatus.Started));
            responseWriter.WriteElementString("Error", ConvertToSoapBoolStr(hardwareStatus.Error || !hardwareStatus.Licensed));
            responseWriter.WriteElementString("ErrorNotLicensed", ConvertToSoapBoolStr(!hardwareStatus.Licensed));
            responseWriter.WriteElementString("ErrorNoConnection", ConvertToSoapBoolStr(hardwareStatus.NoConnection));
        }

        /// <summary>
        /// Collects status for all recording storages first, so every disk usage query runs before
        /// any result XML is written.
        /// </summary>
        void GetRecordingStorageStatus(XmlWriter responseWriter)
        {
            List<StorageStatus> storageStatusList = FillStorageStatusList(MediaDbManager.RecordingStorages);
            responseWriter.WriteStartElement("GetRecordingStorageStatusResult");
            FillStorageStatusFields(storageStatusList, responseWriter);
            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Same as the recording variant, applied to the archive storage list.
        /// </summary>
        void GetArchiveStorageStatus(XmlWriter responseWriter)
        {
            List<StorageStatus> storageStatusList = FillStorageStatusList(MediaDbManager.ArchiveStorages);
            responseWriter.WriteStartElement("GetArchiveStorageStatusResult");
            FillStorageStatusFields(storageStatusList, responseWriter);
            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Builds one StorageStatus per storage. A successful disk usage query marks the storage
        /// available and mounted and copies its space figures. A DatabaseException during the query
        /// is swallowed so that one failing storage does not fail the whole call.
        /// </summary>
        static List<StorageStatus> FillStorageStatusList(IEnumerable<DatabaseStorageBase> storages)
        {
            var storageStatusList = new List<StorageStatus>();

            foreach (DatabaseStorageBase storage in storages)
            {
                StorageStatus storageStatus = new StorageStatus();
                storageStatus.StorageId = storage.Id;
                storageStatus.Name = storage.Name;
                storageStatus.Path = storage.Path;

                DatabaseDiskUsage databaseDiskUsage = null;
                try
                {
                    // A null result is handled the same way as a caught DatabaseException in the
                    // branch below.
                    databaseDiskUsage = storage.DiskUsageInformationBank(true);
                }
                catch (VDB.DatabaseException) { }

                if (databaseDiskUsage != null)
                {
                    storageStatus.Available = true;
                    storageStatus.Mounted = true;
                    storageStatus.FreeSpaceInBytes = (long)databaseDiskUsage.AvailableSpace;
                    storageStatus.UsedSpaceInBytes = (long)databaseDiskUsage.UsedSpace;
                }
                else
                {
                    // Without usage data the storage is reported unavailable with zero space, and
                    // Mounted falls back to the storage's own IsMounted flag.
                    storageStatus.Available = false;
                    storageStatus.Mounted = storage.IsMounted;
                    storageStatus.FreeSpaceInBytes = 0;
                    storageStatus.UsedSpaceInBytes = 0;
                }
                storageStatusList.Add(storageStatus);
            }
            return storageStatusList;
        }

        /// <summary>
        /// Writes one StorageStatus element per entry directly under the caller's result element.
        /// Sizes use invariant culture, so the digits have no group separators, for example
        /// 1073741824.
        /// </summary>
        void FillStorageStatusFields(IEnumerable<StorageStatus> storageStatus, XmlWriter responseWriter)
        {
            foreach (StorageStatus status in storageStatus)
            {
                responseWriter.WriteStartElement("StorageStatus");
                responseWriter.WriteElementString("StorageId", status.StorageId.ToString());
                responseWriter.WriteElementString("Name", status.Name);
                responseWriter.WriteElementString("Path", status.Path);
                responseWriter.WriteElementString("Available", ConvertToSoapBoolStr(status.Available));
                responseWriter.WriteElementString("UsedSpaceInBytes", status.UsedSpaceInBytes.ToString(CultureInfo.InvariantCulture));
                responseWriter.WriteElementString("FreeSpaceInBytes", status.FreeSpaceInBytes.ToString(CultureInfo.InvariantCulture));
                responseWriter.WriteElementString("Mounted", ConvertToSoapBoolStr(status.Mounted));
                responseWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Unlike the current-status calls, deviceIds is required here: a missing element throws,
        /// while an empty element yields an empty result. Ids that resolve to no device, or to a
        /// non-camera, are skipped without any output.
        /// </summary>
        void GetVideoDeviceStatistics(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            XmlNode deviceIdsNode = node["deviceIds", requestNS];
            if (deviceIdsNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("deviceIds"));
            }

            List<Guid> deviceIds = new List<Guid>();
            if (deviceIdsNode.HasChildNodes)
            {
                XmlNodeList deviceIdsNodes = deviceIdsNode.ChildNodes;
                for (int i = 0;  i < deviceIdsNodes.Count; i ++)
                {
                    deviceIds.Add(new Guid(deviceIdsNodes[i].InnerText));
                }
            }

            responseWriter.WriteStartElement("GetVideoDeviceStatisticsResult");

            foreach (Guid deviceId in deviceIds)
            {
                try
                {
                    Device device = DeviceProvider.GetDeviceInstance(deviceId);
                    // Cameras are selected with IsCamera, while the audio and metadata variants
                    // check IsMediaStreamDevice together with the device type.
                    if ((device != null) && device.IsCamera)
                    {
                        responseWriter.WriteStartElement("VideoDeviceStatistics");
                        // Echoes the requested id instead of reading one from the device.
                        responseWriter.WriteElementString("DeviceId", deviceId.ToString());
                        responseWriter.WriteElementString("UsedSpaceInBytes", device.UsedSpaceInBytes.ToString(CultureInfo.InvariantCulture));

                        // The elements for a device are written directly to the response, so an
                        // exception after this point cannot skip that device cleanly and fails
                        // the whole call.
                        MediaStreamInfo[] mediaStreamInfos = device.MediaStreamHandler.GetMediaStreamInfo();
                        responseWriter.WriteStartElement("VideoStreamStatisticsArray");
                        foreach(var mediaStreamInfo in mediaStreamInfos)
                        {
                            responseWriter.WriteStartElement("VideoStreamStatistics");
                            FillMediaStreamStatisticsBaseFields(mediaStreamInfo, responseWriter);
                            FillVideoStreamStatisticsFields(mediaStreamInfo, responseWriter);
                            responseWriter.WriteEndElement();
                        }
                        responseWriter.WriteEndElement();
                        
                        responseWriter.WriteEndElement();
                    }
                }
                catch(OutOfMemoryException)
                {
                    throw;
                }
                catch(Exception)
                {
                    throw;
                }
            }

            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Audio counterpart of GetVideoDeviceStatistics with the same required deviceIds rule.
        /// Devices qualify when they are media stream devices whose type is audio input or audio
        /// output. Each stream gets only the base statistics, with no resolution or format.
        /// </summary>
        void GetAudioDeviceStatistics(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            XmlNode deviceIdsNode = node["deviceIds", requestNS];
            if (deviceIdsNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("deviceIds"));
            }

            List<Guid> deviceIds = new List<Guid>();
            if (deviceIdsNode.HasChildNodes)
            {
                XmlNodeList deviceIdsNodes = deviceIdsNode.ChildNodes;
                for (int i = 0; i < deviceIdsNodes.Count; i++)
                {
                    deviceIds.Add(new Guid(deviceIdsNodes[i].InnerText));
                }
            }

            responseWriter.WriteStartElement("GetAudioDeviceStatisticsResult");

            foreach (Guid deviceId in deviceIds)
            {
                try
                {
                    Device device = DeviceProvider.GetDeviceInstance(deviceId);
                    if ((device != null) && device.IsMediaStreamDevice && 
                        (VI.Configuration.RegisteredDeviceType.IsAudioInput(device.DeviceType) ||
                         VI.Configuration.RegisteredDeviceType.IsAudioOutput(device.DeviceType)))
                    {
                        responseWriter.WriteStartElement("AudioDeviceStatistics");
                        responseWriter.WriteElementString("DeviceId", deviceId.ToString());
                        responseWriter.WriteElementString("UsedSpaceInBytes", device.UsedSpaceInBytes.ToString(CultureInfo.InvariantCulture));

                        MediaStreamInfo[] mediaStreamInfos = device.MediaStreamHandler.GetMediaStreamInfo();
                        responseWriter.WriteStartElement("AudioStreamStatisticsArray");
                        foreach (var mediaStreamInfo in mediaStreamInfos)
                        {
                            responseWriter.WriteStartElement("AudioStreamStatistics");
                            FillMediaStreamStatisticsBaseFields(mediaStreamInfo, responseWriter);
                            responseWriter.WriteEndElement();
                        }
                        responseWriter.WriteEndElement();

                        responseWriter.WriteEndElement();
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Metadata counterpart with the same required deviceIds rule and per-stream base
        /// statistics. It accepts only media stream devices whose type is metadata.
        /// </summary>
        void GetMetadataDeviceStatistics(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            XmlNode deviceIdsNode = node["deviceIds", requestNS];
            if (deviceIdsNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("deviceIds"));
            }

            List<Guid> deviceIds = new List<Guid>();
            if (deviceIdsNode.HasChildNodes)
            {
                XmlNodeList deviceIdsNodes = deviceIdsNode.ChildNodes;
                for (int i = 0; i < deviceIdsNodes.Count; i++)
                {
                    deviceIds.Add(new Guid(deviceIdsNodes[i].InnerText));
                }
            }

            responseWriter.WriteStartElement("GetMetadataDeviceStatisticsResult");

            foreach (Guid deviceId in deviceIds)
            {
                try
                {
                    Device device = DeviceProvider.GetDeviceInstance(deviceId);
                    if ((device != null) && device.IsMediaStreamDevice &&
                         VI.Configuration.RegisteredDeviceType.IsMetadata(device.DeviceType))
                    {
                        responseWriter.WriteStartElement("MetadataDeviceStatistics");
                        responseWriter.WriteElementString("DeviceId", deviceId.ToString());
                        responseWriter.WriteElementString("UsedSpaceInBytes", device.UsedSpaceInBytes.ToString(CultureInfo.InvariantCulture));

                        MediaStreamInfo[] mediaStreamInfos = device.MediaStreamHandler.GetMediaStreamInfo();
                        responseWriter.WriteStartElement("MetadataStreamStatisticsArray");
                        foreach (var mediaStreamInfo in mediaStreamInfos)
                        {
                            responseWriter.WriteStartElement("MetadataStreamStatistics");
                            FillMediaStreamStatisticsBaseFields(mediaStreamInfo, responseWriter);
                            responseWriter.WriteEndElement();
                        }
                        responseWriter.WriteEndElement();

                        responseWriter.WriteEndElement();
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
            }

            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Shared by the video, audio and metadata statistics writers. When PipelineStatisticsData
        /// is null, the null-conditional makes the whole expression null and "0" is written for BPS
        /// and FPS.
        /// </summary>
        void FillMediaStreamStatisticsBaseFields(MediaStreamInfo mediaStreamInfo, XmlWriter responseWriter)
        {
            responseWriter.WriteElementString("StreamId", mediaStreamInfo.Id.ToString());
            // Name is converted with ToString, so a null stream name throws and, in the callers,
            // fails the whole call.
            responseWriter.WriteElementString("Name", mediaStreamInfo.Name.ToString());
            responseWriter.WriteElementString("RecordingStream", ConvertToSoapBoolStr(mediaStreamInfo.RecordingStream));
            responseWriter.WriteElementString("LiveStream", ConvertToSoapBoolStr(mediaStreamInfo.LiveStream));
            responseWriter.WriteElementString("LiveStreamDefault", ConvertToSoapBoolStr(mediaStreamInfo.LiveStreamDefault));
            responseWriter.WriteElementString("LiveStreamRunAlways", ConvertToSoapBoolStr(mediaStreamInfo.LiveStreamRunAlways));
            responseWriter.WriteElementString("BPS", mediaStreamInfo.PipelineStatisticsData?.BitsPerSecond.ToString(NumberFormatInfo.InvariantInfo) ?? "0");
            responseWriter.WriteElementString("FPS", mediaStreamInfo.PipelineStatisticsData?.FramesPerSecond.ToString(NumberFormatInfo.InvariantInfo) ?? "0");
        }

        /// <summary>
        /// Video-only stream fields. Width and Height fall back to "0" when there is no frame info.
        /// The codec maps to a format name, with several codec variants collapsing to one name; for
        /// example, Mpeg_4_ASP gives "MPEG4".
        /// </summary>
        static void FillVideoStreamStatisticsFields(MediaStreamInfo mediaStreamInfo, XmlWriter responseWriter)
        {
            responseWriter.WriteStartElement("ImageResolution");
            responseWriter.WriteElementString("Width", mediaStreamInfo.VideoFrameInfo?.Width.ToString(NumberFormatInfo.InvariantInfo) ?? "0");
            responseWriter.WriteElementString("Height", mediaStreamInfo.VideoFrameInfo?.Height.ToString(NumberFormatInfo.InvariantInfo) ?? "0");
            responseWriter.WriteEndElement();

            // Stays "Unknown" when frame info is missing or its codec is none of the listed cases.
            string format = "Unknown";
            if (mediaStreamInfo.VideoFrameInfo != null)
            {
                switch (mediaStreamInfo.VideoFrameInfo.Codec)
                {
                    case VI.Media.Codec.Jpeg:
                        format = "JPEG";
                        break;
                    case VI.Media.Codec.Mpeg_1:
                    case VI.Media.Codec.Mpeg_2:
                        format = "MPEG";
                        break;
                    case VI.Media.Codec.Mpeg_4:
                    case VI.Media.Codec.Mpeg_4_SH:
                    case VI.Media.Codec.Mpeg_4_ASP:
                    case VI.Media.Codec.Mpeg_4_SP:
                        format = "MPEG4";
                        break;
                    case VI.Media.Codec.H263:
                    case VI.Media.Codec.H263_PP:
                        format = "H263";
                        break;
                    case VI.Media.Codec.H264:
                        format = "H264";
                        break;
                    case VI.Media.Codec.VC1:
                        format = "VC1";
                        break;
                    case VI.Media.Codec.H265:
                        format = "H265";
                        break;
                }
            }
            responseWriter.WriteElementString("VideoFormat", format);

            responseWriter.WriteElementString("ImageSizeInBytes", mediaStreamInfo.PipelineStatisticsData?.AverageFrameSizeInBytes.ToString(NumberFormatInfo.InvariantInfo) ?? "0");
            // Written without a null guard, unlike the fields that depend on frame info or
            // pipeline statistics.
            responseWriter.WriteElementString("FPSRequested", mediaStreamInfo.FPSRequested.ToString(NumberFormatInfo.InvariantInfo));
        }

        /// <summary>
        /// Part of the IStatusConsumer contract. It always returns true, so every pair of statuses
        /// is treated as a relevant change for sessions this handler owns.
        /// </summary>
        public bool IsChangesRelevant(VI.StatusBase statusA, VI.StatusBase statusB)
        {
            return true;
        }

		#endregion
	}
}
