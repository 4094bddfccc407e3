/*
 * Serves a SOAP status API. ExecuteFunction first requires a security token with status API
 * permission, then dispatches on the request element's local name to one handler per operation.
 * Each handler reads its parameters from child elements in the request namespace, parses them and
 * forwards them to the environment's status provider. StartStatusSession registers this handler as
 * the session's status consumer, which exposes IsChangesRelevant for comparing an old and a new
 * status object. GetStatus serializes the returned status into one StatusBase element per entry,
 * which WriteBaseStatusFields opens and the calling loop closes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using VideoOS.Common.Integration;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Handles requests sent to the MeltaLio Recorder SOAP based webservice.
    /// </summary>
    sealed class SOAPStatusRequestHandler : SOAPRequestHandlerBase, IStatusConsumer
    {
        /// <summary>SOAPStatusRequestHandler class constructor.</summary>
        public SOAPStatusRequestHandler(WebConnection connection, IRecorderEnvironment recorderEnvironment)
            : base(connection, recorderEnvironment, "http://vms.example/2/MeltaLioCSRecorderStatus") { }



        /// <summary>
        /// Cancels any asynchronous operations and closes the current handler.
        /// </summary>
        /// <param name="waitForTermination">True to wait for the thread to terminate, false to start a shutdown without waiting for termination.</param>
        public override void Stop(bool waitForTermination)
        {
            // Adds no behaviour of its own; all cancellation and waiting for termination is done
            // by the base handler.
            base.Stop(waitForTermination);
        }

        /// <summary>
        /// Closes the current handler.
        /// </summary>
        public override void Close()
        {
            // Closing is left entirely to the base handler.
            base.Close();
        }

        /// <summary>
        /// Request contains all Status API functions implementation.
        /// </summary>
        /// <returns>Request version.</returns>
        protected override int GetVersion()
        {
            return 1;  // MeltaLio Recorder Status API Stateful API implementation version
        }

        /// <summary>
        /// Executes request functions/procedures.
        /// </summary>
        /// <param name="node">Parent of parameter nodes.</param>
        /// <param name="requestNS">Request namespace.</param>
        /// <param name="responseWriter">Response writer.</param>
        /// <returns>True on function execution success, otherwise False.</returns>
        protected override bool ExecuteFunction(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Additional authorization check for the StatusAPI
            if (_activeSTI == null || _recorderEnvironment.SecurityProvider.HasApplicationPermission(_activeSTI, "APPLICATIONACCESSSTATUSAPI") == false)
            {
                // The check runs before the switch, so every operation needs a token with the
                // status API permission, unrecognised ones included. A null _activeSTI is rejected
                // without consulting the security provider.
                throw new MethodHandlingException("Insufficient user rights to access Status API");
            }

            // process request actions
            switch (node.LocalName)
            {
                // Names are compared case-sensitively against the local name only, so the
                // request's namespace prefix has no effect here. An unmatched name returns false
                // instead of throwing.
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
                case "SubscribeConfigurationStatus":
                    HandleSubscribeConfigurationStatus(node, requestNS);
                    break;
                case "GetStatus":
                    HandleGetStatus(node, requestNS, responseWriter);
                    break;
                default:
                    return false;
            }
            // True is reached only when the chosen handler returned without throwing.
            return true;
        }


        // Local methods

        /// <summary>
        /// Handle StartStatusSession functionality
        /// </summary>
        private void HandleStartStatusSession(XmlWriter responseWriter)
        {
            // Passing this as the consumer binds the new session to this handler instance, so its
            // IsChangesRelevant is what the provider receives.
            Guid statusSessionId = _recorderEnvironment.StatusProvider.StartStatusSession(this);
            // WriteRaw inserts the text unescaped and unchecked. Guid.ToString() gives 32 hex
            // digits with hyphens, which contains no XML special characters.
            responseWriter.WriteRaw("<StartStatusSessionResult>" + statusSessionId.ToString() + "</StartStatusSessionResult>");
        }

        /// <summary>
        /// Handle StopStatusSession functionality
        /// </summary>
        private void HandleStopStatusSession(XmlNode node, string requestNS)
        {
            // The indexer returns the first child element with this local name and namespace URI.
            // A child in another namespace counts as missing and raises the error below.
            XmlNode idNode = node["statusSessionId", requestNS];
            if (idNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }
            // Malformed text makes the Guid constructor throw a FormatException, which is not
            // turned into a MethodHandlingException here.
            Guid statusSessionId = new Guid(idNode.InnerText);

            // Nothing is written to the response for this operation.
            _recorderEnvironment.StatusProvider.StopStatusSession(statusSessionId);
        }

        /// <summary>
        /// Handle SubscribeDeviceStatus functionality
        /// </summary>
        private void HandleSubscribeDeviceStatus(XmlNode node, string requestNS)
        {
            XmlNode idNode = node["statusSessionId", requestNS];
            if (idNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }
            Guid statusSessionId = new Guid(idNode.InnerText);

            // An absent or empty deviceIds element leaves deviceIds null rather than an empty
            // array, and null is what the provider receives.
            idNode = node["deviceIds", requestNS];
            Guid[] deviceIds = null;
            if (idNode != null && idNode.HasChildNodes)
            {
                XmlNodeList list = idNode.ChildNodes;
                List<Guid> parsedDeviceids = new List<Guid>();
                for (int i = 0; i < list.Count; i++)
                {
                    // Each child node's inner text must parse as a Guid; the child elements' names
                    // are not checked. For example, two Guid children produce a two-element array
                    // in document order.
                    parsedDeviceids.Add(new Guid(list[i].InnerText));
                }
                deviceIds = parsedDeviceids.ToArray();
            }

            _recorderEnvironment.StatusProvider.SubscribeDeviceStatus(statusSessionId, deviceIds);
        }

        /// <summary>
        /// Handle SubscribeEventStatus functionality
        /// </summary>
        private void HandleSubscribeEventStatus(XmlNode node, string requestNS)
        {
            XmlNode idNode = node["statusSessionId", requestNS];
            if (idNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }
            Guid statusSessionId = new Guid(idNode.InnerText);

            // Works the same as the device list: a missing or empty eventIds element passes null,
            // and each child must hold a Guid.
            idNode = node["eventIds", requestNS];
            Guid[] eventIds = null;
            if (idNode != null && idNode.HasChildNodes)
            {
                XmlNodeList list = idNode.ChildNodes;
                List<Guid> parsedEventids = new List<Guid>();
                for (int i = 0; i < list.Count; i++)
                {
                    parsedEventids.Add(new Guid(list[i].InnerText));
                }
                eventIds = parsedEventids.ToArray();
            }

            _recorderEnvironment.StatusProvider.SubscribeEventStatus(statusSessionId, eventIds);
        }

        /// <summary>
        /// Handle SubscribeConfigurationStatus functionality
        /// </summary>
        private void HandleSubscribeConfigurationStatus(XmlNode node, string requestNS)
        {
            XmlNode idNode = node["statusSessionId", requestNS];
            if (idNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }
            Guid statusSessionId = new Guid(idNode.InnerText);

            // Unlike the other handlers, this one requires a second parameter that switches the
            // subscription on or off.
            idNode = node["subscribe", requestNS];
            if (idNode == null)
            {
                throw new MethodHandlingException("Parameter 'subscribe' not specified.");
            }
            // bool.Parse accepts "true" or "false" in any letter case, with surrounding
            // whitespace. "1" or "0" throw a FormatException.
            bool subscribe = bool.Parse(idNode.InnerText);

            _recorderEnvironment.StatusProvider.SubscribeConfigurationStatus(statusSessionId, subscribe);
        }


        /// <summary>
        /// Handle GetStatus service functionality
        /// </summary>
        private void HandleGetStatus(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            XmlNode idNode = node["statusSessionId", requestNS];
            if (idNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("statusSessionId"));
            }
            Guid statusSessionId = new Guid(idNode.InnerText);
            // Both parameters are mandatory, and a missing one is reported by name.
            idNode = node["millisecondsTimeout", requestNS];
            if (idNode == null)
            {
                throw new MethodHandlingException(ParameterMissingExceptionText("millisecondsTimeout"));
            }
            // Invariant parsing makes "5000" read as 5000 whatever the server locale is. The value
            // is passed on without a range check.
            int timeOut = int.Parse(idNode.InnerText, System.Globalization.NumberFormatInfo.InvariantInfo);

            // The provider may return null. In that case only an empty GetStatusResult element is
            // written.
            Status status = _recorderEnvironment.StatusProvider.GetStatus(statusSessionId, timeOut);

            // Every entry below opens a StatusBase element in WriteBaseStatusFields and closes it
            // with the loop's WriteEndElement. The two calls must stay paired or the document
            // nesting breaks.
            responseWriter.WriteStartElement("GetStatusResult");

            if (status != null)
            {
                if (status.CameraDeviceStatus != null)
                {
                    // Each device entry gets Time and SequenceNo, the common device fields, then
                    // any type-specific fields.
                    foreach (DeviceStatusBase deviceStatus in status.CameraDeviceStatus)
                    {
                        WriteBaseStatusFields(deviceStatus, responseWriter);
                        WriteDeviceStatus(deviceStatus, responseWriter);
                        responseWriter.WriteEndElement();
                    }
                }

                if (status.MicrophoneDeviceStatus != null)
                {
                    // WriteDeviceStatus adds extra fields only when the runtime type is a camera,
                    // input or output status, so other runtime types get only the common device
                    // fields.
                    foreach (DeviceStatusBase deviceStatus in status.MicrophoneDeviceStatus)
                    {
                        WriteBaseStatusFields(deviceStatus, responseWriter);
                        WriteDeviceStatus(deviceStatus, responseWriter);
                        responseWriter.WriteEndElement();
                    }
                }

                if (status.SpeakerDeviceStatus != null)
                {
                    foreach (DeviceStatusBase deviceStatus in status.SpeakerDeviceStatus)
                    {
                        WriteBaseStatusFields(deviceStatus, responseWriter);
                        WriteDeviceStatus(deviceStatus, responseWriter);
                        responseWriter.WriteEndElement();
                    }
                }

                // Input and output entries also get a State element from WriteDeviceStatus.
                if (status.InputDeviceStatus != null)
                {
                    foreach (DeviceStatusBase deviceStatus in status.InputDeviceStatus)
                    {
                        WriteBaseStatusFields(deviceStatus, responseWriter);
                        WriteDeviceStatus(deviceStatus, responseWriter);
                        responseWriter.WriteEndElement();
                    }
                }

                if (status.OutputDeviceStatus != null)
                {
                    foreach (DeviceStatusBase deviceStatus in status.OutputDeviceStatus)
                    {
                        WriteBaseStatusFields(deviceStatus, responseWriter);
                        WriteDeviceStatus(deviceStatus, responseWriter);
                        responseWriter.WriteEndElement();
                    }
                }

                if (status.EventStatus != null)
                {
                    // Event entries carry Time, SequenceNo, EventId and SourceId, but none of the
                    // device fields.
                    foreach (EventStatus eventStatus in status.EventStatus)
                    {
                        WriteBaseStatusFields(eventStatus, responseWriter);
                        responseWriter.WriteElementString("EventId", eventStatus.EventId.ToString());
                        responseWriter.WriteElementString("SourceId", eventStatus.SourceId.ToString());
                        responseWriter.WriteEndElement();
                    }
                }

                if (status.ConfigurationChangedStatus != null)
                {
                    // Configuration change entries carry only the base fields Time and SequenceNo.
                    foreach (ConfigurationChangedStatus cStatus in status.ConfigurationChangedStatus)
                    {
                        WriteBaseStatusFields(cStatus, responseWriter);
                        responseWriter.WriteEndElement();
                    }
                }
            }

            // Closes GetStatusResult. It is written even when status is null.
            responseWriter.WriteEndElement();
        }


        /// <summary>
        /// Handle write of DeviceStatus instance.
        /// </summary>
        private void WriteDeviceStatus(DeviceStatusBase status, XmlWriter responseWriter)
        {
            DeviceStatusBase deviceStatus = status;

            // These fields are written for every device status. The caller has already opened the
            // enclosing StatusBase element.
            responseWriter.WriteElementString("DeviceId", deviceStatus.DeviceId.ToString());
            responseWriter.WriteElementString("IsChange", ConvertToSoapBoolStr(deviceStatus.IsChange));
            responseWriter.WriteElementString("Started", ConvertToSoapBoolStr(deviceStatus.Started));
            responseWriter.WriteElementString("Enabled", ConvertToSoapBoolStr(deviceStatus.Enabled));
            responseWriter.WriteElementString("Error", ConvertToSoapBoolStr(deviceStatus.Error));
            responseWriter.WriteElementString("Licensed", ConvertToSoapBoolStr(deviceStatus.Licensed));

            // The is tests use the runtime type, so subclasses of these types also match their
            // branch.
            if (status is CameraDeviceStatus)
            {
                CameraDeviceStatus ds = status as CameraDeviceStatus;

                responseWriter.WriteElementString("Recording", ConvertToSoapBoolStr(ds.Recording));
                responseWriter.WriteElementString("Motion", ConvertToSoapBoolStr(ds.Motion));
            }
            else if (status is InputDeviceStatus)
            {
                InputDeviceStatus ds = status as InputDeviceStatus;
                // Input and output statuses share the same State element and converter.
                responseWriter.WriteElementString("State", ConvertToSoapIOStateStr(ds.State));
            }
            else if (status is OutputDeviceStatus)
            {
                OutputDeviceStatus ds = status as OutputDeviceStatus;
                responseWriter.WriteElementString("State", ConvertToSoapIOStateStr(ds.State));
            }
        }


        /// <summary>
        /// Handle write of all StatusBase fields.
        /// </summary>
        private void WriteBaseStatusFields(StatusBase status, XmlWriter responseWriter)
        {
            // The element is deliberately left open so the caller can add fields and then close
            // it. The xsi:type value is the runtime class's short name without its namespace, e.g.
            // CameraDeviceStatus.
            responseWriter.WriteStartElement("StatusBase");
            responseWriter.WriteAttributeString("xsi:type", status.GetType().Name);
            responseWriter.WriteElementString("Time", ConvertToSoapTimeStr(status.Time));
            // Invariant culture keeps the number's format the same whatever the server locale is.
            responseWriter.WriteElementString("SequenceNo", status.SequenceNo.ToString(CultureInfo.InvariantCulture));
        }


        /// <summary>
        /// Determine if new status object differs from old status object in a significant manner.
        /// </summary>
        /// <param name="statusA">Old status reference.</param>
        /// <param name="statusB">New status reference.</param>
        /// <returns>True if there is significant differences between objects, and false if objects are considered unchanged.</returns>
        public bool IsChangesRelevant(StatusBase statusA, StatusBase statusB)
        {
            // Each flag is set only when both objects are of the type that its group of fields
            // belongs to. Time, SequenceNo and IsChange are never compared.
            bool basechanged = false;
            bool mssChanged = false;
            bool iochanged = false;
            bool dsChanged = false;

            // If either object is null, every flag stays false and the method returns false.
            if (statusA != null && statusB != null)
            {
                if (statusA is DeviceStatusBase && statusB is DeviceStatusBase)
                {
                    DeviceStatusBase oldvalue = statusA as DeviceStatusBase;
                    DeviceStatusBase newvalue = statusB as DeviceStatusBase;
                    // Compares the four common device flags. IsChange is not among them, so a
                    // difference only there is not relevant.
                    basechanged = oldvalue.Enabled != newvalue.Enabled || oldvalue.Error != newvalue.Error
                        || oldvalue.Licensed != newvalue.Licensed || oldvalue.Started != newvalue.Started;
                }

                if (statusA is MediaStreamDeviceStatusBase && statusB is MediaStreamDeviceStatusBase)
                {
                    MediaStreamDeviceStatusBase oldvalue = statusA as MediaStreamDeviceStatusBase;
                    MediaStreamDeviceStatusBase newvalue = statusB as MediaStreamDeviceStatusBase;
                    // Recording is compared for any pair of media stream statuses, not just camera
                    // pairs.
                    mssChanged = oldvalue.Recording != newvalue.Recording;
                }

                if (statusA is IODeviceStatusBase && statusB is IODeviceStatusBase)
                {
                    IODeviceStatusBase oldvalue = statusA as IODeviceStatusBase;
                    IODeviceStatusBase newvalue = statusB as IODeviceStatusBase;
                    // Compares State for any pair of IO statuses, even an input status against an
                    // output status.
                    iochanged = oldvalue.State != newvalue.State;
                }

                if (statusA is CameraDeviceStatus && statusB is CameraDeviceStatus)
                {
                    CameraDeviceStatus oldvalue = statusA as CameraDeviceStatus;
                    CameraDeviceStatus newvalue = statusB as CameraDeviceStatus;
                    // Motion is compared only when both objects are camera statuses. For example,
                    // two camera statuses that differ only in Motion give true, and two that
                    // differ only in Time give false.
                    dsChanged = oldvalue.Motion != newvalue.Motion;
                }
            }

            // Any single changed group makes the difference relevant. Objects of unrelated types
            // compare as unchanged.
            return basechanged || mssChanged || iochanged || dsChanged;
        }

    }
}
