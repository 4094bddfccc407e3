/*
 * Serves the recorder's SOAP command interface. The base handler parses each request and passes
 * the method element to ExecuteFunction, which picks one private handler by the element's local
 * name. Each handler reads its parameters as child elements in the request namespace and checks
 * the caller's security token (_activeSTI) against a device or group permission through the
 * environment's security provider. It then calls either the injected executer or a provider on the
 * recorder environment, and writes a result element into the response writer it was given. PTZ
 * commands also look up the caller's PTZ priority, and many commands pass the caller identity and
 * the remote IP captured at construction so the action can be attributed. Multicast and
 * manual-recording commands take lists of device ids and report a result per device; timeline
 * requests run one query per requested type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Database;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.IO;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Security;
using VideoOS.IO.Drivers;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Holds per-connection state: the injected executer, the remote address, and the inherited
    /// _activeSTI token. Most handlers treat a null token as "not permitted", so the permission
    /// check usually comes before any use of the token's Identity.
    /// </summary>
    internal class SOAPCommandRequestHandler : SOAPRequestHandlerBase
    {
        /// <summary>
        /// The remote IP address of the connection.
        /// </summary>
        private string _remoteIpAddress;

        /// <summary>
        /// Executes the requested commands.
        /// </summary>
        private ISOAPCommandRequestHandlerExecuter _executer;

        /// <summary>
        /// The Recorder Information object to use when dealing with the Recorder.
        /// </summary>
        private IRecorderInfo RecorderInfo
        {
            get
            {
                // Read from the environment on every access rather than cached; in this class it
                // is only used for the recorder display name written into manual-recording audit
                // entries.
                return _recorderEnvironment.RecorderInfo;
            }
        }

        /// <summary>
        /// Gets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public static ILogger Logger
        {
            get
            {
                // Static and shared with the web server, so the static handlers such as
                // HandleSequencesGetTypes can log without an instance.
                return WebServer.Logger;
            }
        }

            /// <summary>
            /// Initializes a new instance of the <see cref="SOAPCommandRequestHandler"/> class.
            /// </summary>
            /// <param name="connection">The connection.</param>
            /// <param name="recorderEnvironment">The recorder environment.</param>
            public SOAPCommandRequestHandler(IWebConnection connection, IRecorderEnvironment recorderEnvironment)
            : this(connection, recorderEnvironment, new SOAPCommandRequestHandlerExecuter(recorderEnvironment, Logger), null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SOAPCommandRequestHandler"/> class.
        /// </summary>
        internal SOAPCommandRequestHandler(IWebConnection connection, IRecorderEnvironment recorderEnvironment, ISOAPCommandRequestHandlerExecuter executer, SecurityToken token)
            : base(connection, recorderEnvironment, "http://videoos.net/2/MeltaLioCSRecorderCommand")
        {
            // The constructor rejects null for each required dependency up front, so the handlers
            // can dereference connection data, the environment and the executer without checks of
            // their own.
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            if (recorderEnvironment == null)
            {
                throw new ArgumentNullException(nameof(recorderEnvironment));
            }

            if (executer == null)
            {
                throw new ArgumentNullException(nameof(executer));
            }

            // The token is optional: it only overwrites _activeSTI when one is supplied, so
            // passing null keeps whatever value the base constructor left there. The public
            // constructor always passes null.
            if (token != null)
            {
                _activeSTI = token;
            }

            _executer = executer;
            // The remote address is copied once here and reused for every command on this
            // connection, mainly as the origin passed to PTZ, output and audit calls.
            _remoteIpAddress = connection.RemoteIPAddress;
        }

        /// <summary>
        /// Stops listening on this port and closes all connections to it.
        /// </summary>
        /// <param name="waitForTermination">If set to <c>true</c> waits until the worker thread has been stopped.</param>
        public override void Stop(bool waitForTermination)
        {
            // Only forwards to the base; there is no state of its own to release when stopping.
            base.Stop(waitForTermination);
        }

        /// <summary>
        /// Closes this port.
        /// </summary>
        public override void Close()
        {
            // Only forwards to the base; _executer and the captured address are not torn down
            // here.
            base.Close();
        }

        /// <summary>
        /// Executes the specified function.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS"></param>
        /// <param name="responseWriter">The response writer.</param>
        protected override bool ExecuteFunction(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Dispatch uses only the local name; the namespace is applied later, when each handler
            // looks up its parameters with requestNS. A method element in a different namespace
            // but with a known name is therefore still dispatched.
            switch (node.LocalName)
            {
                // Each case hands off to exactly one handler, and any MethodHandlingException or
                // PtzException thrown there propagates to the base class, which forms the SOAP
                // reply from it.
                case "InputGetState":
                    HandleInputGetState(node, requestNS, responseWriter);
                    break;

                // The three recorded-JPEG commands share one handler; only the search criteria
                // differ, and that value also selects the name of the result element.
                case "JPEGGetAt":
                    HandleGetJPEG(node, requestNS, responseWriter, RequestMediaSearchCriteria.MatchCurrent);
                    break;

                case "JPEGGetAtOrBefore":
                    HandleGetJPEG(node, requestNS, responseWriter, RequestMediaSearchCriteria.MatchCurrentOrPrevious);
                    break;

                case "JPEGGetAtOrAfter":
                    HandleGetJPEG(node, requestNS, responseWriter, RequestMediaSearchCriteria.MatchCurrentOrNext);
                    break;

                case "JPEGGetLive":
                    HandleGetJPEGLive(node, requestNS, responseWriter);
                    break;

                case "OutputActivate":
                    HandleOutputActivate(node, requestNS);
                    break;

                case "OutputDeactivate":
                    HandleOutputDeactivate(node, requestNS);
                    break;

                case "OutputGetState":
                    HandleOutputGetState(node, requestNS, responseWriter);
                    break;

                case "OutputTrigger":
                    HandleOutputTrigger(node, requestNS);
                    break;

                case "PTZCenter":
                    HandlePtzCenter(node, requestNS);
                    break;

                case "PTZGetAbsolutePosition":
                    HandlePtzGetAbsolutePosition(node, requestNS, responseWriter);
                    break;

                case "PTZMoveAbsolute":
                    HandlePtzMoveAbsolute(node, requestNS);
                    break;

                case "PTZMoveHome":
                    HandlePtzMoveHome(node, requestNS);
                    break;

                case "PTZMoveRelative":
                    HandlePtzMoveRelative(node, requestNS);
                    break;

                case "PTZMoveStart":
                    HandlePtzMoveStart(node, requestNS);
                    break;

                case "PTZMoveStop":
                    HandlePtzMoveStop(node, requestNS);
                    break;

                case "PTZRectangle":
                    HandlePtzRectangle(node, requestNS);
                    break;

                case "PresetGetList":
                    HandlePresetGetList(node, requestNS, responseWriter);
                    break;

                case "PresetMoveTo":
                    HandlePresetMoveTo(node, requestNS);
                    break;

                case "PTZReserveSession":
                    HandlePtzReserve(node, requestNS);
                    break;

                case "PTZReleaseSession":
                    HandlePtzRelease(node, requestNS);
                    break;

                case "PTZExtendedManualSession":
                    HandleExtendedManualSession(node, requestNS);
                    break;

                case "PTZGetSessionInfo":
                    HandlePtzGetSessionInfo(node, requestNS, responseWriter);
                    break;

                case "PTZActivatePatrollingSchema":
                    HandlePtzActivatePatrollingSchema(node, requestNS);
                    break;

                case "PTZDeactivatePatrollingSchema":
                    HandlePtzDeactivatePatrollingSchema(node, requestNS);
                    break;

                // PresetSet is recognised but always rejected, so the caller gets a handling error
                // rather than the "unknown method" path below.
                case "PresetSet":
                    throw new MethodHandlingException("PresetSet is not supported");

                case "SequencesGet":
                    HandleSequencesGet(node, requestNS, responseWriter);
                    break;

                case "SequencesGetAround":
                    HandleSequencesGetAround(node, requestNS, responseWriter);
                    break;

                case "SequencesGetAroundWithSpan":
                    HandleSequencesGetAroundWithSpan(node, requestNS, responseWriter);
                    break;

                // SequencesGetTypes needs no parameters, so only the writer is passed.
                case "SequencesGetTypes":
                    HandleSequencesGetTypes(responseWriter);
                    break;

                case "SmartSearchCancel":
                    HandleSmartSearchCancel(node, requestNS);
                    break;

                case "SmartSearchGetResult":
                    HandleSmartSearchGetResult(node, requestNS, responseWriter);
                    break;

                case "SmartSearchGetStatus":
                    HandleSmartSearchGetStatus(node, requestNS, responseWriter);
                    break;

                case "SmartSearchStart":
                    HandleSmartSearchStart(node, requestNS, responseWriter);
                    break;

                case "TimeLineInformationGet":
                    HandleTimeLineInformationGet(node, requestNS, responseWriter);
                    break;

                case "MulticastStart":
                    HandleMulticastStart(node, requestNS, responseWriter);
                    break;

                case "MulticastContinue":
                    HandleMulticastContinue(node, requestNS);
                    break;

                case "MulticastStop":
                    HandleMulticastStop(node, requestNS);
                    break;

                case "SendDriverCommand":
                    HandleSendDriverCommand(node, requestNS);
                    break;

                case "SendDriverCommandWithResponse":
                    HandleSendDriverCommandWithResponse(node, requestNS, responseWriter);
                    break;

                case "IsManualRecording":
                    HandleIsManualRecording(node, requestNS, responseWriter);
                    break;

                case "StartManualRecording":
                    HandleStartManualRecording(node, requestNS, responseWriter);
                    break;

                case "StopManualRecording":
                    HandleStopManualRecording(node, requestNS, responseWriter);
                    break;

                case "GetRetentionTimeLimit":
                    HandleGetRetentionTimeLimit(node, requestNS, responseWriter);
                    break;

                // Returning false tells the base that this name is not a command of this handler,
                // so the base decides how an unknown method is reported.
                default:
                    return false;
            }

            // True means the method was handled and the response writer holds its result (possibly
            // nothing for void commands).
            return true;
        }

        /// <summary>
        /// Handlers the extended ptz session
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        private void HandleExtendedManualSession(XmlNode node, string requestNS)
        {
            // Indexing an XmlNode with (name, namespace) returns the first child element with that
            // local name and namespace URI, or null when there is none, which is what the null
            // check relies on.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }
            
            // new Guid throws FormatException for malformed text, so a badly formed id surfaces as
            // that exception rather than as a MethodHandlingException.
            var deviceId = new Guid(deviceNode.InnerText);
            // Unlike the other PTZ calls, this passes the whole token rather than its Identity.
            // The priority comes from GetPtzPriority, which reads the token's identity, and no
            // license or permission check is done in this method itself.
            this._executer.DoExtendedManualSession(deviceId, GetPtzPriority(deviceId), this._activeSTI, this._remoteIpAddress);
        }

        /// <summary>
        /// Handlers the ptz release.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException"></exception>
        private void HandlePtzRelease(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);
            // Release passes only the device, the caller identity and the origin address; no
            // priority or permission is looked up here.
            this._executer.DoPtzRelease(deviceId, this._activeSTI.Identity, this._remoteIpAddress);
        }

        /// <summary>
        /// Handlers the ptz activate patrolling schema.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException"></exception>
        /// <exception cref="PtzException"><c>ptzException</c>.</exception>
        private void HandlePtzActivatePatrollingSchema(XmlNode node, string requestNS)
        {
            // Both ids are required, and both presence checks run before any parsing, so a missing
            // schema id is reported even if the device id text is malformed.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var profileNode = node["patrollingSchemaId", requestNS];
            if (profileNode == null)
            {
                throw new MethodHandlingException("Parameter 'patrollingSchemaId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);
            var profileId = new Guid(profileNode.InnerText);

            // The license check comes before the permission check, so an unlicensed system reports
            // NotLicensed regardless of the caller's rights.
            if (!_recorderEnvironment.LicenseFeatureProvider.IsFeatureLicensed("ExtendedPtz"))
            {
                throw new PtzException("Feature not licensed.", PtzErrorDetail.NotLicensed);
            }

            // Activating a patrolling schema needs only the DEVICEPTZPRESETS permission. The null
            // check on the token comes first so that IsAllowedOnDevice is never reached with a
            // null token.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZPRESETS", deviceId))
            {
                throw new PtzException("Insufficient permission.", PtzErrorDetail.NoPermission);
            }

            // Repeats the lookup done by GetPtzPriority: the device attribute is asked for as an
            // int, and null means no priority is defined for this identity, which is reported as a
            // handling error.
            var priority = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICEPTZPRIORITY", deviceId);
            if (priority == null)
            {
                throw new MethodHandlingException("Unable to get Ptz priority");
            }

            // The boxed priority is unboxed to int; it was already checked for null above.
            this._executer.DoPtzActivatePatrollingSchema(deviceId, profileId, (int)priority, _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the ptz deactivate patrolling schema.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException"></exception>
        /// <exception cref="PtzException"><c>ptzException</c>.</exception>
        private void HandlePtzDeactivatePatrollingSchema(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var profileNode = node["patrollingSchemaId", requestNS];
            if (profileNode == null)
            {
                throw new MethodHandlingException("Parameter 'patrollingSchemaId' not specified.");
            }
            
            var deviceId = new Guid(deviceNode.InnerText);
            var profileId = new Guid(profileNode.InnerText);

            if (!_recorderEnvironment.LicenseFeatureProvider.IsFeatureLicensed("ExtendedPtz"))
            {
                throw new PtzException("Feature not licensed.", PtzErrorDetail.NotLicensed);
            }

            // Deactivation is allowed with either the presets permission or the manual control
            // permission, so a user who can only steer the camera can still stop a patrol.
            if (_activeSTI == null || (!_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZPRESETS", deviceId)
                && !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZCONTROL", deviceId)))
            {
                throw new PtzException("Insufficient permission.", PtzErrorDetail.NoPermission);
            }

            var priority = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICEPTZPRIORITY", deviceId);
            if (priority == null)
            {
                throw new MethodHandlingException("Unable to get Ptz priority");
            }

            // Unlike activation, this calls the PTZ provider directly instead of going through the
            // executer, and it passes identity before priority and no remote address.
            this._recorderEnvironment.PtzProvider.DeactivatePatrollingSchema(deviceId, profileId, _activeSTI.Identity, (int)priority);
        }

        /// <summary>
        /// Handlers the ptz get session info.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        private void HandlePtzGetSessionInfo(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Only the device id is needed; the whole session state comes from the PTZ provider.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            // The returned state object is read field by field below, so a null result from the
            // provider is not handled here.
            var ptzInfo = _recorderEnvironment.PtzProvider.GetPtzSessionState(deviceId);
            
            // Writes the session state as one result element. Ids use Guid.ToString, numbers use
            // the invariant culture, and booleans go through ConvertToSoapBoolStr so the text does
            // not depend on the server locale.
            responseWriter.WriteStartElement("PTZGetSessionInfoResult");
            responseWriter.WriteElementString("DeviceId", ptzInfo.DeviceId.ToString());
            responseWriter.WriteElementString("PatrollingProfileId", ptzInfo.PatrollingProfileId.ToString());
            responseWriter.WriteElementString("ManualPatrollingProfileId", ptzInfo.ManualPatrollingProfileId.ToString());

            // The User element is written only when the session has an owner, so clients must
            // treat it as optional. DisplayName carries the owner's domain account name.
            if (ptzInfo.OwnerIdentity != null)
            {
                responseWriter.WriteStartElement("User");
                responseWriter.WriteElementString("Sid", ptzInfo.OwnerIdentity.Sid);
                responseWriter.WriteElementString("DisplayName", ptzInfo.OwnerIdentity.DomainAccountName);
                responseWriter.WriteEndElement();
            }

            // Invariant culture keeps integers free of locale-specific digits or separators.
            responseWriter.WriteElementString("Priority", ptzInfo.Priority.ToString(CultureInfo.InvariantCulture));
            responseWriter.WriteElementString("Reserved", ConvertToSoapBoolStr(ptzInfo.IsReserved));
            responseWriter.WriteElementString("IsAnonymous", ConvertToSoapBoolStr(ptzInfo.IsAnonymous));
            responseWriter.WriteElementString("IsPatrolling", ConvertToSoapBoolStr(ptzInfo.IsPatrolling));
            responseWriter.WriteElementString("IsPaused", ConvertToSoapBoolStr(ptzInfo.IsPaused));
            // Both the configured timeout and the remaining time are in seconds.
            responseWriter.WriteElementString("TimeoutSec", ptzInfo.TimeoutInSec.ToString(CultureInfo.InvariantCulture));
            responseWriter.WriteElementString("TimeoutLeftSec", ptzInfo.TimeoutLeftInSec.ToString(CultureInfo.InvariantCulture));
            responseWriter.WriteElementString("IsLicensed", ConvertToSoapBoolStr(ptzInfo.IsLicensed));

            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Handlers the ptz reserve.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        /// <exception cref="MethodHandlingException"></exception>
        /// <exception cref="PtzException"><c>ptzException</c>.</exception>
        private void HandlePtzReserve(XmlNode node, string requestNS)
        {
            // The device id must be present before license or permission are checked, so a
            // malformed request is reported first.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);
            
            // Reservation is part of the licensed extended PTZ feature; without it the call fails
            // with NotLicensed before any permission lookup.
            if (!this._recorderEnvironment.LicenseFeatureProvider.IsFeatureLicensed("ExtendedPtz"))
            {
                throw new PtzException("Feature not licensed.", PtzErrorDetail.NotLicensed);
            }

            // Reserving needs the dedicated DEVICEPTZRESERVESESSION permission; a null token is
            // denied before IsAllowedOnDevice is called.
            if (this._activeSTI == null || !this._recorderEnvironment.SecurityProvider.IsAllowedOnDevice(this._activeSTI, "DEVICEPTZRESERVESESSION", deviceId))
            {
                throw new PtzException("Insufficient permission.", PtzErrorDetail.NoPermission);
            }

            // The priority is looked up from the device attribute for the caller's identity, and
            // the reservation is recorded with that identity and the origin address.
            this._executer.DoPtzReserve(deviceId, this.GetPtzPriority(deviceId), this._activeSTI.Identity, this._remoteIpAddress);
        }

        /// <summary>
        /// Overrides the base class to report version 2 of this command interface.
        /// </summary>
        protected override int GetVersion()
        {
            return 2;
        }

        /// <summary>
        /// Handlers the get input state.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        /// <exception cref="MethodHandlingException">Reading input is not allowed</exception>
        private void HandleInputGetState(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Reading an input needs only the device id.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);
            
            // Requires DEVICEREADINPUT on that device; otherwise a MethodHandlingException is
            // thrown and nothing is written.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEREADINPUT", deviceId))
            {
                throw new MethodHandlingException("Reading input is not allowed");
            }

            var retval = this._executer.DoInputGetState(deviceId);

            var str = "";
            // Maps the executer's state to one of three fixed words. Any value other than
            // Activated or Deactivated, including Unknown, becomes "Unknown".
            switch (retval)
            {
                case IOState.Activated:
                    str = "Activated";
                    break;
                case IOState.Deactivated:
                    str = "Deactivated";
                    break;
                case IOState.Unknown:
                default:
                    str = "Unknown";
                    break;
            }

            // Written raw because the text is always one of the three fixed words above, so no
            // escaping is needed.
            responseWriter.WriteRaw(@"<InputGetStateResult>" + str + @"</InputGetStateResult>");
        }

        /// <summary>
        /// Handlers the get jpeg.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <param name="searchCriteria">The search criteria.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        /// <exception cref="MethodHandlingException">Parameter 'time' not specified.</exception>
        /// <exception cref="MethodHandlingException">Invalid search criteria: " + searchCriteria.ToString()</exception>
        /// <exception cref="MethodHandlingException">Export of JPEG not allowed</exception>
        /// <exception cref="MethodHandlingException">Export of JPEG not allowed (restricted media or dataSecurityExtension)</exception>
        private void HandleGetJPEG(XmlNode node, string requestNS, XmlWriter responseWriter, RequestMediaSearchCriteria searchCriteria)
        {
            // Parameters are read in order: the device id first, then the time.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var timeNode = node["time", requestNS];
            if (timeNode == null)
            {
                throw new MethodHandlingException("Parameter 'time' not specified.");
            }

            // AssumeUniversal treats a time with no zone as UTC, and AdjustToUniversal converts a
            // time with an offset to UTC. For example, a value ending in +02:00 becomes a UTC time
            // two hours earlier. An unparsable value throws FormatException.
            var time = DateTime.Parse(timeNode.InnerText, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            
            string responseName;
            // The response element name mirrors the request name. The default branch only guards
            // against criteria values that ExecuteFunction never passes.
            switch (searchCriteria)
            {
                case RequestMediaSearchCriteria.MatchCurrent:
                    responseName = "JPEGGetAtResult";
                    break;
                case RequestMediaSearchCriteria.MatchCurrentOrPrevious:
                    responseName = "JPEGGetAtOrBeforeResult";
                    break;
                case RequestMediaSearchCriteria.MatchCurrentOrNext:
                    responseName = "JPEGGetAtOrAfterResult";
                    break;
                default:
                    throw new MethodHandlingException("Invalid search criteria: " + searchCriteria.ToString());
            }

            // Recorded JPEG retrieval is governed by the export permission rather than a playback
            // permission.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICERECORDEDEXPORT", deviceId))
            {
                throw new MethodHandlingException("Export of JPEG not allowed");
            }

            bool ok;
            DateTime foundTime;
            string jpegData;

            // The executer reports through out parameters: ok tells whether the image may be
            // returned, foundTime is the timestamp of the image actually found (which may differ
            // from the requested time for the before/after variants), and jpegData is the image
            // text placed into Data.
            this._executer.DoGetJPEG(deviceId, this._activeSTI, time, searchCriteria, out ok, out foundTime, out jpegData);
            // The time string is built before ok is checked, but it is only used when ok is true.
            string foundTimeStr = ConvertToSoapTimeStr(foundTime);

            // A false ok means the recorded media could not be delivered to this caller; the
            // message names restricted media or the data security extension as the reasons.
            if (!ok)
            {
                throw new MethodHandlingException("Export of JPEG not allowed (restricted media or dataSecurityExtension)");
            }

            // The result is assembled with WriteRaw, so jpegData and the time string go into the
            // response exactly as the executer and the converter produced them, without XML
            // escaping.
            responseWriter.WriteRaw(@"<" + responseName + ">");
            responseWriter.WriteRaw(@"<Time>" + foundTimeStr + @"</Time>");
            responseWriter.WriteRaw(@"<Data>" + jpegData + @"</Data>");
            responseWriter.WriteRaw(@"</" + responseName + ">");
        }

        /// <summary>
        /// Handlers the get jpeg live.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        /// <exception cref="MethodHandlingException">Parameter 'maxWidth' not specified.</exception>
        /// <exception cref="MethodHandlingException">Parameter 'maxHeight' not specified.</exception>
        /// <exception cref="MethodHandlingException">Viewing of live JPEG not allowed</exception>
        /// <exception cref="MethodHandlingException">Device not found.</exception>
        private void HandleGetJPEGLive(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            // maxWidth and maxHeight are mandatory; each is checked for presence and parsed before
            // the next is read.
            var maxWidthNode = node["maxWidth", requestNS];
            if (maxWidthNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxWidth' not specified.");
            }

            // Parsed with invariant number format; non-numeric text throws FormatException and
            // out-of-range text throws OverflowException.
            var maxWidth = int.Parse(maxWidthNode.InnerText, NumberFormatInfo.InvariantInfo);

            var maxHeightNode = node["maxHeight", requestNS];
            if (maxHeightNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxHeight' not specified.");
            }

            var maxHeight = int.Parse(maxHeightNode.InnerText, NumberFormatInfo.InvariantInfo);

            // Live JPEG requires the live-view permission on the device, checked after all
            // parameters are parsed.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICELIVEVIEW", deviceId))
            {
                throw new MethodHandlingException("Viewing of live JPEG not allowed");
            }

            DateTime foundTime;
            string jpegData;
            bool ok, deviceFound;

            // The executer reports separately whether the device exists (deviceFound) and whether
            // the image may be delivered (ok).
            this._executer.DoGetJPEGLive(deviceId, this._activeSTI, maxWidth, maxHeight, out foundTime, out jpegData, out ok, out deviceFound);

            // Checked before ok so that a missing device gets its own message naming the id,
            // instead of the generic "not allowed".
            if (!deviceFound)
            {
                throw new MethodHandlingException("Device " + deviceId.ToString() + " not found.");
            }

            // ok false with the device present is reported with the same text as the permission
            // failure above.
            if (!ok)
            {
                throw new MethodHandlingException("Viewing of live JPEG not allowed");
            }

            var foundTimeStr = ConvertToSoapTimeStr(foundTime);
            // Built with raw writes like the recorded-JPEG response, with a fixed element name
            // because there is only one live variant.
            responseWriter.WriteRaw(@"<JPEGGetLiveResult>");
            responseWriter.WriteRaw(@"<Time>" + foundTimeStr + @"</Time>");
            responseWriter.WriteRaw(@"<Data>" + jpegData + @"</Data>");
            responseWriter.WriteRaw(@"</JPEGGetLiveResult>");
        }

        /// <summary>
        /// Sets the state of the Output.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        /// <exception cref="MethodHandlingException">Output Activate not allowed</exception>
        private void HandleOutputActivate(XmlNode node, string requestNS)
        {
            // Activate, deactivate and trigger all use the same parameter parsing and the same
            // DEVICEACTIVEOUTPUT permission; they differ only in what they ask the executer to do.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            // A null token or a missing permission rejects the call before the output is touched.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEACTIVEOUTPUT", deviceId))
            {
                throw new MethodHandlingException("Output Activate not allowed");
            }

            // Setting the state passes no identity or origin address, unlike the trigger command.
            this._executer.DoOutputSetState(deviceId, IOState.Activated);
        }

        /// <summary>
        /// Handlers the output deactivate.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        /// <exception cref="MethodHandlingException">Output Deactivate not allowed</exception>
        private void HandleOutputDeactivate(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEACTIVEOUTPUT", deviceId))
            {
                throw new MethodHandlingException("Output Deactivate not allowed");
            }

            // The same setter as activation, with Deactivated instead of Activated.
            this._executer.DoOutputSetState(deviceId, IOState.Deactivated);
        }

        /// <summary>
        /// Handlers the output trigger.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        /// <exception cref="MethodHandlingException">Parameter 'duration' not specified.</exception>
        /// <exception cref="MethodHandlingException">Invalid format. Value 'MicroSeconds' not specified for 'duration' parameter.</exception>
        /// <exception cref="MethodHandlingException">Invalid format. Value 'MicroSeconds' not as a integer for 'duration' parameter.</exception>
        /// <exception cref="MethodHandlingException">Output Trigger not allowed</exception>
        private void HandleOutputTrigger(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            // The duration is a nested element whose MicroSeconds child holds the value, so both
            // levels are checked for presence.
            var durationNode = node["duration", requestNS];
            if (durationNode == null)
            {
                throw new MethodHandlingException("Parameter 'duration' not specified.");
            }

            var microSeconds = durationNode["MicroSeconds", requestNS];
            if (microSeconds == null)
            {
                throw new MethodHandlingException("Invalid format. Value 'MicroSeconds' not specified for 'duration' parameter.");
            }

            long duration;
            // NumberStyles.Any with the invariant culture accepts surrounding whitespace, a sign,
            // and comma group separators, so "1,000,000" parses as one million microseconds (one
            // second).
            if (!long.TryParse(microSeconds.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture, out duration))
            {
                throw new MethodHandlingException("Invalid format. Value 'MicroSeconds' not as a integer for 'duration' parameter.");
            }

            // The device id is parsed only after the duration is validated, so a bad duration is
            // reported even when the id is also malformed.
            var deviceId = new Guid(deviceNode.InnerText);
            // TimeDuration is built from the microsecond count parsed above.
            var durationTime = new TimeDuration(duration);
            
            // The permission check comes after parsing, so a malformed request is reported before
            // a permission denial.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEACTIVEOUTPUT", deviceId))
            {
                throw new MethodHandlingException("Output Trigger not allowed");
            }

            // The trigger carries the caller identity and the origin address, as the PTZ commands
            // do.
            this._executer.DoOutputTrigger(deviceId, durationTime, _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the get output state.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        private void HandleOutputGetState(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);
            // The executer's state is mapped to text in the same way as for inputs; any
            // unrecognised value is reported as "Unknown".
            var retval = this._executer.DoOutputGetState(deviceId);

            var str = "";
            switch (retval)
            {
                case IOState.Activated:
                    str = "Activated";
                    break;
                case IOState.Deactivated:
                    str = "Deactivated";
                    break;
                case IOState.Unknown:
                default:
                    str = "Unknown";
                    break;
            }

            // Raw output is sufficient because the inner text is always one of three fixed words.
            responseWriter.WriteRaw(@"<OutputGetStateResult>" + str + @"</OutputGetStateResult>");
        }

        /// <summary>
        /// Handlers the ptz center.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'refWidth' not specified.
        /// or
        /// Parameter 'refHeight' not specified.
        /// or
        /// Parameter 'centerX' not specified.
        /// or
        /// Parameter 'centerY' not specified.
        /// or
        /// Parameter 'zoom' not specified.
        /// or
        /// Parameter 'refWidth' not a double.
        /// or
        /// Parameter 'refHeight' not a double.
        /// or
        /// Parameter 'centerX' not a double.
        /// or
        /// Parameter 'centerY' not a double.
        /// or
        /// Parameter 'zoom' not a double.
        /// </exception>
        /// <exception cref="MethodHandlingException"></exception>
        private void HandlePtzCenter(XmlNode node, string requestNS)
        {
            // Every coordinate parameter is required and is parsed as a double before the next one
            // is read, so the first missing or malformed parameter decides the error message.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var refWidthNode = node["refWidth", requestNS];
            if (refWidthNode == null)
            {
                throw new MethodHandlingException("Parameter 'refWidth' not specified.");
            }

            double refWidth;
            // InnerXml gives the same text as InnerText for a plain number. NumberStyles.Any with
            // the invariant culture treats a comma as a group separator, so "1,5" parses as 15,
            // not 1.5.
            if(!double.TryParse(refWidthNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out refWidth))
            {
                throw new MethodHandlingException("Parameter 'refWidth' not a double.");
            }

            var refHeightNode = node["refHeight", requestNS];
            if (refHeightNode == null)
            {
                throw new MethodHandlingException("Parameter 'refHeight' not specified.");
            }

            double refHeight;
            if (!double.TryParse(refHeightNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out refHeight))
            {
                throw new MethodHandlingException("Parameter 'refHeight' not a double.");
            }

            var centerXNode = node["centerX", requestNS];
            if (centerXNode == null)
            {
                throw new MethodHandlingException("Parameter 'centerX' not specified.");
            }

            double centerX;
            if (!double.TryParse(centerXNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out centerX))
            {
                throw new MethodHandlingException("Parameter 'centerX' not a double.");
            }

            var centerYNode = node["centerY", requestNS];
            if (centerYNode == null)
            {
                throw new MethodHandlingException("Parameter 'centerY' not specified.");
            }

            double centerY;
            if (!double.TryParse(centerYNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out centerY))
            {
                throw new MethodHandlingException("Parameter 'centerY' not a double.");
            }

            // Zoom is parsed like the coordinates and passed through unchanged.
            var zoomNode = node["zoom", requestNS];
            if (zoomNode == null)
            {
                throw new MethodHandlingException("Parameter 'zoom' not specified.");
            }

            double zoom;
            if (!double.TryParse(zoomNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out zoom))
            {
                throw new MethodHandlingException("Parameter 'zoom' not a double.");
            }

            // GetManualPtzPriority runs while the argument list is evaluated, so the
            // DEVICEPTZCONTROL check happens after all parameters are parsed and before the
            // executer is called.
            this._executer.DoPtzCenter(deviceId, refWidth, refHeight, centerX, centerY, zoom, GetManualPtzPriority(deviceId), _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the PTZ get absolute position.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// </exception>
        private void HandlePtzGetAbsolutePosition(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            // The executer returns the current position as a PtzArgs object.
            var ptzArgs = this._executer.DoPtzGetAbsolutePosition(deviceId);

            // SaveAsXmlFragment serialises the position under the given result element name, and
            // the fragment is copied into the response unchanged.
            responseWriter.WriteRaw(ptzArgs.SaveAsXmlFragment("PTZGetAbsolutePositionResult"));
        }

        /// <summary>
        /// Handlers the ptz move absolute.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'ptzArgs' not specified.
        /// </exception>
        /// <exception cref="MethodHandlingException"></exception>
        private void HandlePtzMoveAbsolute(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            // The ptzArgs child must exist, but it is only used as a presence check.
            var ptzArgsNode = node["ptzArgs", requestNS];
            if (ptzArgsNode == null)
            {
                throw new MethodHandlingException("Parameter 'ptzArgs' not specified.");
            }

            // PtzArgs is built from the whole command element's XML, so what it parses includes
            // the deviceId element as well as ptzArgs.
            var ptzArgs = new PtzArgs(node.OuterXml);

            // Priority is fetched through GetManualPtzPriority, which first checks the manual
            // control permission and throws PtzException with NoPermission when it is missing.
            this._executer.DoPtzMoveAbsolute(deviceId, ptzArgs, GetManualPtzPriority(deviceId), _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the ptz move home.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// </exception>
        private void HandlePtzMoveHome(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            // Moving home needs only the device id; permission and priority come from
            // GetManualPtzPriority.
            this._executer.DoPtzMoveHome(deviceId, GetManualPtzPriority(deviceId), _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the ptz move relative.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'ptzArgs' not specified.
        /// </exception>
        /// <exception cref="MethodHandlingException"></exception>
        private void HandlePtzMoveRelative(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var ptzArgsNode = node["ptzArgs", requestNS];
            if (ptzArgsNode == null)
            {
                throw new MethodHandlingException("Parameter 'ptzArgs' not specified.");
            }

            // As with absolute moves, PtzArgs parses the whole command element rather than only
            // the ptzArgs child.
            var ptzArgs = new PtzArgs(node.OuterXml);

            this._executer.DoPtzMoveRelative(deviceId, ptzArgs, GetManualPtzPriority(deviceId), _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the ptz move start.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'ptzArgs' not specified.
        /// </exception>
        /// <exception cref="MethodHandlingException"></exception>
        private void HandlePtzMoveStart(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var ptzArgsNode = node["ptzArgs", requestNS];
            if (ptzArgsNode == null)
            {
                throw new MethodHandlingException("Parameter 'ptzArgs' not specified.");
            }

            // A continuous move starts with the arguments parsed from the whole command element;
            // it is ended by a separate PTZMoveStop call.
            var ptzArgs = new PtzArgs(node.OuterXml);

            this._executer.DoPtzMoveStart(deviceId, ptzArgs, GetManualPtzPriority(deviceId), _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the ptz move stop.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// </exception>
        private void HandlePtzMoveStop(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);
            // Stopping goes through the same manual control permission and priority path as the
            // moves.
            this._executer.DoPtzMoveStop(deviceId, GetManualPtzPriority(deviceId), _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the ptz rectangle.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'refWidth' not specified.
        /// or
        /// Parameter 'refHeight' not specified.
        /// or
        /// Parameter 'left' not specified.
        /// or
        /// Parameter 'top' not specified.
        /// or
        /// Parameter 'bottom' not specified.
        /// or
        /// Parameter 'right' not specified.
        /// or
        /// Parameter 'refWidth' not a double.
        /// or
        /// Parameter 'refHeight' not a double.
        /// or
        /// Parameter 'left' not a double.
        /// or
        /// Parameter 'top' not a double.
        /// or
        /// Parameter 'bottom' not a double.
        /// or
        /// Parameter 'right' not a double.
        /// </exception>
        /// <exception cref="MethodHandlingException"></exception>
        private void HandlePtzRectangle(XmlNode node, string requestNS)
        {
            // The rectangle is described by a reference frame size and four edges, all required
            // and parsed as doubles in the order they appear here.
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var refWidthNode = node["refWidth", requestNS];
            if (refWidthNode == null)
            {
                throw new MethodHandlingException("Parameter 'refWidth' not specified.");
            }

            double refWidth;
            // Same parsing rules as PTZCenter: invariant culture, any number style, comma read as
            // a group separator.
            if (!double.TryParse(refWidthNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out refWidth))
            {
                throw new MethodHandlingException("Parameter 'refWidth' not a double.");
            }

            var refHeightNode = node["refHeight", requestNS];
            if (refHeightNode == null)
            {
                throw new MethodHandlingException("Parameter 'refHeight' not specified.");
            }

            double refHeight;
            if (!double.TryParse(refHeightNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out refHeight))
            {
                throw new MethodHandlingException("Parameter 'refHeight' not a double.");
            }

            var leftNode = node["left", requestNS];
            if (leftNode == null)
            {
                throw new MethodHandlingException("Parameter 'left' not specified.");
            }

            double left;
            if (!double.TryParse(leftNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out left))
            {
                throw new MethodHandlingException("Parameter 'left' not a double.");
            }

            var topNode = node["top", requestNS];
            if (topNode == null)
            {
                throw new MethodHandlingException("Parameter 'top' not specified.");
            }

            double top;
            if (!double.TryParse(topNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out top))
            {
                throw new MethodHandlingException("Parameter 'top' not a double.");
            }

            var bottomNode = node["bottom", requestNS];
            if (bottomNode == null)
            {
                throw new MethodHandlingException("Parameter 'bottom' not specified.");
            }

            double bottom;
            if (!double.TryParse(bottomNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out bottom))
            {
                throw new MethodHandlingException("Parameter 'bottom' not a double.");
            }

            var rightNode = node["right", requestNS];
            if (rightNode == null)
            {
                throw new MethodHandlingException("Parameter 'right' not specified.");
            }

            double right;
            if (!double.TryParse(rightNode.InnerXml, NumberStyles.Any, CultureInfo.InvariantCulture, out right))
            {
                throw new MethodHandlingException("Parameter 'right' not a double.");
            }

            // The edges are passed in the order left, top, bottom, right, which differs from the
            // order the parameters were read; the executer's signature defines this order.
            this._executer.DoPtzRectangle(deviceId, refWidth, refHeight, left, top, bottom, right, GetManualPtzPriority(deviceId), _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Gets the PTZ priority of the active user after checking the manual PTZ control permission.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <exception cref="PtzException">Manual Ptz control not allowed</exception>
        private int GetManualPtzPriority(Guid deviceId)
        {
            // Guards every manual PTZ movement: a null token or a missing DEVICEPTZCONTROL
            // permission throws PtzException with NoPermission, which carries a detail code,
            // unlike the MethodHandlingException used by most other checks.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZCONTROL", deviceId))
            {
                throw new PtzException("Manual Ptz control not allowed", PtzErrorDetail.NoPermission);
            }

            // Only reached after the permission check, so GetPtzPriority can read
            // _activeSTI.Identity without meeting a null token.
            return GetPtzPriority(deviceId);
        }

        /// <summary>
        /// Gets the PTZ priority of the active user on the device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <exception cref="MethodHandlingException">Unable to get Ptz priority</exception>
        private int GetPtzPriority(Guid deviceId)
        {
            // The priority is a per-device security attribute for the caller's identity, asked for
            // as an int. This method reads _activeSTI.Identity directly, so a non-null token is
            // expected whenever it is called.
            var priority = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICEPTZPRIORITY", deviceId);
            // A null result means no priority attribute is defined for this identity and device;
            // it is reported as a handling error instead of falling back to a default priority.
            if (priority == null)
            {
                throw new MethodHandlingException("Unable to get Ptz priority");
            }

            // Unboxing is safe here because the value was requested as typeof(int) and checked for
            // null.
            return (int)priority;
        }

        /// <summary>
        /// Handle request for 'SendDriverCommand'
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// ERROR: 400 Parameter 'device Id' not specified.
        /// or
        /// ERROR: 400 Parameter 'command' not specified.
        /// or
        /// ERROR: 403 Send driver command not allowed
        /// </exception>
        private void HandleSendDriverCommand(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                // The messages of this command start with an HTTP-style status number (400 for
                // missing parameters, 403 for denial) so clients can tell the cases apart from the
                // text alone.
                throw new MethodHandlingException("ERROR: 400 Parameter 'device Id' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var commandNode = node["command", requestNS];
            if (commandNode == null)
            {
                throw new MethodHandlingException("ERROR: 400 Parameter 'command' not specified.");
            }

            // The command text is forwarded exactly as received; its meaning is up to the device
            // driver.
            var command = commandNode.InnerText;

            // Sending a driver command is governed by the DEVICEPTZAUX permission on that device.
            if (!this._recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZAUX", deviceId))
            {
                throw new MethodHandlingException("ERROR: 403 Send driver command not allowed");
            }

            // Fire-and-forget: nothing is written to the response for this command.
            this._executer.DoSendDriverCommand(deviceId, command);
        }

        /// <summary>
        /// Handle request for 'SendDriverCommandWithResponse'
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// ERROR: 400 Parameter 'device Id' not specified
        /// or
        /// ERROR: 400 Parameter 'command' not specified
        /// or
        /// ERROR: 400 Parameter 'parameter' not specified
        /// or
        /// ERROR: 403 Send driver command not allowed
        /// or
        /// the message of the failed custom command
        /// or
        /// ERROR: 424 No response
        /// </exception>
        private void HandleSendDriverCommandWithResponse(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("ERROR: 400 Parameter 'device Id' not specified");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var commandNode = node["command", requestNS];
            if (commandNode == null)
            {
                throw new MethodHandlingException("ERROR: 400 Parameter 'command' not specified");
            }

            var command = commandNode.InnerText;

            // Unlike the plain variant, this one also requires a parameter element, whose text is
            // forwarded to the driver with the command.
            var paramNode = node["parameter", requestNS];
            if (paramNode == null)
            {
                throw new MethodHandlingException("ERROR: 400 Parameter 'parameter' not specified");
            }

            var param = paramNode.InnerText;

            // This variant checks the group-level HARDWARECOMMAND permission instead of a
            // per-device permission, so the result does not depend on which device is addressed.
            if (!this._recorderEnvironment.SecurityProvider.IsAllowedOnGroup(_activeSTI, "HARDWARECOMMAND"))
            {
                throw new MethodHandlingException("ERROR: 403 Send driver command not allowed");
            }

            // The try block only translates CustomCommandFailedException; the 424
            // MethodHandlingException thrown inside it is not caught by the handler below and
            // propagates as is.
            try
            {
                var retval = this._executer.DoSendDriverCommandWithResponse(deviceId, command, param);
                // A null reply from the driver is reported as 424, while an empty string is still
                // written as a successful result.
                if (retval == null)
                {
                    throw new MethodHandlingException("ERROR: 424 No response");
                }

                // WriteElementString escapes the driver's reply, so any markup characters in it
                // arrive as text.
                responseWriter.WriteElementString("SendDriverCommandWithResponseResult", retval);
            }
            catch (CustomCommandFailedException ex)
            {
                // Keeps the driver's failure message as the SOAP error text and the original
                // exception as the inner exception.
                throw new MethodHandlingException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Handlers the PresetGetList request.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceId' not specified.</exception>
        /// <exception cref="MethodHandlingException">PresetGetList not allowed</exception>
        private void HandlePresetGetList(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            // Listing presets needs the DEVICEPTZPRESETS permission, the same one used for moving
            // to a preset.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZPRESETS", deviceId))
            {
                throw new MethodHandlingException("PresetGetList not allowed");
            }

            // The executer returns the preset names as a string array, which is written as a
            // sequence of string elements.
            var presetList = this._executer.DoPresetGetList(deviceId);
            WriteSoapResponse(responseWriter, "PresetGetListResult", presetList);
        }

        /// <summary>
        /// Writes the results of a PresetGetList request to the specified XML writer.
        /// </summary>
        /// <param name="responseWriter">The writer to write XML response to.</param>
        /// <param name="parameterName">the name of the method that this is the response for.</param>
        /// <param name="data">The list of preset names to send.</param>
        private static void WriteSoapResponse(XmlWriter responseWriter, string parameterName, string[] data)
        {
            // A null array writes nothing at all, so the result element is missing rather than
            // empty; an empty array writes an empty result element.
            if (data != null)
            {
                responseWriter.WriteStartElement(parameterName);

                foreach (var s in data)
                {
                    // Null entries are kept in place as nil elements, so the list keeps its length
                    // and the positions of the other names do not shift.
                    if (s != null)
                    {
                        responseWriter.WriteElementString("string", s);
                    }
                    else
                    {
                        responseWriter.WriteStartElement("string");
                        // Marks the element with xsi:nil="true"; passing null for the namespace
                        // URI makes the writer resolve the xsi prefix from the declarations
                        // already in scope.
                        responseWriter.WriteAttributeString("xsi", "nil", null, "true");
                        responseWriter.WriteEndElement();
                    }
                }

                responseWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Handlers the preset move to.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'presetName' not specified.
        /// or
        /// Preset Move To not allowed
        /// </exception>
        private void HandlePresetMoveTo(XmlNode node, string requestNS)
        {
            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var presetNode = node["presetName", requestNS];
            if (presetNode == null)
            {
                throw new MethodHandlingException("Parameter 'presetName' not specified.");
            }

            var presetName = presetNode.InnerText;

            // Moving to a preset needs DEVICEPTZPRESETS only; unlike manual moves,
            // DEVICEPTZCONTROL is not required.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEPTZPRESETS", deviceId))
            {
                throw new MethodHandlingException("Preset Move To not allowed");
            }

            var strippedPresetName = presetName;
            // If the name ends in "[#digits]" with at least one character before it, only the
            // digits are passed on. For example, "Entrance [#3]" becomes "3", while "[#3]" alone
            // or "Gate #3" is passed unchanged.
            var reStrippedName = Regex.Match(presetName, @"^.+\[#(\d+)\]$");
            if(reStrippedName.Success)
            {
                strippedPresetName = reStrippedName.Groups[1].Value;
            }

            // Uses GetPtzPriority directly, without the manual control check, so the presets
            // permission checked above is the only gate.
            this._executer.DoPresetMoveTo(deviceId, strippedPresetName, GetPtzPriority(deviceId), _activeSTI.Identity, _remoteIpAddress);
        }

        /// <summary>
        /// Handlers the sequences get.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'sequenceType' not specified.
        /// or
        /// Parameter 'minTime' not specified.
        /// or
        /// Parameter 'maxTime' not specified.
        /// or
        /// Parameter 'maxCount' not specified.
        /// or
        /// Sequences Get not allowed
        /// </exception>
        private void HandleSequencesGet(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Debug trace of entry only; the parameters are not logged.
            Logger.LogDebug("HandleSequencesGet");

            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var sequenceTypeNode = node["sequenceType", requestNS];
            if (sequenceTypeNode == null)
            {
                throw new MethodHandlingException("Parameter 'sequenceType' not specified.");
            }

            // The sequence type is a Guid; SequencesGetTypes lists the values that handler
            // advertises.
            var sequenceType = new Guid(sequenceTypeNode.InnerText);

            var minTimeNode = node["minTime", requestNS];
            if (minTimeNode == null)
            {
                throw new MethodHandlingException("Parameter 'minTime' not specified.");
            }

            // Both bounds are normalised to UTC the same way as the JPEG time, so zone-less values
            // are taken as UTC.
            var minTime = DateTime.Parse(minTimeNode.InnerText, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            var maxTimeNode = node["maxTime", requestNS];
            if (maxTimeNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxTime' not specified.");
            }

            var maxTime = DateTime.Parse(maxTimeNode.InnerText, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            var maxCountNode = node["maxCount", requestNS];
            if (maxCountNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxCount' not specified.");
            }

            // maxCount is parsed as an int and passed to the executer without range checks here.
            var maxCount = int.Parse(maxCountNode.InnerText, NumberFormatInfo.InvariantInfo);

            // The permission depends on the device kind: cameras, audio inputs, audio outputs and
            // metadata devices each have their own get-sequences permission. A device id with no
            // registered type (empty string) or of any other kind leaves hasAccess false, so the
            // request is denied.
            var hasAccess = false;
            if (_activeSTI != null)
            {
                var deviceType = _recorderEnvironment.ConfigurationLookupProvider.GetDeviceTypeFromID(deviceId);
                if (deviceType != "")
                {
                    if (RegisteredDeviceType.IsCamera(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICERECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsAudioInput(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMICRECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsAudioOutput(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKERRECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsMetadata(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMETADATARECORDEDGETSEQUENCES", deviceId);
                    }
                }
            }

            if(!hasAccess)
            {
                throw new MethodHandlingException("Sequences Get not allowed");
            }

            // The caller identity and origin address are passed along with the query.
            var sequenceList = this._executer.DoSequencesGet(deviceId, sequenceType, minTime, maxTime, maxCount, _activeSTI.Identity, _remoteIpAddress);
            // The sequences are written by the shared writer under this command's result name.
            WriteSequenceResponse("SequencesGetResult", sequenceList, responseWriter);
        }

        /// <summary>
        /// Handlers the sequences get around.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'sequenceType' not specified.
        /// or
        /// Parameter 'centerTime' not specified.
        /// or
        /// Parameter 'maxCountBefore' not specified.
        /// or
        /// Parameter 'maxCountAfter' not specified.
        /// or
        /// Sequences Get Around not allowed
        /// </exception>
        private void HandleSequencesGetAround(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            Logger.LogDebug("HandleSequencesGetAround");

            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var sequenceTypeNode = node["sequenceType", requestNS];
            if (sequenceTypeNode == null)
            {
                throw new MethodHandlingException("Parameter 'sequenceType' not specified.");
            }

            var sequenceType = new Guid(sequenceTypeNode.InnerText);

            var centerTimeNode = node["centerTime", requestNS];
            if (centerTimeNode == null)
            {
                throw new MethodHandlingException("Parameter 'centerTime' not specified.");
            }

            // The center time is converted to UTC like the other time parameters.
            var centerTime = DateTime.Parse(centerTimeNode.InnerText, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            var maxCountBeforeNode = node["maxCountBefore", requestNS];
            if (maxCountBeforeNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxCountBefore' not specified.");
            }

            // The counts before and after the center time are read separately and passed
            // unchanged.
            var maxCountBefore = int.Parse(maxCountBeforeNode.InnerText, NumberFormatInfo.InvariantInfo);

            var maxCountAfterNode = node["maxCountAfter", requestNS];
            if (maxCountAfterNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxCountAfter' not specified.");
            }

            var maxCountAfter = int.Parse(maxCountAfterNode.InnerText, NumberFormatInfo.InvariantInfo);

            // Same per-device-kind permission selection as SequencesGet; unknown devices or other
            // kinds are denied.
            var hasAccess = false;
            if (_activeSTI != null)
            {
                var deviceType = _recorderEnvironment.ConfigurationLookupProvider.GetDeviceTypeFromID(deviceId);
                if (deviceType != "")
                {
                    if (RegisteredDeviceType.IsCamera(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICERECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsAudioInput(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMICRECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsAudioOutput(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKERRECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsMetadata(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMETADATARECORDEDGETSEQUENCES", deviceId);
                    }
                }
            }

            if(!hasAccess)
            {
                throw new MethodHandlingException("Sequences Get Around not allowed");
            }

            // Only the counts limit the result on each side; there is no time bound in this
            // variant.
            var sequenceList = this._executer.DoSequencesGetAround(deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter, _activeSTI.Identity, _remoteIpAddress);
            WriteSequenceResponse("SequencesGetAroundResult", sequenceList, responseWriter);
        }

        /// <summary>
        /// Handlers the sequences get around with span.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'sequenceType' not specified.
        /// or
        /// Parameter 'centerTime' not specified.
        /// or
        /// Parameter 'maxTimeBefore' not specified.
        /// or
        /// Parameter 'maxCountBefore' not specified.
        /// or
        /// Parameter 'maxTimeAfter' not specified.
        /// or
        /// Parameter 'maxCountAfter' not specified.
        /// or
        /// Sequences Get Around With Span not allowed
        /// </exception>
        private void HandleSequencesGetAroundWithSpan(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            Logger.LogDebug("HandleSequencesGetAroundWithSpan");

            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            var sequenceTypeNode = node["sequenceType", requestNS];
            if (sequenceTypeNode == null)
            {
                throw new MethodHandlingException("Parameter 'sequenceType' not specified.");
            }

            var sequenceType = new Guid(sequenceTypeNode.InnerText);

            var centerTimeNode = node["centerTime", requestNS];
            if (centerTimeNode == null)
            {
                throw new MethodHandlingException("Parameter 'centerTime' not specified.");
            }

            var centerTime = DateTime.Parse(centerTimeNode.InnerText, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            var maxTimeBeforeNode = node["maxTimeBefore", requestNS];
            if (maxTimeBeforeNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxTimeBefore' not specified.");
            }

            // The before and after spans are read as long integers in microseconds; this is
            // implied by the conversion to ticks below.
            var maxTimeBefore = long.Parse(maxTimeBeforeNode.InnerText, NumberFormatInfo.InvariantInfo);

            var maxCountBeforeNode = node["maxCountBefore", requestNS];
            if (maxCountBeforeNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxCountBefore' not specified.");
            }

            var maxCountBefore = int.Parse(maxCountBeforeNode.InnerText, NumberFormatInfo.InvariantInfo);

            var maxTimeAfterNode = node["maxTimeAfter", requestNS];
            if (maxTimeAfterNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxTimeAfter' not specified.");
            }

            var maxTimeAfter = long.Parse(maxTimeAfterNode.InnerText, NumberFormatInfo.InvariantInfo);

            var maxCountAfterNode = node["maxCountAfter", requestNS];
            if (maxCountAfterNode == null)
            {
                throw new MethodHandlingException("Parameter 'maxCountAfter' not specified.");
            }

            var maxCountAfter = int.Parse(maxCountAfterNode.InnerText, NumberFormatInfo.InvariantInfo);

            // A DateTime tick is 100 ns, so ten ticks make a microsecond. A maxTimeBefore of
            // 5,000,000 becomes 50,000,000 ticks, putting fromTime five seconds before the center
            // time; toTime is built the same way after it.
            var fromTime = centerTime.AddTicks(-maxTimeBefore * 10);
            var toTime = centerTime.AddTicks(maxTimeAfter * 10);

            // Same per-device-kind permission choice as the other sequence queries.
            var hasAccess = false;
            if (_activeSTI != null)
            {
                var deviceType = _recorderEnvironment.ConfigurationLookupProvider.GetDeviceTypeFromID(deviceId);
                if (deviceType != "")
                {
                    if (RegisteredDeviceType.IsCamera(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICERECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsAudioInput(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMICRECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsAudioOutput(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKERRECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsMetadata(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMETADATARECORDEDGETSEQUENCES", deviceId);
                    }
                }
            }

            if(!hasAccess)
            {
                throw new MethodHandlingException("Sequences Get Around With Span not allowed");
            }

            // Both the time window and the counts are passed, together with the original center
            // time; how they combine is up to the executer.
            var sequenceList = this._executer.DoSequencesGetAroundWithSpan(deviceId, sequenceType, centerTime, fromTime, maxCountBefore, toTime, maxCountAfter, _activeSTI.Identity, _remoteIpAddress);
            WriteSequenceResponse("SequencesGetAroundWithSpanResult", sequenceList, responseWriter);
        }

        /// <summary>
        /// Writes the response for the sequences get types request.
        /// </summary>
        /// <param name="responseWriter">The writer to write response values into.</param>
        private static void HandleSequencesGetTypes(XmlWriter responseWriter)
        {
            // Static because the list of types is fixed and does not depend on the connection or
            // token; no permission is checked for it.
            Logger.LogDebug("HandleSequencesGetTypes");

            // Three sequence types are always returned in this fixed order, each with the Guid
            // from CommandApiIDs and a readable name.
            responseWriter.WriteStartElement("SequencesGetTypesResult");

            responseWriter.WriteStartElement("SequenceType");
            responseWriter.WriteElementString("Id", CommandApiIDs.SequenceTypeGuids.RecordingWithTriggerSequence.ToString());
            responseWriter.WriteElementString("Name", "RecordingWithTriggerSequence");
            responseWriter.WriteEndElement();

            responseWriter.WriteStartElement("SequenceType");
            responseWriter.WriteElementString("Id", CommandApiIDs.SequenceTypeGuids.RecordingSequence.ToString());
            responseWriter.WriteElementString("Name", "RecordingSequence");
            responseWriter.WriteEndElement();

            responseWriter.WriteStartElement("SequenceType");
            responseWriter.WriteElementString("Id", CommandApiIDs.SequenceTypeGuids.MotionSequence.ToString());
            responseWriter.WriteElementString("Name", "MotionSequence");
            responseWriter.WriteEndElement();

            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the XML response for multiple sequence requests.
        /// </summary>
        /// <param name="methodName">The element name for the response XML.</param>
        /// <param name="sequenceList">The list of sequences to send.</param>
        /// <param name="responseWriter">The writer to write the response values to.</param>
        private void WriteSequenceResponse(string methodName, List<SequenceEntry> sequenceList, XmlWriter responseWriter)
        {
            // The caller must pass a non-null list, since it is enumerated directly; an empty list
            // yields an empty result element.
            responseWriter.WriteStartElement(methodName);
            foreach(var seq in sequenceList)
            {
                responseWriter.WriteStartElement("SequenceEntry");
                // Each entry carries begin, trigger and end times formatted by
                // ConvertToSoapTimeStr; the element names form the wire format that clients read
                // literally.
                responseWriter.WriteElementString("TimeBegin", ConvertToSoapTimeStr(seq.StartTime));
                responseWriter.WriteElementString("TimeTrigged", ConvertToSoapTimeStr(seq.TriggerTime));
                responseWriter.WriteElementString("TimeEnd", ConvertToSoapTimeStr(seq.EndTime));
                responseWriter.WriteEndElement();
            }
            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Handlers the smart search cancel.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">Parameter 'smartSearchId' not specified.</exception>
        private void HandleSmartSearchCancel(XmlNode node, string requestNS)
        {
            // A smart search is addressed only by the id returned from SmartSearchStart; no device
            // id is involved.
            var smartSearchId = node["smartSearchId", requestNS];
            if (smartSearchId == null)
            {
                throw new MethodHandlingException("Parameter 'smartSearchId' not specified.");
            }

            var searchId = new Guid(smartSearchId.InnerText);
            // Cancellation is delegated to the smart search provider with just the id.
            _recorderEnvironment.SmartSearchProvider.CancelSearch(searchId);
        }

        /// <summary>
        /// Handlers the smart search get result.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'smartSearchId' not specified.
        /// or
        /// Parameter 'continueSearch' not specified.
        /// </exception>
        private void HandleSmartSearchGetResult(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            var smartSearchId = node["smartSearchId", requestNS];
            if (smartSearchId == null)
            {
                throw new MethodHandlingException("Parameter 'smartSearchId' not specified.");
            }

            var searchId = new Guid(smartSearchId.InnerText);

            var continueSearchNode = node["continueSearch", requestNS];
            if (continueSearchNode == null)
            {
                throw new MethodHandlingException("Parameter 'continueSearch' not specified.");
            }

            // bool.Parse accepts "true" or "false" in any letter case and surrounding whitespace,
            // but not "1" or "0", which throw FormatException.
            var continueSearch = bool.Parse(continueSearchNode.InnerText);

            // continueSearch is forwarded to the provider with the search id; the result describes
            // one image time with its motion mask and motion areas.
            var results = _recorderEnvironment.SmartSearchProvider.GetResult(searchId, continueSearch);
            var timeString = ConvertToSoapTimeStr(results.ImageTime);

            // The result is assembled with raw writes. Numbers use the invariant culture, and the
            // mask text is inserted exactly as the provider returns it.
            responseWriter.WriteRaw(@"<SmartSearchGetResultResult>");

            responseWriter.WriteRaw(@"<ImageTime>" + timeString + @"</ImageTime>");

            responseWriter.WriteRaw(@"<MotionMask>");
                responseWriter.WriteRaw(@"<Size>");
                responseWriter.WriteRaw(@"<Width>" + results.MotionMask.Size.Width.ToString(CultureInfo.InvariantCulture) + @"</Width>");
                responseWriter.WriteRaw(@"<Height>" + results.MotionMask.Size.Height.ToString(CultureInfo.InvariantCulture) + @"</Height>");
                responseWriter.WriteRaw(@"</Size>");
                // The motion mask string is placed inside Mask as is, next to its size.
                responseWriter.WriteRaw(@"<Mask>" + results.MotionMask.Mask + @"</Mask>");
            responseWriter.WriteRaw(@"</MotionMask>");

            responseWriter.WriteRaw(@"<MotionAreas>");
                responseWriter.WriteRaw(@"<Resolution>");
                responseWriter.WriteRaw(@"<Width>" + results.MotionAreas.Resolution.Width.ToString(CultureInfo.InvariantCulture) + @"</Width>");
                responseWriter.WriteRaw(@"<Height>" + results.MotionAreas.Resolution.Height.ToString(CultureInfo.InvariantCulture) + @"</Height>");
                responseWriter.WriteRaw(@"</Resolution>");
                responseWriter.WriteRaw(@"<Areas>");
                // One MotionAreaInfo element is written per area, in the order the provider lists
                // them; with no areas, Areas is empty.
                foreach (var area in results.MotionAreas.Areas)
                {
                    responseWriter.WriteRaw(@"<MotionAreaInfo>");
                    responseWriter.WriteRaw(@"<X>" + area.XPos.ToString(CultureInfo.InvariantCulture) + @"</X>");
                    responseWriter.WriteRaw(@"<Y>" + area.YPos.ToString(CultureInfo.InvariantCulture) + @"</Y>");
                    responseWriter.WriteRaw(@"<Width>" + area.Width.ToString(CultureInfo.InvariantCulture) + @"</Width>");
                    responseWriter.WriteRaw(@"<Height>" + area.Height.ToString(CultureInfo.InvariantCulture) + @"</Height>");
                    responseWriter.WriteRaw(@"</MotionAreaInfo>");
                }
                responseWriter.WriteRaw(@"</Areas>");
            responseWriter.WriteRaw(@"</MotionAreas>");

            responseWriter.WriteRaw(@"</SmartSearchGetResultResult>");
        }

        /// <summary>
        /// Handlers the smart search get status.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'smartSearchId' not specified.
        /// </exception>
        private void HandleSmartSearchGetStatus(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            var smartSearchId = node["smartSearchId", requestNS];
            if (smartSearchId == null)
            {
                throw new MethodHandlingException("Parameter 'smartSearchId' not specified.");
            }

            var searchId = new Guid(smartSearchId.InnerText);

            // The status carries the time the search has reached and a status value.
            var status = _recorderEnvironment.SmartSearchProvider.GetStatus(searchId);
            var timeString = ConvertToSoapTimeStr(status.CurrentSearchTime);
            var statusType = status.Status;

            // The status value is written with ToString, so for an enum the member name appears in
            // the response.
            responseWriter.WriteRaw(@"<SmartSearchGetStatusResult>" +
                            @"<CurrentSearchTime>" + timeString + @"</CurrentSearchTime>" +
                            @"<Status>" + statusType.ToString() + @"</Status>" +
                            @"</SmartSearchGetStatusResult>");
        }

        /// <summary>
        /// Handlers the smart search start.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'searchBeginTime' not specified.
        /// or
        /// Parameter 'searchEndTime' not specified.
        /// or
        /// Parameter 'sensitivity' not specified.
        /// or
        /// Parameter 'searchInterval' not specified.
        /// or
        /// Parameter 'searchInterval/MicroSeconds' not specified.
        /// or
        /// Parameter 'searchMask' not specified.
        /// or
        /// Parameter 'searchMask/Size' not specified.
        /// or
        /// Parameter 'searchMask/Size/Width' not specified.
        /// or
        /// Parameter 'searchMask/Size/Height' not specified.
        /// or
        /// Parameter 'searchMask/Mask' not specified.
        /// or
        /// 'searchMask' parameters does not match: Expected length = ...
        /// or
        /// 'searchMask' parameters does not match 64x64 grid: ...
        /// or
        /// Parameter 'ignoreInitialMotion' not specified.
        /// or
        /// Parameter 'resultMotionMaskSize' not specified.
        /// or
        /// Parameter 'resultMotionMaskSize/Width' not specified.
        /// or
        /// Parameter 'resultMotionMaskSize/Height' not specified.
        /// or
        /// Smart Search Start not allowed
        /// </exception>
        private void HandleSmartSearchStart(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // The search parameters are gathered into one object and handed to the provider only
            // after every field and the permission have been checked.
            SmartSearchParams search = new SmartSearchParams();

            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            search.deviceId = new Guid(deviceNode.InnerText);

            // The deviceNode variable is reused for every lookup in this method; it no longer
            // refers to the device element after this point.
            deviceNode = node["searchBeginTime", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchBeginTime' not specified.");
            }

            search.searchBeginTime = DateTime.Parse(deviceNode.InnerText, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            deviceNode = node["searchEndTime", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchEndTime' not specified.");
            }

            search.searchEndTime = DateTime.Parse(deviceNode.InnerText, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            deviceNode = node["sensitivity", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'sensitivity' not specified.");
            }

            // Sensitivity is parsed as an int and passed on unchecked.
            search.sensitivity = int.Parse(deviceNode.InnerText, NumberFormatInfo.InvariantInfo);

            deviceNode = node["searchInterval", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchInterval' not specified.");
            }

            // The interval is nested as searchInterval/MicroSeconds, so both levels must be
            // present.
            deviceNode = deviceNode["MicroSeconds", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchInterval/MicroSeconds' not specified.");
            }

            search.searchInterval = new TimeDuration(Int64.Parse(deviceNode.InnerText, NumberFormatInfo.InvariantInfo));

            // Intervals below 1000 microseconds (one millisecond) are raised to 1000; for example,
            // 250 becomes 1000 and 5000 stays 5000.
            if (search.searchInterval.MicroSeconds < 1 * 1000)
            {
                search.searchInterval.MicroSeconds = 1 * 1000L;
            }

            deviceNode = node["searchMask", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchMask' not specified.");
            }

            deviceNode = deviceNode["Size", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchMask/Size' not specified.");
            }

            deviceNode = deviceNode["Width", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchMask/Size/Width' not specified.");
            }

            var maskWidth = int.Parse(deviceNode.InnerText, NumberFormatInfo.InvariantInfo);

            // Navigates again from the command node, because deviceNode now points at the Width
            // element; the outer elements are known to exist from the checks above.
            deviceNode = node["searchMask", requestNS]["Size", requestNS]["Height", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchMask/Size/Height' not specified.");
            }

            var maskHeight = int.Parse(deviceNode.InnerText, NumberFormatInfo.InvariantInfo);

            deviceNode = node["searchMask", requestNS]["Mask", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'searchMask/Mask' not specified.");
            }

            var mask = deviceNode.InnerText;

            // The mask must hold one character per cell. For example, an 8 by 8 mask needs a
            // string of length 64.
            var sizeExpected = maskWidth * maskHeight;
            if (sizeExpected != mask.Length)
            {
                throw new MethodHandlingException("'searchMask' parameters does not match: Expected length = " + sizeExpected.ToString(NumberFormatInfo.InvariantInfo) + ", actual length = " + mask.Length.ToString(NumberFormatInfo.InvariantInfo));
            }

            // The mask must be square, at most 64 wide, and its width must divide 64. Valid widths
            // are therefore 1, 2, 4, 8, 16, 32 and 64; for example, 48 fails because 64 % 48 is
            // 16.
            if (maskWidth != maskHeight || maskWidth > 64 || 64 % maskWidth > 0)
            {
                throw new MethodHandlingException("'searchMask' parameters does not match 64x64 grid: " + maskWidth.ToString(NumberFormatInfo.InvariantInfo) + ", " + maskHeight.ToString(NumberFormatInfo.InvariantInfo));
            }

            // The mask is stored only after both the length check and the grid check passed.
            search.searchMask = new ImageMask(mask, maskWidth, maskHeight);

            deviceNode = node["ignoreInitialMotion", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'ignoreInitialMotion' not specified.");
            }

            // Same bool.Parse rules as elsewhere: "true" or "false", any letter case.
            search.ignoreInitialMotion = bool.Parse(deviceNode.InnerText);

            deviceNode = node["resultMotionMaskSize", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'resultMotionMaskSize' not specified.");
            }

            // The width and height of the result mask are looked up from the resultMotionMaskSize
            // element itself; unlike the search mask, they are not checked against a grid.
            deviceNode = node["resultMotionMaskSize", requestNS]["Width", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'resultMotionMaskSize/Width' not specified.");
            }

            var resultMotionMaskSizeWidth = int.Parse(deviceNode.InnerText, NumberFormatInfo.InvariantInfo);

            deviceNode = node["resultMotionMaskSize", requestNS]["Height", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'resultMotionMaskSize/Height' not specified.");
            }

            var resultMotionMaskSizeHeight = int.Parse(deviceNode.InnerText, NumberFormatInfo.InvariantInfo);

            // The result mask size is passed through to the provider as given.
            search.resultMotionMaskSize = new Size(resultMotionMaskSizeWidth, resultMotionMaskSizeHeight);

            // The permission check comes after all parsing, so malformed input is reported before
            // a denial.
            if (_activeSTI == null || !_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICERECORDEDSMARTSEARCH", search.deviceId))
            {
                throw new MethodHandlingException("Smart Search Start not allowed");
            }

            // The provider returns the id that the cancel, status and result calls use to address
            // this search.
            var smartSearchId = _recorderEnvironment.SmartSearchProvider.StartSearch(search);
            responseWriter.WriteRaw(@"<SmartSearchStartResult>" + smartSearchId.ToString() + @"</SmartSearchStartResult>");
        }

        /// <summary>
        /// Handle request for timeline information get
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">
        /// Parameter 'deviceId' not specified.
        /// or
        /// Parameter 'timeLineInformationBeginTime' not specified.
        /// or
        /// Parameter 'timeLineInformationInterval' not specified.
        /// or
        /// Parameter 'timeLineInformationInterval/MicroSeconds' not specified.
        /// or
        /// Parameter 'timeLineInformationCount' not specified.
        /// or
        /// Parameter 'timeLineInformationCount' not greater than 0
        /// or
        /// Parameter 'timeLineInformationTypes' not specified.
        /// or
        /// Get timeline information not allowed
        /// </exception>
        private void HandleTimeLineInformationGet(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Debug trace of entry only; parameters are not logged.
            Logger.LogDebug("HandleTimeLineInformationGet");

            var deviceNode = node["deviceId", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            var deviceId = new Guid(deviceNode.InnerText);

            deviceNode = node["timeLineInformationBeginTime", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'timeLineInformationBeginTime' not specified.");
            }

            // The begin time is normalised to UTC like the other time parameters.
            var beginTime = DateTime.Parse(deviceNode.InnerText, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

            deviceNode = node["timeLineInformationInterval", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'timeLineInformationInterval' not specified.");
            }

            // Navigates again from the command node because deviceNode was reassigned; the outer
            // element is known to exist.
            deviceNode = node["timeLineInformationInterval", requestNS]["MicroSeconds", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'timeLineInformationInterval/MicroSeconds' not specified.");
            }

            var interval = Int64.Parse(deviceNode.InnerText, NumberFormatInfo.InvariantInfo);
            // The interval has the same one-millisecond floor as the smart search interval: values
            // below 1000 microseconds become 1000.
            interval = (interval < (1 * 1000)) ? 1 * 1000 : interval;

            deviceNode = node["timeLineInformationCount", requestNS];
            if (deviceNode == null)
            {
                throw new MethodHandlingException("Parameter 'timeLineInformationCount' not specified.");
            }

            var count = Int32.Parse(deviceNode.InnerText, NumberFormatInfo.InvariantInfo);

            // A zero or negative count is rejected, so each series has at least one interval.
            if (count <= 0)
            {
                throw new MethodHandlingException("Parameter 'timeLineInformationCount' <= 0.");
            }

            deviceNode = node["timeLineInformationTypes", requestNS];
            // At least one type child is required; an empty timeLineInformationTypes element is
            // treated as missing.
            if (deviceNode == null || !deviceNode.HasChildNodes)
            {
                throw new MethodHandlingException("Parameter 'timeLineInformationTypes' not specified.");
            }

            // Every child node's text is parsed as a Guid, and the types keep the order of the
            // request.
            var typeNodes = deviceNode.ChildNodes;
            var types = new Guid[typeNodes.Count];
            for (var i = 0; i < typeNodes.Count; i++)
            {
                types[i] = new Guid(typeNodes[i].InnerText);
            }

            // Same per-device-kind permission selection as the sequence queries; unknown devices
            // are denied.
            bool hasAccess = false;
            if (_activeSTI != null)
            {
                var deviceType = _recorderEnvironment.ConfigurationLookupProvider.GetDeviceTypeFromID(deviceId);
                if (deviceType != "")
                {
                    if (RegisteredDeviceType.IsCamera(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICERECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsAudioInput(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMICRECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsAudioOutput(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKERRECORDEDGETSEQUENCES", deviceId);
                    }
                    else if (RegisteredDeviceType.IsMetadata(deviceType))
                    {
                        hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMETADATARECORDEDGETSEQUENCES", deviceId);
                    }
                }
            }

            if(!hasAccess)
            {
                throw new MethodHandlingException("Get timeline information not allowed");
            }

            // One current UTC time is taken before the loop and shared by every type, so all
            // series in the response use the same reference time.
            var time = DateTime.UtcNow;
            var timelineInformation = new TimeLineInformationData[types.Length];
            for (var i = 0; i < types.Length; i++)
            {
                // One executer call per requested type; the results keep the request order.
                timelineInformation[i] = this._executer.DoGetTimeLineData(deviceId, types[i], beginTime, interval, count, time);
            }

            WriteTimeLineResponse(responseWriter, timelineInformation);
        }

        /// <summary>
        /// Writes the response for the TimeLineInformationGet method
        /// </summary>
        /// <param name="responseWriter">The XML writer to write to.</param>
        /// <param name="tliDatas">The list of time line information data objects</param>
        private void WriteTimeLineResponse(XmlWriter responseWriter, TimeLineInformationData[] tliDatas)
        {
            // Each requested type becomes one TimeLineInformationData element, in the order of the
            // array.
            responseWriter.WriteStartElement("TimeLineInformationGetResult");

            foreach (var tliData in tliDatas)
            {
                responseWriter.WriteStartElement("TimeLineInformationData");
                responseWriter.WriteElementString("DeviceId", tliData.DeviceId.ToString());
                responseWriter.WriteElementString("Type", tliData.Type.ToString());
                responseWriter.WriteElementString("BeginTime", ConvertToSoapTimeStr(tliData.BeginTime));
                responseWriter.WriteStartElement("Interval");
                // The interval is nested under Interval/MicroSeconds, mirroring how it was
                // requested.
                responseWriter.WriteElementString("MicroSeconds", tliData.Interval.ToString(CultureInfo.InvariantCulture));
                responseWriter.WriteEndElement();
                responseWriter.WriteElementString("Count", tliData.Count.ToString(CultureInfo.InvariantCulture));
                // Data is written as escaped text; its encoding is whatever the executer produced.
                responseWriter.WriteElementString("Data", tliData.Data);
                responseWriter.WriteEndElement();
            }

            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Classes used as storage for timelinedata, as it is translated into XML.
        /// </summary>
        internal sealed class TimeLineInformationData
        {
            /// <summary>
            /// Public mutable fields: the executer fills the object and the response writer reads
            /// the fields directly.
            /// </summary>
            public Guid DeviceId;
            public Guid Type;
            public DateTime BeginTime;
            public long Interval;
            public int Count;
            public string Data;

            /// <summary>
            /// Copies each argument into the matching field; the values are not validated.
            /// </summary>
            public TimeLineInformationData(Guid deviceId, Guid type, DateTime beginTime, long interval, int count, string data)
            {
                DeviceId = deviceId;
                Type = type;
                BeginTime = beginTime;
                Interval = interval;
                Count = count;
                Data = data;
            }
        }

        /// <summary>
        /// Handle request for multicast start
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <param name="responseWriter">The response writer.</param>
        /// <exception cref="MethodHandlingException">Parameter 'deviceIds' not specified.</exception>
        private void HandleMulticastStart(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Client capabilities are read first because whether a camera is accepted depends on
            // the client's privacy mask support.
            var clientCapabilities = GetClientCapabilities(node, requestNS);

            // Splits the requested ids into accepted and denied lists; a missing or empty
            // deviceIds element throws before any multicast is started.
            ParseLiveMulticastStartParams(node, requestNS, clientCapabilities.PrivacyMask, out var acceptedDeviceIds, out var deniedDeviceIds);

            var multicastInfos = new List<MulticastResult>();
            foreach (var deviceId in acceptedDeviceIds)
            {
                MulticastInfo multicastInfo = null;

                // GetEnabledIDevice may return null even for an id accepted during parsing, which
                // used GetDevice; such devices get a failed result.
                IDevice device = _recorderEnvironment.DeviceProvider.GetEnabledIDevice(deviceId);
                if (device != null)
                {
                    // A device without a multicast handler also ends with a null multicastInfo and
                    // therefore a failed result.
                    if (device.MulticastHandler != null)
                    {
                        Logger.LogDebug("{Time} SOAPCommandRequestHandler: calling MulticastHandler.MulticastStart() on device: {Device}", LoggerTimeStr(DateTime.Now), deviceId);
                        multicastInfo = device.MulticastHandler.MulticastStart();
                    }
                }

                if (multicastInfo != null)
                {
                    Logger.LogDebug("{Time} SOAPCommandRequestHandler: MulticastInfo on device: {Device} {Session}", LoggerTimeStr(DateTime.Now), deviceId, multicastInfo.MulticastSessionId);

                    // The device's privacy mask is attached using the version clamped in
                    // GetClientCapabilities (0 when the client sent none).
                    var privacyMask = new PrivacyMaskInfo(multicastInfo.PrivacyMask, clientCapabilities.PrivacyMaskVersion, false);
                    multicastInfos.Add(new MulticastResult(multicastInfo, privacyMask));
                }
                else
                {
                    // A failed result still names the device, so the client receives one entry per
                    // requested id.
                    multicastInfos.Add(MulticastResult.CreateFailedResult(deviceId));
                }
            }

            // Denied ids are appended after all accepted ones, so the response order is accepted
            // devices first and then denied devices, not the order of the request.
            foreach (Guid deviceId in deniedDeviceIds)
            {
                multicastInfos.Add(MulticastResult.CreateFailedResult(deviceId));
            }

            WriteMulticastStartResponse(responseWriter, multicastInfos);
        }

        /// <summary>
        /// Writes one MulticastInfo element per result, for both successful and failed entries.
        /// </summary>
        private static void WriteMulticastStartResponse(XmlWriter responseWriter, List<MulticastResult> multicastInfos)
        {
            responseWriter.WriteStartElement("MulticastStartResult");

            foreach (var result in multicastInfos)
            {
                var info = result.MulticastInfo;
                responseWriter.WriteStartElement("MulticastInfo");
                responseWriter.WriteElementString("DeviceId", info.DeviceId.ToString());
                // A missing multicast address is written as an empty element rather than being
                // left out.
                responseWriter.WriteElementString("IPAddress", info.MulticastAddress != null ? info.MulticastAddress.ToString() : string.Empty);
                responseWriter.WriteElementString("ServerPort", info.MulticastServerPort.ToString(CultureInfo.InvariantCulture));
                responseWriter.WriteElementString("ClientPort", info.MulticastClientPort.ToString(CultureInfo.InvariantCulture));
                responseWriter.WriteStartElement("KeepAliveInterval");
                // The connection timeout is published under KeepAliveInterval/MicroSeconds.
                responseWriter.WriteElementString("MicroSeconds", info.ConnectionTimeOut.ToString(CultureInfo.InvariantCulture));
                responseWriter.WriteEndElement();
                // Encrypted and Success use "1" and "0" rather than the SOAP boolean strings used
                // elsewhere in this class.
                responseWriter.WriteElementString("Encrypted", info.Encrypted ? "1" : "0");
                responseWriter.WriteElementString("MulticastSessionId", info.MulticastSessionId.ToString());
                responseWriter.WriteElementString("SSRC", info.SSRC.ToString(CultureInfo.InvariantCulture));

                // The privacy mask text and version come from the result object, which is filled
                // for failed results as well.
                var privacyMask = result.PrivacyMask;
                responseWriter.WriteElementString("PrivacyMask", privacyMask.Mask);
                responseWriter.WriteElementString("PrivacyMaskVersion", privacyMask.Version.ToString(CultureInfo.InvariantCulture));

                responseWriter.WriteElementString("Success", info.Success ? "1" : "0");

                responseWriter.WriteEndElement();
            }

            responseWriter.WriteEndElement();
        }

        /// <summary>
        /// Handle request for multicast continue
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">Parameter 'multicastSessionIds' not specified.</exception>
        /// <exception cref="MethodHandlingException">Unknown session used for Multicast Continue: guid</exception>
        private void HandleMulticastContinue(XmlNode node, string requestNS)
        {
            // Every session id is parsed before any of them is processed, so a malformed id
            // rejects the whole request.
            ParseLiveMulticastContinueStopParams(node, requestNS, out var multicastSessionIds);

            foreach (Guid multicastSessionId in multicastSessionIds)
            {
                // The live multicast processor maps each session id back to the device that owns
                // it.
                if (_recorderEnvironment.LiveMulticastProcessor.GetDeviceIdBySessionId(multicastSessionId, out var deviceId))
                {
                    IDevice device = _recorderEnvironment.DeviceProvider.GetEnabledIDevice(deviceId);
                    // A disabled device or one without a multicast handler is skipped silently,
                    // and the request still succeeds.
                    if (device != null && device.MulticastHandler != null)
                    {
                        Logger.LogDebug("{Time} SOAPCommandRequestHandler: calling MulticastHandler.MulticastContinue on device: {Device}, session: {Session}", LoggerTimeStr(DateTime.Now), deviceId, multicastSessionId);
                        device.MulticastHandler.MulticastContinue(multicastSessionId);
                    }
                }
                else
                {
                    Logger.LogDebug("{Time} SOAPCommandRequestHandler: MulticastContinue on unregistred session: {Session}", LoggerTimeStr(DateTime.Now), multicastSessionId);
                    // An unknown session id aborts the loop with an error; sessions listed before
                    // it have already been continued.
                    throw new MethodHandlingException("Unknown session used for Multicast Continue: " + multicastSessionId);
                }
            }
        }

        /// <summary>
        /// Handle request for multicast stop
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="requestNS">The request namespace.</param>
        /// <exception cref="MethodHandlingException">Parameter 'multicastSessionIds' not specified.</exception>
        private void HandleMulticastStop(XmlNode node, string requestNS)
        {
            ParseLiveMulticastContinueStopParams(node, requestNS, out var multicastSessionIds);

            foreach (Guid multicastSessionId in multicastSessionIds)
            {
                // Sessions are resolved to devices the same way as for continue.
                if (_recorderEnvironment.LiveMulticastProcessor.GetDeviceIdBySessionId(multicastSessionId, out var deviceId))
                {
                    IDevice device = _recorderEnvironment.DeviceProvider.GetEnabledIDevice(deviceId);
                    if (device != null && device.MulticastHandler != null)
                    {
                        Logger.LogDebug("{Time} SOAPCommandRequestHandler: calling MulticastHandler.MulticastStop on device: {DeviceId}, session {Session}", LoggerTimeStr(DateTime.Now), deviceId, multicastSessionId);
                        device.MulticastHandler.MulticastStop(multicastSessionId);
                    }
                }
                else
                {
                    // Unlike continue, an unknown session is only logged, so stop never fails
                    // because of an ids that is no longer registered.
                    Logger.LogDebug("{Time} SOAPCommandRequestHandler: MulticastStop on unregistred session: {Session}", LoggerTimeStr(DateTime.Now), multicastSessionId);
                }
            }
        }

        /// <summary>
        /// Formats a time as hours, minutes, seconds and milliseconds with the invariant culture;
        /// for example 14:05:09.007. Used only as a log prefix.
        /// </summary>
        private static string LoggerTimeStr(DateTime dateTime)
        {
            return FormattableString.Invariant($"{dateTime:HH:mm:ss.fff}");
        }

        /// <summary>
        /// Reads the optional clientCapabilities element. A missing or empty element yields no
        /// privacy mask support and version 0.
        /// </summary>
        internal static ClientCapabilities GetClientCapabilities(XmlNode node, string requestNS)
        {
            var clientCapabilitiesNode = node["clientCapabilities", requestNS];
            if (clientCapabilitiesNode == null || !clientCapabilitiesNode.HasChildNodes)
            {
                // Default for optional client capabilities node
                return new ClientCapabilities(false, 0);
            }

            // Extract privacy mask from client capabilities
            XmlElement clientPrivacyMaskNode = clientCapabilitiesNode["PrivacyMask", requestNS];
            bool clientPrivacyMask = false;
            if (clientPrivacyMaskNode != null)
            {
                // Read with bool.Parse, so only "true" or "false" (any letter case) are accepted.
                clientPrivacyMask = bool.Parse(clientPrivacyMaskNode.InnerText);
            }

            // Extract privacy mask version from client capabilities
            XmlElement clientPrivacyMaskVersionNode = clientCapabilitiesNode["PrivacyMaskVersion", requestNS];
            int clientPrivacyMaskVersion = 0;
            if (clientPrivacyMaskVersionNode != null)
            {
                // Note: Setting of privacy mask version might not support all, or any, versions client prefer
                // and defaulting to preferred or zero version depending on support
                clientPrivacyMaskVersion = Int32.Parse(clientPrivacyMaskVersionNode.InnerText, CultureInfo.InvariantCulture);
                // Clamps the requested version into the supported range. If, for example,
                // FirstVersion were 1 and LatestVersion 2, a request of 5 would become 2 and 0
                // would become 1; when the element is absent the version stays 0 without clamping.
                clientPrivacyMaskVersion = Math.Min(Math.Max(PrivacyMaskTransportConverter.FirstVersion, clientPrivacyMaskVersion)
                    , PrivacyMaskTransportConverter.LatestVersion);
            }

            return new ClientCapabilities(clientPrivacyMask, clientPrivacyMaskVersion);
        }

        /// <summary>
        /// An immutable pair of what the client declared: whether it handles privacy masks, and
        /// which mask format version to send it.
        /// </summary>
        internal sealed class ClientCapabilities
        {
            /// <summary>
            /// The setters are private, so the values are fixed once the constructor has run.
            /// </summary>
            public bool PrivacyMask { get; private set;  }
            public int PrivacyMaskVersion { get; private set; }

            public ClientCapabilities(bool privacyMask, int privacyMaskVersion)
            {
                PrivacyMask = privacyMask;
                PrivacyMaskVersion = privacyMaskVersion;
            }
        }

        /// <summary>
        /// Every listed id ends up in exactly one of the two output arrays; only a missing or empty
        /// deviceIds element aborts the whole call.
        /// </summary>
        private void ParseLiveMulticastStartParams(XmlNode node, string requestNS, bool clientCapabilitiesPrivacyMask,
            out Guid[] acceptedDeviceIds, out Guid[] deniedDeviceIds)
        {
            var deviceIds = node["deviceIds", requestNS];
            if (deviceIds == null || !deviceIds.HasChildNodes)
            {
                throw new MethodHandlingException("Parameter 'deviceIds' not specified.");
            }

            var deviceIdNodes = deviceIds.ChildNodes;
            var acceptedIds = new List<Guid>();
            var deniedIds = new List<Guid>();
            foreach (XmlNode deviceIdNode in deviceIdNodes)
            {
                // A malformed id throws FormatException and aborts the whole request, including
                // ids already classified.
                Guid deviceId = new Guid(deviceIdNode.InnerText);
                
                // GetDevice is used here, so disabled devices can still pass the permission check
                // and then fail later when the enabled device is requested.
                IDevice device = _recorderEnvironment.DeviceProvider.GetDevice(deviceId);
                var hasAccess = false;
                if (device != null && _activeSTI != null)
                {
                    // The device kind selects the live-view permission: camera, microphone,
                    // speaker and metadata each have their own. All and Hardware never get access.
                    DeviceTypeEnum deviceType = RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType);
                    switch (deviceType)
                    {
                        case DeviceTypeEnum.Camera:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICELIVEVIEW", deviceId);
                            break;

                        case DeviceTypeEnum.Microphone:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMICLIVEVIEW", deviceId);
                            break;

                        case DeviceTypeEnum.Speaker:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKERLIVEVIEW", deviceId);
                            break;

                        case DeviceTypeEnum.Metadata:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMETADATALIVEVIEW", deviceId);
                            break;

                        case DeviceTypeEnum.All:
                        case DeviceTypeEnum.Hardware:
                            break;
                    }

                    // A camera with a defined privacy mask is denied to clients that did not
                    // declare privacy mask support, so unmasked video is not multicast to them.
                    if (hasAccess && deviceType == DeviceTypeEnum.Camera && device.PrivacyMaskHandler.ActivePrivacyMask.IsMaskDefined && !clientCapabilitiesPrivacyMask)
                    {
                        // Check if client privacy mask capability is not supported, then deny multicast start.
                        hasAccess = false;
                    }
                }

                // A null device or a null token leaves hasAccess false and puts the id on the
                // denied list.
                if (hasAccess)
                {
                    acceptedIds.Add(deviceId);
                }
                else
                {
                    deniedIds.Add(deviceId);
                }
            }

            acceptedDeviceIds = acceptedIds.ToArray();
            deniedDeviceIds = deniedIds.ToArray();
        }

        /// <summary>
        /// Converts every child of multicastSessionIds into a Guid; a missing or empty element
        /// throws MethodHandlingException.
        /// </summary>
        private static void ParseLiveMulticastContinueStopParams(XmlNode node, string requestNS, out Guid[] multicastSessionIds)
        {
            var multicastSessionIdNode = node["multicastSessionIds", requestNS];
            if (multicastSessionIdNode == null || !multicastSessionIdNode.HasChildNodes)
            {
                throw new MethodHandlingException("Parameter 'multicastSessionIds' not specified.");
            }

            var sessionIdNodes = multicastSessionIdNode.ChildNodes;

            var acceptedIds = new List<Guid>();
            foreach (XmlNode sessionIdNode in sessionIdNodes)
            {
                // Malformed session id text throws FormatException before any session is touched.
                Guid sessionId = new Guid(sessionIdNode.InnerText);
                acceptedIds.Add(sessionId);
            }

            multicastSessionIds = acceptedIds.ToArray();
        }

        private void HandleIsManualRecording(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Takes a list of device ids and answers each one separately.
            var deviceIds = node["deviceIds", requestNS];
            if (deviceIds == null || !deviceIds.HasChildNodes)
            {
                throw new MethodHandlingException("Parameter 'deviceIds' not specified.");
            }

            var deviceIdNodes = deviceIds.ChildNodes;
            // The result element is opened before the loop, with one ManualRecordingInfo child per
            // requested id.
            responseWriter.WriteStartElement("IsManualRecordingResult");

            foreach (XmlNode deviceIdNode in deviceIdNodes)
            {
                var deviceId = new Guid(deviceIdNode.InnerText);
                // Only started devices are asked; a missing or stopped device is reported as not
                // recording rather than as an error.
                var device = _recorderEnvironment.DeviceProvider.GetStartedIDevice(deviceId);
                bool isManualRecording = false;
                // Will just say no if device not found or not started.
                if(device != null)
                {
                    isManualRecording = device.IsManualRecording;
                }
                responseWriter.WriteStartElement("ManualRecordingInfo");
                responseWriter.WriteElementString("DeviceId", deviceId.ToString());
                responseWriter.WriteElementString("IsManualRecording", ConvertToSoapBoolStr(isManualRecording));
                responseWriter.WriteEndElement();
            }
            responseWriter.WriteEndElement();
        }

        private void HandleStartManualRecording(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // One start time is taken before parsing, so every device in the request is started
            // with the same timestamp.
            var startTime = System.DateTime.UtcNow;
            var deviceIds = node["deviceIds", requestNS];
            if (deviceIds == null || !deviceIds.HasChildNodes)
            {
                throw new MethodHandlingException("Parameter 'deviceIds' not specified.");
            }

            var deviceIdNodes = deviceIds.ChildNodes;
            responseWriter.WriteStartElement("StartManualRecordingResult");

            foreach (XmlNode deviceIdNode in deviceIdNodes)
            {
                // Result codes per device: 0 success, 1 device not found or not started, 2
                // permission denied, 3 manual recording could not be started.
                string resultCode = "0";
                string message = "Success";
                var deviceId = new Guid(deviceIdNode.InnerText);
                var device = _recorderEnvironment.DeviceProvider.GetStartedIDevice(deviceId);
                if (device == null)
                {
                    resultCode = "1";
                    message = "Device not found or not started.";
                }

                var hasAccess = false;
                if (device != null && _activeSTI != null)
                {
                    // The permission is chosen by device kind, with separate start permissions for
                    // cameras, microphones, speakers and metadata; All and Hardware leave
                    // hasAccess false.
                    DeviceTypeEnum deviceType = RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType);
                    switch (deviceType)
                    {
                        case DeviceTypeEnum.Camera:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMANUALRECORDINGSTART", deviceId);
                            break;

                        case DeviceTypeEnum.Microphone:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMICMANUALRECORDINGSTART", deviceId);
                            break;

                        case DeviceTypeEnum.Speaker:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKERMANUALRECORDINGSTART", deviceId);
                            break;

                        case DeviceTypeEnum.Metadata:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMETADATAMANUALRECORDINGSTART", deviceId);
                            break;

                        case DeviceTypeEnum.All:
                        case DeviceTypeEnum.Hardware:
                            break;
                    }

                    if (!hasAccess)
                    {
                        resultCode = "2";
                        message = "Start Manual Recording not allowed.";
                    }
                    else
                    {
                        // The manual recording timeout is looked up per device from configuration.
                        var manualRecordingTimeOutSec = _recorderEnvironment.ConfigurationLookupProvider.FindManualRecordingTimeoutSec(deviceId);
                        // A false result means no new manual recording was started for this
                        // device, which is reported as code 3 and is not audited.
                        var newStart = device.ManualRecordingHandler.StartManualRecording(manualRecordingTimeOutSec, startTime);
                        if (!newStart)
                        {
                            resultCode = "3";
                            message = "Could not start manual recording.";
                        }
                        else
                        {
                            // audit log
                            var auditLogEntry = LogEntryAuditFactory.AuditManualRecordingStarted(deviceId, device.Name,
                                                            LogManagerBase.RegisteredDeviceTypeToResourceType(device.DeviceType),
                                                            RecorderInfo.DisplayName,
                                                            _activeSTI.Identity.DomainAccountName, _remoteIpAddress);
                            // Successful starts are recorded twice: once as an entry in the log
                            // manager, and once through the audit and system logger below. Both
                            // carry the caller's account name and origin address.
                            _recorderEnvironment.LogManager.AddLogEntry(auditLogEntry);

                            // The last argument is a lambda, so the log definition is only fetched
                            // if the logger asks for it.
                            _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditManualRecordingStarted,
                                deviceId,
                                device.Name,
                                RecorderInfo.DisplayName,
                                LogManagerBase.RegisteredDeviceTypeToResourceType(device.DeviceType),
                                SourceType.Device,
                                _remoteIpAddress,
                                _activeSTI.Identity.DomainAccountName,
                                AuditType.DeviceOutput,
                                AccessGranted.Granted,
                                () => LogDefinitions.AuditManualRecordingStarted);
                        }
                    }
                }
                // Each device gets its own ManualRecordingResult, so one failure does not stop the
                // others.
                responseWriter.WriteStartElement("ManualRecordingResult");
                responseWriter.WriteElementString("DeviceId", deviceId.ToString());
                responseWriter.WriteElementString("ResultCode", resultCode);
                responseWriter.WriteElementString("Message", message);
                responseWriter.WriteEndElement();
            }
            responseWriter.WriteEndElement();
        }

        private void HandleStopManualRecording(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // As with start, a single stop time taken up front is shared by all devices in the
            // request.
            var stopTime = System.DateTime.UtcNow;
            var deviceIds = node["deviceIds", requestNS];
            if (deviceIds == null || !deviceIds.HasChildNodes)
            {
                throw new MethodHandlingException("Parameter 'deviceIds' not specified.");
            }

            var deviceIdNodes = deviceIds.ChildNodes;
            responseWriter.WriteStartElement("StopManualRecordingResult");

            foreach (XmlNode deviceIdNode in deviceIdNodes)
            {
                // Uses the same result codes as start, except that there is no code 3 for stop.
                string resultCode = "0";
                string message = "Success";
                var deviceId = new Guid(deviceIdNode.InnerText);
                var device = _recorderEnvironment.DeviceProvider.GetStartedIDevice(deviceId);
                if (device == null)
                {
                    resultCode = "1";
                    message = "Device not found or not started.";
                }

                var hasAccess = false;
                if (device != null && _activeSTI != null)
                {
                    // Separate stop permissions per device kind, mirroring the start permissions.
                    DeviceTypeEnum deviceType = RegisteredDeviceType.GetDeviceTypeEnum(device.DeviceType);
                    switch (deviceType)
                    {
                        case DeviceTypeEnum.Camera:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMANUALRECORDINGSTOP", deviceId);
                            break;

                        case DeviceTypeEnum.Microphone:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMICMANUALRECORDINGSTOP", deviceId);
                            break;

                        case DeviceTypeEnum.Speaker:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKERMANUALRECORDINGSTOP", deviceId);
                            break;

                        case DeviceTypeEnum.Metadata:
                            hasAccess = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEMETADATAMANUALRECORDINGSTOP", deviceId);
                            break;

                        case DeviceTypeEnum.All:
                        case DeviceTypeEnum.Hardware:
                            break;
                    }

                    if (!hasAccess)
                    {
                        resultCode = "2";
                        message = "Stop Manual Recording not allowed.";
                    }
                    else
                    {
                        // Stopping has no success flag, so every permitted stop is counted as a
                        // success and audited.
                        device.ManualRecordingHandler.StopManualRecording(stopTime);
                        
                        // audit log
                        var auditLogEntry = LogEntryAuditFactory.AuditManualRecordingStopped(deviceId, device.Name,
                                                        LogManagerBase.RegisteredDeviceTypeToResourceType(device.DeviceType),
                                                        RecorderInfo.DisplayName,
                                                        _activeSTI.Identity.DomainAccountName, _remoteIpAddress);
                        // Audited through both the log manager and the audit and system logger,
                        // like a start.
                        _recorderEnvironment.LogManager.AddLogEntry(auditLogEntry);

                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditManualRecordingStopped,
                            deviceId,
                            device.Name,
                            RecorderInfo.DisplayName,
                            LogManagerBase.RegisteredDeviceTypeToResourceType(device.DeviceType),
                            SourceType.Device,
                            _remoteIpAddress,
                            _activeSTI.Identity.DomainAccountName,
                            AuditType.DeviceOutput,
                            AccessGranted.Granted,
                            () => LogDefinitions.AuditManualRecordingStopped);
                    }
                }

                responseWriter.WriteStartElement("ManualRecordingResult");
                responseWriter.WriteElementString("DeviceId", deviceId.ToString());
                responseWriter.WriteElementString("ResultCode", resultCode);
                responseWriter.WriteElementString("Message", message);
                responseWriter.WriteEndElement();
            }
            responseWriter.WriteEndElement();
        }

        private void HandleGetRetentionTimeLimit(XmlNode node, string requestNS, XmlWriter responseWriter)
        {
            // Takes one deviceId, unlike the list-based manual-recording commands.
            var deviceIds = node["deviceId", requestNS];
            if (deviceIds == null)
            {
                throw new MethodHandlingException("Parameter 'deviceId' not specified.");
            }

            // DateTime.MinValue is the value reported when no earliest media time is read, for
            // example when the device is not found or is an edge-storage device that is not
            // available.
            DateTime dbStartTime = DateTime.MinValue;
            string resultCode = "0";
            string message = "Success";
            // The result element is opened before the device lookup, so it is written for both
            // outcomes.
            responseWriter.WriteStartElement("GetRetentionTimeLimitResult");
            var deviceId = new Guid(deviceIds.InnerText);
            var device = _recorderEnvironment.DeviceProvider.GetStartedIDevice(deviceId);
            if (device == null)
            {
                resultCode = "1";
                message = "Device not found or not started.";
            }
            else // should be found and started
            {
                // for Edge Storage Playback cameras should be IsStarted too and not disconnected
                if (!device.EdgeStoragePlayback || device.IsStarted && !device.IsConnectionBroken)
                {
                    // The reader is asked for an array holding one default-valued media type, and
                    // the using block disposes it once the earliest time has been read.
                    using (var reader = device.BrowseMediaFactory.GetMediaStorageReader(new RequestMediaDataType[1]))
                    {
                        // The earliest stored media time is reported as the retention limit for
                        // this device.
                        dbStartTime = reader.FindEarliestMediaTime();
                    }
                }
            }
            responseWriter.WriteElementString("DeviceId", deviceId.ToString());
            // The time is formatted with ConvertToSoapTimeStr, including the MinValue case.
            responseWriter.WriteElementString("RetentionTimeLimit", ConvertToSoapTimeStr(dbStartTime));
            responseWriter.WriteElementString("ResultCode", resultCode);
            responseWriter.WriteElementString("Message", message);
            responseWriter.WriteEndElement();
        }
    }
}
