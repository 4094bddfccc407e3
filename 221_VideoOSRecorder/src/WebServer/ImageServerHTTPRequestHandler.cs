/*
 * Serves one client connection for a speaker-audio protocol carried over HTTP. The single query
 * parameter in the request target names the method, and the body is either an XML `methodcall`
 * element or raw bytes. A `connect` call stores the caller's security token, and every other
 * method is refused with 403 until that has happened. `initialize` records the devices the user
 * may speak to, `beginspeak` reserves speakers under this handler's instance id and fills the
 * current-device list, and `speak` sends each raw body as a frame to those devices. `endspeak`,
 * `uninitialize`, a new `beginspeak` and `Stop` release the reservations and write an "ended"
 * audit entry. Each handler returns an `HttpResult`, which `WriteHttpResponse` turns into a status
 * line and an optional `methodresponse` XML body.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Common.Integration.Security;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.Recorder.WebServer
{

    /// <summary>
    /// One instance belongs to one connection. Its token, device lists and reservations carry over
    /// from one request to the next, which is why keep-alive is forced on every request.
    /// </summary>
    internal sealed class ImageServerHTTPRequestHandler : IRequestHandler
    {
        /// <summary>
        /// Internal status values that `WriteHttpResponse` maps to a numeric code and a reason
        /// phrase. Any value it does not map is sent as 500.
        /// </summary>
        private enum HttpCodes
        {
            Code_200_OK,
            Code_400_BadRequest,
            Code_401_Unauthorized,      // Identity is not known
            Code_403_Forbidden,         // Not allowed for user
            Code_409_Conflict,          // Some devices have other problem (or all)
            Code_500_InternalServerError,
            Code_503_ServiceUnavailable,// In connect this defines it's possible to retry connection
        }

        IWebConnection _connection;
        IRecorderEnvironment _recorderEnvironment;
        private volatile bool _stopped;
        /// <summary>
        /// Owner key for speaker reservations. The same id is passed to `ReserveReservation`,
        /// `SendFrame` and `ReleaseReservation`, so every reservation this handler makes can be
        /// sent through and released only under it.
        /// </summary>
        private Guid _InstanceId = Guid.NewGuid();
        /// <summary>
        /// Assigned by every `connect` call. While it is non-null, the other methods are
        /// dispatched; while it is null, they get 403 and the connection is closed.
        /// </summary>
        private SecurityToken _activeSTI = null;
        /// <summary>
        /// Devices accepted by the latest `initialize`. It is cleared at the start of each
        /// `initialize` and by `uninitialize`, and it is what `IsHandlerForDevice` answers from.
        /// </summary>
        private List<Guid> _deviceListFull = new List<Guid>();
        /// <summary>
        /// Devices currently reserved by `beginspeak`. Each entry holds a reservation under
        /// `_InstanceId` until `ClearCurrentList` or the no-access path in `HandleSpeak` releases
        /// it.
        /// </summary>
        private List<DeviceInfo> _deviceListCurrent = new List<DeviceInfo>();

        /// <summary>
        /// Builds the default trace, which reads its on/off switches from the registry, and
        /// delegates to the main constructor.
        /// </summary>
        public ImageServerHTTPRequestHandler(IWebConnection connection, IRecorderEnvironment recorderEnviroment)
            : this(connection, new ConnectionTrace(Telemetry.ProcessLoggerFactoryInstance.CreateLogger("ImageServerHttpTrace")), recorderEnviroment)
        { }


        /// <summary>
        /// Tracing is configured on the connection here, before any request is handled, so that the
        /// first request line and headers can already be traced.
        /// </summary>
        public ImageServerHTTPRequestHandler(IWebConnection connection, IWebConnectionTrace connectiontrace, IRecorderEnvironment recorderEnviroment)
        {
            _recorderEnvironment = recorderEnviroment;
            _connection = connection;
            _connection.ConfigureTracing(connectiontrace);
        }

        /// <summary>
        /// Parses the request line, reads the headers, reads the body and parses it if it is XML.
        /// It then dispatches on the method name, writes the response and closes the connection
        /// when the result asks for it. Each step reads from the same reader, so the order must
        /// stay: request line, then headers, then body.
        /// </summary>
        public void HandleRequest(IWebRequestReader requestReader)
        {
            if (requestReader == null)
            {
                throw new ArgumentNullException("requestReader");
            }
            if (_stopped)
            {
                throw new InvalidOperationException("Request handler has been stopped");
            }
            // Keeps the connection open between calls, because `connect`, `initialize`,
            // `beginspeak` and `speak` depend on state left by earlier requests on the same
            // connection.
            _connection.ForceKeepAlive();
            try
            {
                string requestLine = requestReader.RequestLine;
                string methodName = "";
                // Take "POST /x?m=BeginSpeak HTTP/1.1": it splits into three parts, the target
                // splits on '=' into "/x?m" and "BeginSpeak", and the method name becomes
                // "beginspeak". A target with no '=', several '=' or an empty value leaves the
                // method name empty, and that ends in 400 (connected) or 403 (not connected).
                string[] splitRequestLine = requestLine.Split(new char[] { ' ' });
                if (splitRequestLine.Length == 3)
                {
                    // The method name is the value of the single query parameter in the request target
                    string[] split = splitRequestLine[1].Split(new char[] { '=' });
                    if (split.Length == 2 && split[1].Length > 0)
                    {
                        methodName = NormalizeMethodName(split[1]);
                    }
                }

                // Headers are read only after the request line has been taken, and they must be in
                // place before tracing, the 100-continue check and the Content-Length lookup.
                requestReader.ReadMessageHeaders();
                _connection.TraceWriteHttpRequest(requestLine, requestReader.MessageHeaders);

                // Runs before the body is read, so a client that waits for permission before
                // sending its body gets that permission before the read below blocks on it.
                _connection.CheckAndWrite100Continue(requestReader.MessageHeaders);

                // get X-RequestId header value
                string requestID = requestReader.MessageHeaders["X-RequestId"];

                int contentLength = 0;
                // Returns null and a length of 0 when there is no Content-Length header. It
                // returns an empty array for a length of 0, and otherwise exactly `contentLength`
                // bytes.
                byte[] content = GetContentData(requestReader, out contentLength);

                XmlElement requestXml = null;
                // With no body, `requestXml` stays null. The handlers that read XML (`connect`,
                // `initialize`, `beginspeak`) then fail on it, and the catch below turns that
                // failure into 400.
                if (contentLength > 0)
                {
                    string contentType = requestReader.MessageHeaders["Content-Type"];

                    // An ordinal substring match, so a type such as "text/xml; charset=utf-8" is
                    // also accepted.
                    if (contentType.IndexOf("text/xml", StringComparison.Ordinal) > -1)
                    {
                        _connection.TraceWriteHttpRequestBody(content, HttpContentType.TextXml);
                        using (MemoryStream stream = new MemoryStream(content))
                        {
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.Load(stream);
                            // Only a root element named `methodcall` is taken. Any other root
                            // leaves `requestXml` null, and XML handlers later fail with 400.
                            requestXml = xmlDoc["methodcall"];
                        }
                    }
                    else if (contentType.IndexOf("application/x-genericbytedata-octet-stream", StringComparison.Ordinal) > -1)
                    {
                        // A raw byte body is only traced here. Only the `speak` handler uses it,
                        // as an audio frame.
                        _connection.TraceWriteHttpRequestBody(content, HttpContentType.Raw);
                    }
                    else
                    {
                        throw new WebHttpException(400, "Bad Request");
                    }
                }

                // Handle method call
                ImageServerHTTPRequestHandler.HttpResult result = null;

                // `connect` is the only method allowed before a token is held. It is checked first
                // so that a client can connect again on the same connection.
                if (methodName.Equals("connect"))
                {
                    result = HandleConnect(requestXml);
                }
                else if (_activeSTI != null)
                {
                    switch (methodName)
                    {
                        case ("initialize"):
                            result = HandleInitialize(requestXml);
                            break;
                        case ("uninitialize"):
                            result = HandleUninitialize();
                            break;
                        case ("beginspeak"):
                            result = HandleBeginSpeak(requestXml);
                            break;
                        case ("endspeak"):
                            result = HandleEndSpeak();
                            break;
                        case ("speak"):
                            result = HandleSpeak(content);
                            break;
                        default:
                            throw new WebHttpException(400, "Bad Request");
                    }
                }
                else
                {
                    // No connection
                    result = new HttpResult(HttpCodes.Code_403_Forbidden, string.Empty, null, 0, 0, true);
                }

                // The response is written before `SignalClose`, so the client still receives the
                // error that caused the close.
                WriteHttpResponse(result, requestID, methodName);
                if (result.Shutdown)
                {
                    _connection.SignalClose();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw new WebHttpException(400, "Bad Request");
            }
        }

        /// <summary>
        /// Invariant lower-casing makes method names case-insensitive, so "BeginSpeak" and
        /// "BEGINSPEAK" both match the lower-case cases in the dispatch.
        /// </summary>
        private static string NormalizeMethodName(string methodName)
        {
            return methodName.ToLower(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A Content-Length value that is not a number makes `Convert.ToInt32` throw, and the
        /// caller reports that as 400. A negative length is rejected outright.
        /// </summary>
        private static byte[] GetContentData(IWebRequestReader requestReader, out int contentLength)
        {
            contentLength = 0;
            byte[] content = null;
            if (requestReader.MessageHeaders.ContainsKey("Content-Length"))
            {
                contentLength =
                    Convert.ToInt32(
                        requestReader.MessageHeaders["Content-Length"], CultureInfo.InvariantCulture);
                if (contentLength < 0)
                {
                    throw new WebHttpException(400, "Content-Length is not valid");
                }
                if (contentLength > 0)
                {
                    // Grow the buffer with the bytes actually received rather than the announced length
                    byte[] chunk = new byte[Math.Min(contentLength, 81920)];
                    using (MemoryStream stream = new MemoryStream())
                    {
                        int totalRead = 0;
                        do
                        {
                            int bytesRead = requestReader.ReadBytes(chunk, 0, Math.Min(chunk.Length, contentLength - totalRead));
                            // A read of zero bytes means the stream ended before the announced
                            // length arrived. The request is rejected rather than looping for
                            // ever.
                            if (bytesRead == 0)
                            {
                                throw new WebHttpException(400, "Content-Length is not valid");
                            }
                            stream.Write(chunk, 0, bytesRead);
                            totalRead += bytesRead;
                        }
                        while (totalRead < contentLength);
                        // The result holds only the bytes actually read, which the loop guarantees
                        // equal `contentLength`.
                        content = stream.ToArray();
                    }
                }
                else
                {
                    content = new byte[0];
                }
            }
            return content;
        }

        #region IRequestHandler - Members

        /// <summary>
        /// Marks the handler stopped, so any later `HandleRequest` throws. It then releases every
        /// current reservation and writes the "ended" audit entries.
        /// </summary>
        public void Stop(bool waitForTermination)
        {
            _stopped = true;
            ClearCurrentList();
        }
        /// <summary>
        /// True for any device accepted by the latest `initialize`, whether or not `beginspeak` has
        /// reserved it.
        /// </summary>
        public bool IsHandlerForDevice(Guid idDevice)
        {
            if(_deviceListFull.Contains(idDevice))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Does nothing. Reservations are released only through `Stop`, `uninitialize`, `endspeak`,
        /// a new `beginspeak`, or a lost permission during `speak`.
        /// </summary>
        public void Close()
        {

        }

        /// <summary>
        /// Reads the token from the `token` child of `methodcall`. With no body, or with no `token`
        /// element, the lookup throws and the request ends as 400. Every outcome except
        /// "unavailable" closes the connection after the response.
        /// </summary>
        private HttpResult HandleConnect(XmlElement methodcall)
        {
            string tokenString = methodcall["token"].InnerText;

            TokenStatus tokenStatus;
            _activeSTI = _recorderEnvironment.SecurityProvider.GetSecurityToken(tokenString, out tokenStatus);
            switch (tokenStatus)
            {
                case (TokenStatus.Ok):
                    // A valid token is accepted only when it is a management client token or
                    // carries the client-login application permission. Otherwise the reply is the
                    // same as for an invalid token.
                    if (_activeSTI.ManagementClientToken || _recorderEnvironment.SecurityProvider.HasApplicationPermission(_activeSTI, "APPLICATIONACCESSCLIENTLOGIN"))
                    {
                        return new HttpResult(HttpCodes.Code_200_OK, string.Empty);
                    }
                    return new HttpResult(HttpCodes.Code_403_Forbidden, string.Empty, null, 20001, TokenSubErrorCodes.TokenInvalid, true);
                // Authorization error.
                case (TokenStatus.Invalid):
                    return new HttpResult(HttpCodes.Code_403_Forbidden, string.Empty, null, 20001, TokenSubErrorCodes.TokenInvalid, true);
                case (TokenStatus.Expired):
                    return new HttpResult(HttpCodes.Code_403_Forbidden, string.Empty, null, 20001, TokenSubErrorCodes.TokenExpired, true);
                case (TokenStatus.Unavailable):
                    // Token service unavailable: the reply is 503 with a Retry-After of 10, and it
                    // does not close the connection, so the client may try `connect` again on it.
                    return new HttpResult(HttpCodes.Code_503_ServiceUnavailable, string.Empty, WebConnection.HttpHeaderRetryAfter, "10", 20001, TokenSubErrorCodes.TokenUnavailable);
            }
            // Reached only for a token status not listed above. The reply is 500, and the
            // connection is closed.
            return new HttpResult(HttpCodes.Code_500_InternalServerError, string.Empty, null, 0, 0, true);
        }
        /// <summary>
        /// Only the action "speak" is accepted, with exact case; any other action gives 400. The
        /// device list is cleared first, so a call that fails partway leaves only the devices
        /// accepted before the failure.
        /// </summary>
        private HttpResult HandleInitialize(XmlElement methodcall)
        {
            _deviceListFull.Clear();

            List<Guid> noUserAccess = new List<Guid>();

            string action = methodcall["action"].InnerText;

            if (action == "speak")
            {
                XmlElement devicesXmlElement = methodcall["devices"];
                foreach (XmlElement deviceElement in devicesXmlElement)
                {
                    // Each device element needs an `id` child holding a GUID. If it is missing or
                    // malformed, the request fails as 400.
                    Guid deviceId = new Guid(deviceElement["id"].InnerText);

                    bool hasAccessToDevice;
                    // Three outcomes. If allowed, the device is kept. If refused while the user
                    // still has access to the device, the reply is 403 and the connection closes
                    // at once. If refused with no access at all, the device is only collected for
                    // the 409 list.
                    if (_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKCONTROL", deviceId, out hasAccessToDevice))
                        _deviceListFull.Add(deviceId);
                    else
                    {
                        if (hasAccessToDevice)
                            return new HttpResult(HttpCodes.Code_403_Forbidden, string.Empty, null, 0, 0, true);
                        noUserAccess.Add(deviceId);
                    }

                }
                // For example, with devices A and C allowed and B with no access, the list holds A
                // and C, and the reply is 409 with one entry for B giving "Insufficient user
                // rights".
                if (noUserAccess.Count == 0)
                {
                    return new HttpResult(HttpCodes.Code_200_OK, string.Empty);
                }
                string devices = "";
                devices += "<devices>";
                foreach (Guid deviceId in noUserAccess)
                {
                    devices += "<device>";
                    devices += "<id>" + deviceId.ToString() + "</id>";
                    devices += "<success>no</success>";
                    devices += "<errorreason>Insufficient user rights</errorreason>";
                    devices += "</device>";
                }
                devices += "</devices>";

                return new HttpResult(HttpCodes.Code_409_Conflict, devices);
            }
            return new HttpResult(HttpCodes.Code_400_BadRequest, string.Empty);
        }
        /// <summary>
        /// Releases the reservations first (writing their "ended" audit entries), then forgets the
        /// accepted devices.
        /// </summary>
        private HttpResult HandleUninitialize()
        {
            ClearCurrentList();
            _deviceListFull.Clear();
            return new HttpResult(HttpCodes.Code_200_OK, string.Empty);
        }
        /// <summary>
        /// Any reservations from an earlier `beginspeak` are released first, so the new device set
        /// replaces the old one instead of adding to it.
        /// </summary>
        private HttpResult HandleBeginSpeak(XmlElement methodcall)
        {
            ClearCurrentList();

            List<Guid> deviceIds = new List<Guid>();
            XmlElement devicesXmlElement = methodcall["devices"];
            foreach (XmlElement deviceElement in devicesXmlElement)
            {
                Guid deviceId = new Guid(deviceElement["id"].InnerText);
                deviceIds.Add(deviceId);
            }
            // A `devices` element with no children gives 400, and nothing is reserved.
            if (deviceIds.Count > 0)
            {
                bool beginSpeakOK = true;
                List<BeginSpeakResult> result = new List<BeginSpeakResult>();
                foreach (Guid deviceId in deviceIds)
                {
                    BeginSpeakResult.ResultType deviceResult = BeginSpeakResult.ResultType.Undefined;

                    object priority = null;
                    bool hasAccessToDevice;
                    if (_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKCONTROL", deviceId, out hasAccessToDevice))
                    {
                        // The speak priority is read only for allowed devices. It stays null for a
                        // device without access, and that device is then reported as NoUserRights.
                        priority = _recorderEnvironment.SecurityProvider.GetDeviceAttributeValue(typeof(int), _activeSTI.Identity, "DEVICESPEAKPRIORITY", deviceId);
                    }
                    else if (hasAccessToDevice)
                    {
                        // Refused while the user has access: reply 403 and close. Devices reserved
                        // earlier in this loop stay in the current list until the next clear.
                        return new HttpResult(HttpCodes.Code_403_Forbidden, string.Empty, null, 0, 0, true);
                    }

                    if (priority != null)
                    {
                        int priorityInt = (int)priority;

                        // Only started devices are returned. A null result is reported as
                        // UnknownDevice.
                        Device device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                        if (device != null)
                        {
                            // The reservation is made under this handler's id, the user's SID and
                            // the priority. When it fails, the result is NoReservation.
                            if (device.SpeakerHandler.ReserveReservation(_InstanceId, _activeSTI.Identity.Sid, priorityInt))
                            {
                                // The connection is checked only for a single-device request; with
                                // several devices, a reservation alone counts as success. If the
                                // single device cannot connect, its reservation is released at
                                // once and the result is "Unknown reason".
                                if (deviceIds.Count > 1 || device.SpeakerHandler.EnsureConnected())
                                {
                                    _deviceListCurrent.Add(new DeviceInfo(device, priorityInt));
                                    deviceResult = BeginSpeakResult.ResultType.OK;
                                }
                                else
                                {
                                    device.SpeakerHandler.ReleaseReservation(_InstanceId);
                                    deviceResult = BeginSpeakResult.ResultType.Undefined;
                                }
                            }
                            else
                            {
                                deviceResult = BeginSpeakResult.ResultType.NoReservation;
                            }
                        }
                        else
                        {
                            deviceResult = BeginSpeakResult.ResultType.UnknownDevice;
                        }
                    }
                    else
                    {
                        deviceResult = BeginSpeakResult.ResultType.NoUserRights;
                    }
                    result.Add(new BeginSpeakResult(deviceId, deviceResult));
                    // Stays true only while every device so far is OK. One failure sends the whole
                    // call down the 409 path.
                    beginSpeakOK = beginSpeakOK && deviceResult == BeginSpeakResult.ResultType.OK;
                }
                // All devices succeeded: a "started" entry is written to both audit logs for each
                // device, and the reply is 200 with no body.
                if (beginSpeakOK)
                {
                    foreach (var resultElement in result)
                    {
                        string displayName = _recorderEnvironment.DeviceProvider.GetDeviceInstance(resultElement.DeviceId).Name;
                        LogEntryAudit logEntryAudit = LogEntryAuditFactory.AuditLiveSpeakToSpeakerStarted(resultElement.DeviceId, displayName, Recorder.Instance.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntryAudit);
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditLiveSpeakToSpeakerStarted, resultElement.DeviceId, displayName, Recorder.Instance.DisplayName, ResourceType.Device, SourceType.ImageServerPlugin,
                            _connection.RemoteIPAddress, _activeSTI.Identity.DomainAccountName, AuditType.StreamAccess, AccessGranted.Granted, () => LogDefinitions.AuditLiveSpeakToSpeakerStarted);

                    }

                    return new HttpResult(HttpCodes.Code_200_OK, string.Empty);
                }
                else
                {
                    // Partial failure. Devices that were reserved stay in the current list and
                    // still get a "started" audit entry. Denied devices get a "denied" entry. The
                    // 409 body lists only the failed devices with a reason. For example, with A OK
                    // and B NoReservation, the body names B with "No reservation", and later
                    // `speak` calls go to A.
                    LogEntryAudit logEntryAudit;
                    string devices = "";
                    devices += "<devices>";
                    foreach (BeginSpeakResult resultElement in result)
                    {
                        if (resultElement.Result != BeginSpeakResult.ResultType.OK)
                        {
                            string errorreason = string.Empty;
                            if (resultElement.Result == BeginSpeakResult.ResultType.NoUserRights)
                            {
                                string displayNamex = _recorderEnvironment.DeviceProvider.GetDeviceInstance(resultElement.DeviceId).Name;
                                logEntryAudit = LogEntryAuditFactory.AuditLiveSpeakToSpeakerDenied(resultElement.DeviceId, displayNamex, Recorder.Instance.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
                                RecorderLogManager.Instance.AddLogEntry(logEntryAudit);
                                _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditLiveSpeakToSpeakerDenied, resultElement.DeviceId, displayNamex, Recorder.Instance.DisplayName, ResourceType.Device, SourceType.ImageServerPlugin,
                                    _connection.RemoteIPAddress, _activeSTI.Identity.DomainAccountName, AuditType.StreamAccess, AccessGranted.Denied, () => LogDefinitions.AuditLiveSpeakToSpeakerDenied);
                                errorreason = "Insufficient user rights";
                            }
                            else if (resultElement.Result == BeginSpeakResult.ResultType.UnknownDevice)
                            {
                                errorreason = "Unknown device";
                            }
                            else if (resultElement.Result == BeginSpeakResult.ResultType.NoReservation)
                            {
                                errorreason = "No reservation";
                            }
                            else if (resultElement.Result == BeginSpeakResult.ResultType.Undefined)
                            {
                                errorreason = "Unknown reason";
                            }
                            else
                            {
                                errorreason = "Unknown reason";
                            }

                            devices += "<device>";
                            devices += "<id>" + resultElement.DeviceId.ToString() + "</id>";
                            devices += "<success>no</success>";
                            devices += "<errorreason>" + errorreason + "</errorreason>";
                            devices += "</device>";
                        }
                        else
                        {
                            string displayNamey = _recorderEnvironment.DeviceProvider.GetDeviceInstance(resultElement.DeviceId).Name;
                            logEntryAudit = LogEntryAuditFactory.AuditLiveSpeakToSpeakerStarted(resultElement.DeviceId, displayNamey, Recorder.Instance.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
                            RecorderLogManager.Instance.AddLogEntry(logEntryAudit);
                            _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditLiveSpeakToSpeakerStarted, resultElement.DeviceId, displayNamey, Recorder.Instance.DisplayName, ResourceType.Device, SourceType.ImageServerPlugin,
                                _connection.RemoteIPAddress, _activeSTI.Identity.DomainAccountName, AuditType.StreamAccess, AccessGranted.Granted, () => LogDefinitions.AuditLiveSpeakToSpeakerStarted);
                        }
                    }

                    devices += "</devices>";
                    return new HttpResult(HttpCodes.Code_409_Conflict, devices);
                }
            }
            return new HttpResult(HttpCodes.Code_400_BadRequest, string.Empty);
        }
        private HttpResult HandleEndSpeak()
        {
            ClearCurrentList();
            return new HttpResult(HttpCodes.Code_200_OK, string.Empty);
        }

        /// <summary>
        /// Checks permission again for every frame, then sends the request body to each reserved
        /// device. An empty current list sends nothing and returns 200.
        /// </summary>
        private HttpResult HandleSpeak(byte[] buffer)
        {
            bool ok = true;
            foreach (DeviceInfo deviceInfo in _deviceListCurrent)
            {
                bool hasAccessToDevice;
                if (_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICESPEAKCONTROL", deviceInfo.Device.Id, out hasAccessToDevice))
                {
                    try
                    {
                        // The outcome is stored on the `DeviceInfo` so that the failure list below
                        // can give a reason per device. It is overwritten on every frame.
                        deviceInfo.Result = deviceInfo.Device.SpeakerHandler.SendFrame(_InstanceId, buffer);

                        ok = ok && deviceInfo.Result == VideoOS.Recorder.ObjectModel.SpeakResult.Ok;
                    }
                    catch (VideoOS.Recorder.ObjectModel.DriverNotLoadedException)
                    {
                        deviceInfo.Result = VideoOS.Recorder.ObjectModel.SpeakResult.DeviceRejected;
                        ok = false;
                    }
                }
                else if (hasAccessToDevice)
                {
                    // Refused while the user has access: reply 403 and close. Frames already sent
                    // to earlier devices in this loop are not undone.
                    return new HttpResult(HttpCodes.Code_403_Forbidden, string.Empty, null, 0, 0, true);
                }
                else
                {
                    // Access is lost entirely: the device is marked, and its reservation is
                    // dropped below.
                    deviceInfo.NoUserAccess = true;
                    ok = false;
                }
            }
            if (ok)
            {
                return new HttpResult(HttpCodes.Code_200_OK, string.Empty);
            }
            else
            {
                string devices = "";
                devices += "<devices>";

                // If any device got NoUserAccess, we start by removing it.
                foreach (DeviceInfo deviceInfo in _deviceListCurrent.ToArray())
                {
                    if (deviceInfo.NoUserAccess || deviceInfo.Result != VideoOS.Recorder.ObjectModel.SpeakResult.Ok)
                    {
                        string error = String.Empty;
                        // Only devices that lost access are released and removed. Devices whose
                        // send failed stay reserved, so the next `speak` tries them again.
                        if (deviceInfo.NoUserAccess)
                        {
                            error = "Insufficient user rights";
                            deviceInfo.Device.SpeakerHandler.ReleaseReservation(_InstanceId);
                            _deviceListCurrent.Remove(deviceInfo);
                        }
                        else
                        {
                            switch (deviceInfo.Result)
                            {
                                case VideoOS.Recorder.ObjectModel.SpeakResult.NoReservation:
                                    error = "No reservation";
                                    break;
                                case VideoOS.Recorder.ObjectModel.SpeakResult.DeviceRejected:
                                    error = "Device rejection";
                                    break;
                                default:
                                    error = "Unknown reason";
                                    break;
                            }
                        }
                        devices += "<device>";
                        devices += "<id>" + deviceInfo.Device.Id.ToString() + "</id>";
                        devices += "<success>no</success>";
                        devices += "<errorreason>" + error + "</errorreason>";
                        devices += "</device>";
                    }
                }
                devices += "</devices>";

                return new HttpResult(HttpCodes.Code_409_Conflict, devices);
            }
        }
        /// <summary>
        /// Releases each reservation held under this handler's id and writes an "ended" entry to
        /// both audit logs, then empties the list. The list is filled only after `connect`, so
        /// `_activeSTI` is set whenever there are entries.
        /// </summary>
        private void ClearCurrentList()
        {
            foreach (DeviceInfo deviceInfo in _deviceListCurrent)
            {
                deviceInfo.Device.SpeakerHandler.ReleaseReservation(_InstanceId);

                LogEntryAudit logEntryAudit = LogEntryAuditFactory.AuditLiveSpeakToSpeakerEnded(deviceInfo.Device.Id, deviceInfo.Device.Name, Recorder.Instance.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
                RecorderLogManager.Instance.AddLogEntry(logEntryAudit);
                _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditLiveSpeakToSpeakerEnded, deviceInfo.Device.Id, deviceInfo.Device.Name, Recorder.Instance.DisplayName, ResourceType.Device, SourceType.ImageServerPlugin,
                    _connection.RemoteIPAddress, _activeSTI.Identity.DomainAccountName, AuditType.StreamAccess, AccessGranted.Granted, () => LogDefinitions.AuditLiveSpeakToSpeakerEnded);
            }
            _deviceListCurrent.Clear();
        }

        /// <summary>
        /// Maps the internal code to a number and a reason phrase. It then builds an XML body only
        /// when there is partial XML or an error number, so a plain 200 is sent with an empty body.
        /// </summary>
        private void WriteHttpResponse(HttpResult result, string requestId, string methodName)
        {
            int codeNumber = 0;
            string codeString = "";

            switch (result.Code)
            {
                case HttpCodes.Code_200_OK:
                    codeNumber = 200;
                    codeString = "OK";
                    break;
                case HttpCodes.Code_400_BadRequest:
                    codeNumber = 400;
                    codeString = "Bad Request";
                    break;
                case HttpCodes.Code_401_Unauthorized:
                    codeNumber = 401;
                    codeString = "Unauthorized";
                    break;
                case HttpCodes.Code_403_Forbidden:
                    codeNumber = 403;
                    codeString = "Forbidden";
                    break;
                case HttpCodes.Code_409_Conflict:
                    codeNumber = 409;
                    codeString = "Conflict";
                    break;
                case HttpCodes.Code_500_InternalServerError:
                    codeNumber = 500;
                    codeString = "Internal Server Error";
                    break;
                case HttpCodes.Code_503_ServiceUnavailable:
                    codeNumber = 503;
                    codeString = "Service Unavailable";
                    break;
                default:
                    codeNumber = 500;
                    codeString = "Internal Server Error";
                    break;
            }
            string xml = string.Empty;
            // For a refused token, the body is the XML declaration, then
            // `<methodresponse><errorNumber>20001</errorNumber>`, then a `subErrorNumber` holding
            // the token sub-code, then the closing tag. A sub-error is written only when there is
            // also an error number and the sub-error is non-zero.
            if (!string.IsNullOrEmpty(result.PartialXml) || result.ErrorNumber != 0)
            {
                xml += @"<?xml version=""1.0"" encoding=""UTF-8""?>";
                xml += @"<methodresponse>";
                xml += result.PartialXml;
                if (result.ErrorNumber != 0)
                {
                    xml += string.Format(CultureInfo.InvariantCulture, @"<errorNumber>{0}</errorNumber>", result.ErrorNumber);
                    if (result.SubErrorNumber != 0)
                    {
                        xml += string.Format(CultureInfo.InvariantCulture, @"<subErrorNumber>{0}</subErrorNumber>", result.SubErrorNumber);
                    }
                }
                xml += @"</methodresponse>";
            }
            _connection.WriteHttpResult(codeNumber, codeString, result.ExtraHeaders, xml, requestId, methodName);
        }

        /// <summary>
        /// The per-device outcome of one `beginspeak`. It drives both the success check and the
        /// reason text in the 409 body.
        /// </summary>
        private struct BeginSpeakResult
        {
            public enum ResultType
            {
                OK,
                NoUserRights,
                UnknownDevice,
                NoReservation,
                Undefined
            }
            public Guid DeviceId;
            public ResultType Result;

            public BeginSpeakResult(Guid deviceId, ResultType result)
            {
                DeviceId = deviceId;
                Result = result;
            }
        }
        /// <summary>
        /// Mutable per-device state for the current speak session. `Result` starts as Ok and is
        /// replaced on each `speak`, and `NoUserAccess` is set only when a permission re-check
        /// fails.
        /// </summary>
        private class DeviceInfo
        {
            public Device Device;
            public int Priority;
            public VideoOS.Recorder.ObjectModel.SpeakResult Result;
            public bool NoUserAccess;

            public DeviceInfo(Device device, int priority)
            {
                Device = device;
                Priority = priority;
                Result = VideoOS.Recorder.ObjectModel.SpeakResult.Ok;
                NoUserAccess = false;
            }
        }

        /// <summary>
        /// The result a handler hands to `WriteHttpResponse`. `partialXml` must not be null;
        /// handlers pass `string.Empty` when there is no body. `Shutdown` makes `HandleRequest`
        /// close the connection after the response.
        /// </summary>
        private class HttpResult
        {
            public readonly HttpCodes Code;
            public readonly string PartialXml;
            public readonly bool Shutdown;
            public readonly NameValueCollection ExtraHeaders;
            public readonly int ErrorNumber;
            public readonly int SubErrorNumber;

            public HttpResult(HttpCodes code, string partialXml, NameValueCollection extraHeaders = null, int errorNumber = 0, int subErrorNumber = 0, bool shutdown = false)
            {
                if (partialXml == null)
                {
                    throw new ArgumentNullException("partialXml");
                }
                Code = code;
                PartialXml = partialXml;
                Shutdown = shutdown;
                ExtraHeaders = extraHeaders;
                ErrorNumber = errorNumber;
                SubErrorNumber = subErrorNumber;
            }

            /// <summary>
            /// Same as the main constructor, but builds `ExtraHeaders` from a single header name
            /// and value, as the 503 retry reply uses.
            /// </summary>
            public HttpResult(HttpCodes code, string partialXml, string headerKey, string headerValue, int errorNumber = 0, int subErrorNumber = 0, bool shutdown = false)
            {
                if (partialXml == null)
                {
                    throw new ArgumentNullException("partialXml");
                }
                Code = code;
                PartialXml = partialXml;
                Shutdown = shutdown;
                ExtraHeaders = new NameValueCollection();
                ExtraHeaders.Add(headerKey, headerValue);
                ErrorNumber = errorNumber;
                SubErrorNumber = subErrorNumber;
            }
        }

        /// <summary>
        /// Decides once, when it is constructed, whether request tracing and payload tracing are
        /// on, using two values under the Recorder key in the local-machine registry. Any exception
        /// while reading them leaves both off.
        /// </summary>
        private class ConnectionTrace : IWebConnectionTrace
        {
            public bool IsEnabled { get; private set; }
            public bool IsPayloadTraceEnabled { get; private set; }

            private ILogger _logger;

            public ConnectionTrace(ILogger logger)
            {
                _logger = logger;

                IsEnabled = false;
                IsPayloadTraceEnabled = false;

                try
                {
                    // A missing value yields the default of 0, so tracing is off unless the value
                    // is set to something non-zero.
                    object traceEnable = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Recorder", "TraceImageServerHttp", 0);
                    if (traceEnable != null)
                    {
                        IsEnabled = System.Convert.ToInt32(traceEnable, CultureInfo.InvariantCulture) != 0;
                    }
                    // Payload tracing is considered only when tracing is on. If that value is
                    // absent, its default of 1 turns payload tracing on.
                    if (IsEnabled)
                    {
                        traceEnable = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Recorder", "TraceImageServerHttpPayload", 1);
                        if (traceEnable != null)
                        {
                            IsPayloadTraceEnabled = System.Convert.ToInt32(traceEnable, CultureInfo.InvariantCulture) != 0;
                        }
                        else
                        {
                            IsPayloadTraceEnabled = true;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            public ILogger Logger
            {
                get { return _logger; }
            }
        }
    }
}
