/*
 * Parses one HTTP-style request of the form "/<driver type>/<Name>.cgi?Action=...&...", checks a
 * token built from its Date parameter and the session password, and either answers on the socket
 * at once or returns a RequestHeader for the caller to act on. Error replies and all Param.cgi
 * replies are written here, with ResponseSent set. Stream and PTZ requests come back with
 * ResponseSent false, carrying a MediaProviderSession or a PTZ message id and payload. For
 * streams, the caller sends the multipart preamble with SendStreamResponseStartMultiPart and then
 * each frame with SendMediaData, using the same DRARIVELFrame boundary. ValidateToken keeps static
 * last-seen times shared by every request in the process.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data.MediaProviderInternal
{
    internal static class Protocol
    {
        /// <summary>
        /// Line separator used both to split the incoming request and to end each reply line.
        /// </summary>
        private const string CRLF = "\r\n";

        /// <summary>
        /// Date of the last token that passed the hash and parse checks. Because it is static, a
        /// repeated date is compared across all connections, not per session.
        /// </summary>
        private static DateTime _lastDateReceived = DateTime.MinValue;
        /// <summary>
        /// Local time of the previous ValidateToken call that got past the hash check. It is
        /// updated on every such call, whether or not the date check then passes.
        /// </summary>
        private static DateTime _lastActualTime = DateTime.Now;

        /// <summary>
        /// Built once at type initialization and used by SendString to look up the reason phrase
        /// for each status line.
        /// </summary>
        private static readonly IDictionary<HttpStatusCode, string> HttpStatusCodes = CreateStatusCodes();

        #region Public methods

        /// <summary>
        /// Checks run in a fixed order: request line, query string, path prefix, handler name,
        /// leading Action parameter, then token. The first failure sends a 400 (or 401 for the
        /// token), sets ResponseSent and Error, and returns. A header is always returned, so
        /// callers must test Error and ResponseSent rather than null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Refactoring the code is risky and too much work now")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Refactoring the code is risky and too much work now")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "New warning and changing the code now is too much work")]
        internal static RequestHeader ProcessRequest(Socket sock, string request, SecureString securePassword, IDictionary<string, string> sessionParms)
        {
            System.Diagnostics.Trace.WriteLine(request);

            var requestHeader = new RequestHeader();

            // The second path segment must equal this exactly, case-sensitively. A DriverType
            // session parameter replaces the default.
            string driverType = "DRARIVEL";
            if (sessionParms.ContainsKey("DriverType"))
                driverType = sessionParms["DriverType"];
            // Only the first line, the request line, is used. Any HTTP headers that follow are
            // ignored.
            string[] lines = Regex.Split(request, CRLF);
            // tokens[1] is the URL. The method in tokens[0] is never checked.
            string[] tokens = lines[0].Split(new[] { ' ' });
            if (tokens.Length < 2)
            {
                SendStreamResponse(sock, HttpStatusCode.BadRequest, "Invalid HTTP command");
                requestHeader.ResponseSent = true;
                requestHeader.Error = true;
                return requestHeader;
            }
            // A URL without '?' is rejected, because the Action, Token and Date parameters must
            // all come in the query string.
            string[] urlParts = tokens[1].Split(new[] { '?' });
            if (urlParts.Length < 2)
            {
                SendStreamResponse(sock, HttpStatusCode.BadRequest, "Invalid or missing URL");
                requestHeader.ResponseSent = true;
                requestHeader.Error = true;
                return requestHeader;
            }
            requestHeader.ParameterList = urlParts[1].Split(new[] { '&' });
            // For example, "/DRARIVEL/Stream.cgi" splits into "", "DRARIVEL" and "Stream.cgi". The
            // empty first element is what proves the leading slash.
            string[] parts = urlParts[0].Split(new[] { '/' });
            if (parts.Length < 3 || !string.IsNullOrEmpty(parts[0]) 
                || parts[1] != driverType
                )
            {
                SendStreamResponse(sock, HttpStatusCode.BadRequest, "Invalid or missing URL");
                requestHeader.ResponseSent = true;
                requestHeader.Error = true;
                return requestHeader;
            }
            var requestType = parts[2];
            switch (requestType)
            {
                case ("Param.cgi"):
                    requestHeader.Command = "param";
                    break;
                case ("Stream.cgi"):
                    requestHeader.Command = "stream";
                    break;
                case ("Command.cgi"):
                    requestHeader.Command = "command";
                    break;
                case ("Ptz.cgi"):
                    requestHeader.Command = "ptz";
                    break;
                default:
                    SendStreamResponse(sock, HttpStatusCode.BadRequest, "Invalid or missing URL");
                    requestHeader.ResponseSent = true;
                    requestHeader.Error = true;
                    return requestHeader;
            }

            // Action must be the first query parameter, as in "?Action=GetAll&Token=...&Date=...".
            // It is matched by position, not looked up by name.
            var actionParms = requestHeader.ParameterList[0].Split(new[] { '=' });
            if (actionParms[0] != "Action")
            {
                SendStreamResponse(sock, HttpStatusCode.BadRequest, "Invalid or missing Action");
                requestHeader.ResponseSent = true;
                requestHeader.Error = true;
                return requestHeader;
            }
            var action = actionParms[1];

            var validTokenReceived = false;
            string receivedToken = null;
            string receivedDate = null;
            // Every parameter, including Action, is recorded here. Items without '=' go to
            // ParameterIds, which serve as names for Param Get and as lens or AUX commands for
            // PTZCommand. Items with '=' go into Parameters, where a later duplicate overwrites an
            // earlier one.
            foreach (var s in requestHeader.ParameterList)
            {
                var parts2 = s.Split(new[] { '=' });
                if (parts2.Length < 2)
                {
                    requestHeader.ParameterIds.Add(parts2[0]);
                    continue;
                }

                requestHeader.Parameters[parts2[0]] = parts2[1];
                // Parse parameters
                if (parts2[0] == "Token")
                    receivedToken = parts2[1];
                if (parts2[0] == "Date")
                    receivedDate = parts2[1];
                // A non-numeric DeviceNum sets channel 0. An absent DeviceNum leaves the default
                // of 1.
                if (parts2[0] == "DeviceNum" && !int.TryParse(parts2[1].Trim(), out requestHeader.Channel))
                    requestHeader.Channel = 0;
            }
            // The token is checked only when both Token and Date are present. If either is
            // missing, the request gets a 401.
            if (receivedToken != null && receivedDate != null)
                validTokenReceived = ValidateToken(receivedToken, receivedDate, securePassword);

            if (!validTokenReceived)
            {
                SendStreamResponse(sock, HttpStatusCode.Unauthorized, "Invalid or missing token");
                requestHeader.ResponseSent = true;
                requestHeader.Error = true;
                return requestHeader;
            }

            // Param.cgi requests are answered completely here. The caller only acts further on a
            // Set.
            if (requestHeader.Command == "param")
            {
                var response = "";
                requestHeader.Action = action;
                switch (action)
                {
                    case ("Get"):
                        // Each bare id is echoed with its session value, or NotSupported if there
                        // is none, one line each. For example, "&Fps&Foo" with session Fps=10
                        // gives "Fps=10\r\nFoo=NotSupported\r\n".
                        response = requestHeader.ParameterIds.Select(key => key + "=" + (sessionParms.ContainsKey(key) ? sessionParms[key] : "NotSupported") + CRLF).Aggregate(string.Empty, (s1, s2) => s1 + s2);
                        SendString(sock, response, HttpStatusCode.OK);
                        requestHeader.ResponseSent = true;
                        requestHeader.Error = false;
                        return requestHeader;

                    case ("GetAll"):
                        // Lists every session parameter as key=value lines, in dictionary order.
                        response = sessionParms.Select(kvp => kvp.Key + "=" + kvp.Value + CRLF).Aggregate((s1, s2) => s1 + s2);
                        SendString(sock, response, HttpStatusCode.OK);
                        requestHeader.ResponseSent = true;
                        requestHeader.Error = false;
                        return requestHeader;

                    // Every key=value pair is copied to SetParameters, including Action, Token and
                    // Date. The values are applied later by the caller through FillParameters.
                    case ("Set"):
                        foreach (var key in requestHeader.Parameters.Keys)
                        {
                            requestHeader.SetParameters[key] = requestHeader.Parameters[key];

                            if (key.StartsWith("MDStream.", StringComparison.Ordinal))
                            {
                                var i = 0;
                                // Only the single character after "MDStream." is read, and the
                                // channel is that digit plus one. For example,
                                // "MDStream.2.Enabled" gives channel 3, while a non-digit gives
                                // channel 1.
                                if (!int.TryParse(key.Substring("MDStream.".Length, 1), out i))
                                    i = 0;
                                requestHeader.Channel = i + 1;
                            }
                        }
                        // An empty 200 is sent before the values are applied, so the client never
                        // learns whether a channel accepted them.
                        SendString(sock, "", HttpStatusCode.OK);
                        requestHeader.ResponseSent = true;
                        requestHeader.Error = false;
                        return requestHeader;

                    default:
                        SendStreamResponse(sock, HttpStatusCode.BadRequest, "Invalid or missing URL");
                        requestHeader.ResponseSent = true;
                        requestHeader.Error = true;
                        return requestHeader;
                }
            }

            // The session starts from fixed defaults (Jpeg, 320x240, 10 fps, quality 75, GOP 10)
            // that parameters may override. No reply is sent here, because the caller owns the
            // stream.
            if (requestHeader.Command == "stream")
            {
                System.Diagnostics.Trace.WriteLine("Processing stream command");
                requestHeader.MediaProviderSession = new MediaProviderSession
                {
                    Channel = requestHeader.Channel,
                    FPS = 10,
                    MediaContent = MediaContent.Jpeg,
                    ImageWidth = 320,
                    ImageHeight = 240,
                    Quality = 75,
                    GopLength = 10
                };

                foreach (var key in requestHeader.Parameters.Keys)
                {
                    var value = requestHeader.Parameters[key];
                    requestHeader.SetParameters[key] = value;
                    switch (key)
                    {
                        // An unparsable Fps falls back to 5, not the default 10. A value of 0 is
                        // accepted here, and the send loop then treats it as 10.
                        case "Fps":
                            int i;
                            if (!int.TryParse(value, out i))
                            {
                                EnvironmentManager.Instance.Log(true, "MediaProvider", "Error parsing fps:" + lines[0], null);
                                i = 5;
                            }
                            requestHeader.MediaProviderSession.FPS = i;
                            break;
                        case "Quality":
                            int q;
                            if (!int.TryParse(value, out q))
                            {
                                EnvironmentManager.Instance.Log(true, "MediaProvider", "Error parsing quality:" + lines[0], null);
                                q = 75;
                            }
                            // Quality is clamped into 10..100. For example, 150 becomes 100 and 3
                            // becomes 10.
                            if (q < 10) q = 10;
                            if (q > 100) q = 100;
                            requestHeader.MediaProviderSession.Quality = q;
                            break;
                        case "Resolution":
                            // "640x480" sets both sizes. If either number fails to parse, the
                            // defaults stay without logging. The continue only moves on to the
                            // next parameter.
                            var widthAndHeight = value.Split(new[] { 'x' });
                            if (widthAndHeight.Length == 2)
                            {
                                int width, height;
                                if (int.TryParse(widthAndHeight[0], out width) && int.TryParse(widthAndHeight[1], out height))
                                {
                                    requestHeader.MediaProviderSession.ImageWidth = width;
                                    requestHeader.MediaProviderSession.ImageHeight = height;
                                }
                                continue;
                            }
                            // Any value that is neither WxH nor "Auto" is logged, and the default
                            // size is kept.
                            if (value != "Auto")
                                EnvironmentManager.Instance.Log(true, "MediaProvider", "Error parsing Resolution:" + lines[0]);
                            break;
                        case "Codec":
                            // Both "H264" and "H.264" are accepted, and likewise for H.265. Any
                            // unrecognised codec is logged and falls back to Jpeg.
                            switch (value)
                            {
                                case "Jpeg":
                                    requestHeader.MediaProviderSession.MediaContent = MediaContent.Jpeg;
                                    break;
                                case "H264":
                                case "H.264":
                                    requestHeader.MediaProviderSession.MediaContent = MediaContent.H264;
                                    break;
                                case "H265":
                                case "H.265":
                                    requestHeader.MediaProviderSession.MediaContent = MediaContent.H265;
                                    break;
                                case "Audio":
                                    requestHeader.MediaProviderSession.MediaContent = MediaContent.Audio;
                                    break;
                                case "Metadata":
                                    requestHeader.MediaProviderSession.MediaContent = MediaContent.MetaData;
                                    break;
                                case "Pcm":
                                    requestHeader.MediaProviderSession.MediaContent = MediaContent.Pcm;
                                    break;
                                default:
	                                EnvironmentManager.Instance.Log(true, "MediaProvider", "Error parsing codec:" + lines[0]);
                                    requestHeader.MediaProviderSession.MediaContent = MediaContent.Jpeg;
                                    break;
                            }
                            break;
                        case "Gop":
                            int gop;
                            // An unparsable Gop is ignored silently, so the default of 10 stays.
                            if (int.TryParse(value, out gop))
                            {
                                requestHeader.MediaProviderSession.GopLength = gop;
                            }
                            break;
                    }
                }
                // ResponseSent false tells the caller it must still send the multipart preamble
                // and the frames.
                requestHeader.ResponseSent = false;
                requestHeader.Error = false;
                return requestHeader;
            }

            if (requestHeader.Command == "ptz")
            {
                // A missing or unparsable value reads as 0. This matters for PTZMove, where all
                // three being zero means stop.
                var pan = GetDouble(requestHeader, "Pan");
                var tilt = GetDouble(requestHeader, "Tilt");
                var zoom = GetDouble(requestHeader, "Zoom");

                switch (action)
                {
                    case ("GetAbsPos"):
                        requestHeader.CommandMessageId = "Control.PTZGetAbsoluteRequest";
                        requestHeader.CommandData = null;
                        break;

                    case ("SetAbsPos"):
                        requestHeader.CommandMessageId = "Control.PTZMoveAbsoluteCommand";
                        requestHeader.CommandData = new PTZMoveAbsoluteCommandData
                        {
                            AllowRepeats = true,
                            Pan = pan,
                            Tilt = tilt,
                            Zoom = zoom,
                            Speed = 1
                        };
                        break;
                    case ("PTZMove"):
                        // A PTZMove with no nonzero axis becomes a stop command instead of a start
                        // with zero speed.
                        if (pan == 0.0 && tilt == 0.0 && zoom == 0.0)
                        {
                            requestHeader.CommandMessageId = "Control.PTZMoveStopCommand";
                            requestHeader.CommandData = null;
                        }
                        else
                        {
                            requestHeader.CommandMessageId = "Control.PTZMoveStartCommand";
                            requestHeader.CommandData = new PTZMoveStartCommandData
                            {
                                Pan = pan,
                                Tilt = tilt,
                                Zoom = zoom,
                                Speed = 1
                            };
                        }
                        break;
                    // The pan sign is tested first, then tilt; zoom counts only when both pan and
                    // tilt are zero. For example, Pan=1 with Tilt=-1 gives "DownRight", Zoom=-1
                    // alone gives "ZoomOut", and all zero gives "Home".
                    case ("PTZMoveOnce"):
                        requestHeader.CommandMessageId = "Control.PTZMoveCommand";
                        if (pan > 0.0)
                        {
                            if (tilt == 0.0)
                                requestHeader.CommandData = "Right";
                            else if (tilt < 0.0)
                                requestHeader.CommandData = "DownRight";
                            else
                                requestHeader.CommandData = "UpRight";
                        }
                        else if (pan < 0.0)
                        {
                            if (tilt == 0.0)
                                requestHeader.CommandData = "Left";
                            else if (tilt < 0.0)
                                requestHeader.CommandData = "DownLeft";
                            else
                                requestHeader.CommandData = "UpLeft";
                        }
                        else
                        {
                            if (tilt == 0.0)
                            {
                                if (zoom < 0.0)
                                    requestHeader.CommandData = "ZoomOut";
                                else if (zoom > 0.0)
                                    requestHeader.CommandData = "ZoomIn";
                                else
                                    requestHeader.CommandData = "Home";
                            }
                            else if (tilt < 0.0)
                                requestHeader.CommandData = "Down";
                            else
                                requestHeader.CommandData = "Up";
                        }

                        break;
                    case ("PTZCenter"):
                        requestHeader.CommandMessageId = "Control.PTZCenterCommand";
                        // Pan and tilt are scaled by 5 into a 1000x1000 reference frame. For
                        // example, Pan=100 and Tilt=50 give CenterX 500 and CenterY 250.
                        requestHeader.CommandData = new PTZCenterCommandData
                        {
                            RefHeight = 1000.0,
                            RefWidth = 1000.0,
                            CenterX = 5.0 * pan,
                            CenterY = 5.0 * tilt
                        };
                        break;
                    case ("PTZCommand"):
                        // Each bare id overwrites CommandMessageId and CommandData, so when
                        // several are sent only the last one takes effect.
                        foreach (var key in requestHeader.ParameterIds)
                        {
                            if (key.StartsWith("AUX", StringComparison.Ordinal))
                            {
                                var auxNum = 0;
                                // The digit after "AUX" is the aux number, and the next two
                                // characters decide On. For example, "AUX1On" gives aux 1 on,
                                // while "AUX2Off" reads "Of" and gives aux 2 off.
                                if (!int.TryParse(key.Substring(3, 1), out auxNum))
                                    auxNum = 0;
                                var auxOn = key.Substring(4, 2) == "On";

                                requestHeader.CommandMessageId = "Control.PTZAUXCommand";
                                requestHeader.CommandData = new PTZAUXCommandData
                                {
                                    AuxNumber = auxNum,
                                    On = auxOn
                                };
                            }
                            else
                            {
                                requestHeader.CommandMessageId = "Control.LensCommand";
                                // Ids other than AUX go through ConvertLensCommand. Unrecognised
                                // names become an empty string.
                                requestHeader.CommandData = ConvertLensCommand(key);
                            }
                        }
                        break;
                    default:
                        // Unknown actions still return without error. The action name travels in
                        // the message id for the channel handler to judge.
                        requestHeader.CommandMessageId = "UnknownCommand:" + action;
                        break;
                }
                requestHeader.ResponseSent = false;
                requestHeader.Error = false;
                return requestHeader;
            }
            // Only Command.cgi gets this far, since the other three commands return earlier, and
            // it is answered with 404.
            SendStreamResponse(sock, HttpStatusCode.NotFound);
            requestHeader.ResponseSent = true;
            requestHeader.Error = true;
            return requestHeader;
        }

        /// <summary>
        /// Renames client lens commands to the names the channel expects: FocusNear becomes
        /// FocusUp, FocusFar becomes FocusDown, and ShuttersReset becomes ShutterReset. The others
        /// pass through unchanged, and unknown names give an empty string.
        /// </summary>
        private static string ConvertLensCommand(string cmd)
        {
            switch (cmd)
            {
                case "FocusAuto":
                    return "FocusAuto";
                case "FocusNear":
                    return "FocusUp";
                case "FocusFar":
                    return "FocusDown";
                case "FocusStop":
                    return "FocusStop";
                case "IrisUp":
                    return "IrisUp";
                case "IrisDown":
                    return "IrisDown";
                case "IrisReset":
                    return "IrisReset";
                case "ShutterUp":
                    return "ShutterUp";
                case "ShutterDown":
                    return "ShutterDown";
                case "ShuttersReset":
                    return "ShutterReset";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns 0 when the key is missing or its value does not parse as a double. The parse
        /// uses the current culture, since no format provider is given.
        /// </summary>
        private static double GetDouble(RequestHeader requestHeader, string key)
        {
            double value;
            if (requestHeader.Parameters.ContainsKey(key) && double.TryParse(requestHeader.Parameters[key], out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// Must be sent once, before the first SendMediaData on the same socket, so the client
        /// expects boundary-separated parts.
        /// </summary>
        internal static void SendStreamResponseStartMultiPart(Socket sock)
        {
            SendFirstMultiPart(sock);
        }

        /// <summary>
        /// Sends a complete reply with this status and an optional text body. A null body becomes
        /// empty.
        /// </summary>
        internal static void SendStreamResponse(Socket sock, HttpStatusCode code, string moreInfo = null)
        {
            SendString(sock, moreInfo ?? string.Empty, code);
        }

        /// <summary>
        /// Returns false for an empty payload or any exception, which the send loops treat as the
        /// end of the stream. Otherwise it returns true, and a short send is only traced.
        /// </summary>
        internal static bool SendMediaData(Socket sock, MediaData mediaData)
        {
            // Now send the data to the client

            try
            {
                if (mediaData.Bytes.Length == 0)
                    return false;
                var date = TimeConvert.ToGmtString(mediaData.DateTime, true);
                // The TimeSpan header is added only when it is nonzero, converting ticks to
                // milliseconds. For example, 400000 ticks gives "TimeSpan: 40 ms".
                var ts = mediaData.TimeSpan.Ticks == 0
                             ? ""
                             : string.Format(CultureInfo.InvariantCulture, "TimeSpan: {0} ms\r\n", mediaData.TimeSpan.Ticks / 10000);
                
                // Jpeg, and any content type not matched below, is labelled image/jpeg.
                var type = "image/jpeg";

                if (mediaData.MediaContent == MediaContent.MetaData)
                    type = "text/xml";
                if (mediaData.MediaContent == MediaContent.Audio)
                    type = "audio/basic";
                if (mediaData.MediaContent == MediaContent.H264)
                    type = "video/h264";
                if (mediaData.MediaContent == MediaContent.H265)
                    type = "video/h265";
                if (mediaData.MediaContent == MediaContent.Pcm)
                    type = "audio/x-wav;codec=pcm";

                // Each part is a boundary line, type, length, GMT frame time, an optional TimeSpan
                // line, a blank line, and then the raw bytes. The boundary must match the one
                // declared in SendFirstMultiPart.
                var headerS = string.Format(CultureInfo.InvariantCulture, "--DRARIVELFrame\r\n" +
                                                    "Content-Type: {1}\r\n" +
                                                    "Content-Length: {0}\r\n" +
                                                    "X-FrameTime: " + date + "\r\n" + ts + "\r\n",
                                                    mediaData.Bytes.Length, type);

                var headerData = Encoding.UTF8.GetBytes(headerS);
                // The header and the payload go out in two separate sends, so the payload bytes
                // are never copied into one buffer with the header.
                var send1 = sock.Send(headerData, SocketFlags.Partial);
                var send = sock.Send(mediaData.Bytes);
                if (send1 != headerData.Length || send != mediaData.Bytes.Length)
                    System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture,
                                                                     "Send error. {0} bytes sent, {1} expected.",
                                                                     send1 + send, headerData.Length + mediaData.Bytes.Length));
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
                System.Diagnostics.Trace.Flush();
                return false;
            }
            return true;
        }


        /// <summary>
        /// Rejects in order: an unsupported hash type, a token that differs from the one computed
        /// from date, fixed salt and password, an unparsable date, a date repeated after more than
        /// a minute, and a date more than 3 hours from local now.
        /// </summary>
        private static bool ValidateToken(string token, string date, SecureString securePassword)
        {
            var hashType = Utility.GetHashType(token);
            if (hashType == Utility.HashType.NotSupported)
            {
                EnvironmentManager.Instance.Log(true, "MediaProvider.ValidateToken", "Token hash type not supported.");
                return false;
            }

            // The SecureString is turned into a plain string through NetworkCredential so it can
            // be fed to the hash.
            var insecurePassword = new System.Net.NetworkCredential(string.Empty, securePassword).Password;
            var computedToken = Utility.GetExpectedToken(date,
                                                         "TOKEN_SALT_PLACEHOLDER",
                                                         insecurePassword,
                                                         hashType);

            if (computedToken != token)
            {
                EnvironmentManager.Instance.Log(true, "MediaProvider.ValidateToken", "Token invalid.");
                return false;
            }

            DateTime receivedDate;
            if (!DateTime.TryParse(date, out receivedDate))
            {
                System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Hacker attack? Error parsing date [{0}]", date));
                return false;
            }
            var actualTime = DateTime.Now;
            // A date equal to the last accepted one is refused only when more than a minute has
            // passed since the previous call. Within a minute, a repeated date still passes.
            var dt = actualTime - _lastActualTime;
            _lastActualTime = actualTime;
            if (dt > TimeSpan.FromMinutes(1) && receivedDate == _lastDateReceived)
            {
                System.Diagnostics.Trace.WriteLine("Replay attack? Dates received do not advance properly in time.");
                return false;
            }
            // Stored before the window check, so a date then rejected as too far off still becomes
            // the last received date.
            _lastDateReceived = receivedDate;
            dt = DateTime.Now - receivedDate;
            // Duration makes the check symmetric. For example, a date 4 hours ahead of or behind
            // local time is refused, while 2 hours either way passes.
            if (dt.Duration() > TimeSpan.FromHours(3))
            {
                System.Diagnostics.Trace.WriteLine("Replay attack? Date received is > 3 hours off.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the status line from the numeric code and the table's reason phrase, using an
        /// empty phrase for codes missing from the table. Every reply asks for Connection: Close,
        /// matching the one-request-per-socket design.
        /// </summary>
        private static void SendString(Socket sock, string s, HttpStatusCode httpStatusCode)
        {            
            string statusCodeMessage;
            if (!HttpStatusCodes.TryGetValue(httpStatusCode, out statusCodeMessage))
            {
                statusCodeMessage = string.Empty;
            }
            var sendString = string.Format(CultureInfo.InvariantCulture,
                                           "HTTP/1.1 {2} {3}\r\n" +
                                           "Content-Type: text/ascii; charset=\"UTF-8\"\r\n" +
                                           "Connection: Close\r\n" +
                                           "Content-Length: {0}\r\n\r\n" +
                                           "{1}" +
                                           "\r\n\r\n",
                                           s.Length, s, (int)httpStatusCode, statusCodeMessage);
            System.Diagnostics.Trace.WriteLine(sendString);
            var sendData = Encoding.UTF8.GetBytes(sendString);
            var sendValue = sock.Send(sendData);
            System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture,
                                                             "Send returns {0}", sendValue));
        }

        /// <summary>
        /// Failures are only traced. The caller then finds out through the first failing
        /// SendMediaData or the Connected check.
        /// </summary>
        private static void SendFirstMultiPart(Socket socket)
        {
            try
            {
                var s = string.Format(CultureInfo.InvariantCulture,
                            "HTTP/1.1 200 OK\r\n" +
                            "Content-Type: multipart/x-mixed-replace; boundary=DRARIVELFrame\r\n\r\n");

                var sendData = Encoding.UTF8.GetBytes(s);
                socket.Send(sendData);
                System.Diagnostics.Trace.WriteLine(s);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
                System.Diagnostics.Trace.Flush();
            }
        }

        /// <summary>
        /// Distinct is needed because several enum names share one value, and ToDictionary would
        /// throw on duplicate keys. The regex inserts a space before each capital followed by a
        /// lowercase letter, except at the start. For example, "InternalServerError" becomes
        /// "Internal Server Error".
        /// </summary>
        private static IDictionary<HttpStatusCode, string> CreateStatusCodes()
        {
            return Enum.GetValues(typeof(HttpStatusCode))
                       .Cast<HttpStatusCode>()
                       .Distinct()
                       .ToDictionary(statusCode => statusCode, statusCode => Regex.Replace(Enum.GetName(typeof(HttpStatusCode), statusCode), "(?!^)[A-Z][a-z]", " $0"));
        }

        #endregion
    }

    /// <summary>
    /// Result of ProcessRequest, holding both the parse outcome and everything the caller needs to
    /// dispatch the request.
    /// </summary>
    internal class RequestHeader
    {
        internal string Command = "";
        /// <summary>
        /// Defaults to 1. DeviceNum, or an MDStream.N key in a Set, changes it.
        /// </summary>
        internal int Channel = 1;
        internal string Action;
        internal bool Error;
        /// <summary>
        /// True when ProcessRequest has already written a reply, so the caller must not write
        /// another status line.
        /// </summary>
        internal bool ResponseSent;
        /// <summary>
        /// Set only for stream requests. It is null for param and ptz.
        /// </summary>
        internal MediaProviderSession MediaProviderSession;
        /// <summary>
        /// Query items that had no '=', in request order.
        /// </summary>
        internal List<string> ParameterIds = new List<string>();
        internal Dictionary<string, string> Parameters = new Dictionary<string, string>();
        /// <summary>
        /// Filled by Param Set and by stream requests; FillParameters copies it into the media
        /// channel.
        /// </summary>
        internal Dictionary<string, string> SetParameters = new Dictionary<string, string>();
        /// <summary>
        /// The raw '&amp;'-separated query items, with Action always first.
        /// </summary>
        internal string[] ParameterList;
        /// <summary>
        /// PTZ message id, or "UnknownCommand:" plus the action, for the channel's PTZ handler.
        /// </summary>
        internal string CommandMessageId;
        /// <summary>
        /// PTZ payload: a command data object, a direction or lens string, or null.
        /// </summary>
        internal object CommandData;
    }
}
