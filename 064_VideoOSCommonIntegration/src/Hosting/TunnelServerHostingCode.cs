using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Integration.Hosting
{
    /// <summary>
    /// Secure Tunnel server integration class.
    /// </summary>
    public static class SecureTunnelServer
    {
        /// <summary>
        /// Registers a hardware device (camera or blade) towards the Secure Tunnel server.
        /// </summary>
        /// <param name="dispatchUser">The user name to connect to the Secure Tunnel server</param>
        /// <param name="dispatchPassword">The password to connect to the Secure Tunnel server</param>
        /// <param name="serialNumber">The serial number ("MAC" address) of the hardware (camera or blade)</param>
        /// <param name="ownerAuthenticationKey">The Owner Authentication Key from subscription ("subscription key") that is to be used with this registration</param>
        /// <param name="cameraPassword">The camera password</param>
        /// <param name="tunnelServerInternalAddress">The address to the Secure Tunnel services</param>
        /// <param name="tunnelServerExternalAddress">Where to connect this hardware</param>
        /// <param name="tunnelServerUser">The user name to connect to the Secure Tunnel server services</param>
        /// <param name="tunnelServerPassword">The password to connect to the Secure Tunnel server services</param>
        /// <exception cref="RegistrationException">Registration attempt failed</exception>
        /// <exception cref="UnknownRegisterException">Registration attempt failed (unknown error)</exception>
        /// <exception cref="ConnectException">Failed to connect to the Secure Tunnel server</exception>
        /// <exception cref="AuthenticationException">Secure Tunnel server service user authentication failed</exception>
        /// <exception cref="DispatcherAuthenticationException">Secure Tunnel dispatch service authentication failed</exception>
        /// <exception cref="SubscriptionKeyCheckException">Subscription key check failed</exception>
        public static void RegisterHardware(
            string dispatchUser, 
            string dispatchPassword,
            string serialNumber, 
            string ownerAuthenticationKey, 
            string cameraPassword, 
            Uri tunnelServerInternalAddress, 
            Uri tunnelServerExternalAddress, 
            string tunnelServerUser, 
            string tunnelServerPassword)
        {
            // A null argument raises ArgumentNullException, while an empty or whitespace argument
            // raises ArgumentException. The tunnel server user and password below are only
            // null-checked, because blank values mean no credentials.
            if (dispatchUser == null) throw new ArgumentNullException(nameof(dispatchUser).ToString());
            if (String.IsNullOrWhiteSpace(dispatchUser)) throw new ArgumentException("Dispatch service user not specified.", nameof(dispatchUser));
            if (dispatchPassword == null) throw new ArgumentNullException(nameof(dispatchPassword).ToString());
            if (String.IsNullOrWhiteSpace(dispatchPassword)) throw new ArgumentException("Dispatch service password not specified.", nameof(dispatchPassword));
            if (serialNumber == null) throw new ArgumentNullException(nameof(serialNumber).ToString());
            if (String.IsNullOrWhiteSpace(serialNumber)) throw new ArgumentException("Serial number not specified.", nameof(serialNumber));
            if (ownerAuthenticationKey == null) throw new ArgumentNullException(nameof(ownerAuthenticationKey).ToString());
            if (String.IsNullOrWhiteSpace(ownerAuthenticationKey)) throw new ArgumentException("Owner authentication key not specified.", nameof(ownerAuthenticationKey));
            if (cameraPassword == null) throw new ArgumentNullException(nameof(cameraPassword).ToString());
            if (String.IsNullOrWhiteSpace(cameraPassword)) throw new ArgumentException("Camera password not specified.", nameof(cameraPassword));
            // The addresses and the tunnel server credentials are only checked for null. Blank
            // credentials are allowed and simply omit authentication.
            if (tunnelServerInternalAddress == null) throw new ArgumentNullException(nameof(tunnelServerInternalAddress).ToString());
            if (tunnelServerExternalAddress == null) throw new ArgumentNullException(nameof(tunnelServerExternalAddress).ToString());
            if (tunnelServerUser == null) throw new ArgumentNullException(nameof(tunnelServerUser).ToString());
            if (tunnelServerPassword == null) throw new ArgumentNullException(nameof(tunnelServerPassword).ToString());

            ILog log = LogManager.GetLogger("AxisOneClick");
            log.LogInfo("RegisterHardware - Serial#: {0}", serialNumber);

            UriBuilder uriBuilder;
            // Only the scheme, host and port of the address are kept. Any path, query or fragment
            // it carried is replaced by the admin path.
            uriBuilder = new UriBuilder(tunnelServerInternalAddress.Scheme, tunnelServerInternalAddress.Host, tunnelServerInternalAddress.Port);
            uriBuilder.Path = @"/admin/dispatch.cgi";
            var registrationRequest = WebRequest.CreateHttp(uriBuilder.Uri);
            // Pipelining and keep-alive are off, so each call uses its own connection and closes
            // it after the response.
            registrationRequest.Pipelined = false;
            registrationRequest.KeepAlive = false;
            registrationRequest.Method = "POST";
            registrationRequest.ContentType = "application/x-www-form-urlencoded";
            // The body is sent without first waiting for a 100 Continue reply, and small writes
            // are not held back by Nagle batching.
            registrationRequest.ServicePoint.Expect100Continue = false;
            registrationRequest.ServicePoint.UseNagleAlgorithm = false;
            // Credentials are attached only when both user and password are non-blank. Empty
            // strings pass the null checks above and result in an anonymous request, which the
            // server may answer with 401.
            if (!String.IsNullOrWhiteSpace(tunnelServerUser) && !String.IsNullOrWhiteSpace(tunnelServerPassword))
            {
                var credentials = new System.Net.NetworkCredential(tunnelServerUser, tunnelServerPassword);
                registrationRequest.Credentials = credentials;
            }

            var dataBuffer = new StringBuilder();
            dataBuffer.Append("action=register");
            // The values are inserted as they are into a form-urlencoded body.
            dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&mac={0}", serialNumber);
            // The server field uses the external address, not the internal one the request goes
            // to. DnsSafeHost strips IPv6 brackets, so "[::1]:8080" becomes "::1:8080".
            dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&server={0}:{1}", tunnelServerExternalAddress.DnsSafeHost, tunnelServerExternalAddress.Port);
            dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&user={0}", dispatchUser);
            // The debug log is written before the password fields are appended, so the dispatch
            // password and the camera credentials never appear in this log line. Appending them
            // earlier would put them in the log.
            log.LogDebug("RegisterHardware - Uri: {0}; Data: {1}", uriBuilder.Uri.AbsoluteUri, dataBuffer.ToString());
            dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&pass={0}", dispatchPassword);
            // The match is exact and ordinal, so "Pass" or " pass" do not count. For that one
            // value the owner authentication key is sent as "oak" and the camera password is not
            // sent. For any other value the camera password is sent as "campass" and the key is
            // not sent. Exactly one of the two fields is always present.
            if (String.Equals(cameraPassword, "pass", StringComparison.Ordinal))
            {
                dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&oak={0}", ownerAuthenticationKey);
            }
            else
            {
                dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&campass={0}", cameraPassword);
            }

            // ContentLength must be the UTF-8 byte count, not the character count. A serial such
            // as "é" takes 2 bytes for 1 character.
            var dataArray = Encoding.UTF8.GetBytes(dataBuffer.ToString());
            registrationRequest.ContentLength = dataArray.Length;
            try
            {
                using (Stream body = registrationRequest.GetRequestStream())
                {
                    body.Write(dataArray, 0, dataArray.Length);
                }
            }
            catch (WebException wex)
            {
                log.LogWarning("RegisterHardware - Failed to connect to the secure tunnel server.");
                throw new ConnectException("Failed to connect to the secure tunnel server.", wex);
            }
            catch (IOException ioex)
            {
                log.LogWarning("RegisterHardware - I/O Exception: {0}", ioex.Message);
                throw;
            }

            HttpWebResponse registrationResponse;
            try
            {
                registrationResponse = (HttpWebResponse)registrationRequest.GetResponse();
            }
            catch (WebException webEx)
            {
                System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Response: {0}", webEx.Response != null ? webEx.Response.GetType().ToString() : "<NULL>"));
                registrationResponse = webEx.Response as HttpWebResponse;
                // No HTTP response at all, such as a timeout or DNS failure, is a registration
                // failure, not a ConnectException.
                if (registrationResponse == null)
                {
                    log.LogWarning("RegisterHardware - Registration failed (no response).");
                    throw new RegistrationException("Registration failed (no response).", webEx);
                }

                // The content MAY have values in case of an error
                if (registrationResponse.StatusCode != HttpStatusCode.BadRequest)
                {
                    if (registrationResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        log.LogWarning("RegisterHardware - The user name or password for the tunnel server was wrong or missing (401). Exception: {0}", webEx.Message);
                        throw new AuthenticationException("The user name or password for the tunnel server was wrong or missing (401).", webEx);
                    }

                    log.LogWarning("RegisterHardware - The registration failed. HTTP Status code: {0}; Exception: {1}", registrationResponse.StatusCode, webEx.Message);
                    throw new RegistrationException(string.Format(CultureInfo.InvariantCulture, "The registration failed. HTTP Status code: {0}", registrationResponse.StatusCode), webEx);
                }
            }

            var responseData = registrationResponse.GetResponseStream();
            var originalResponse = new StringBuilder();
            var responseValues = new Dictionary<string, string>();
            using (var reader = new StreamReader(responseData, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    log.LogDebug("RegisterHardware - Response line: {0}", line);
                    originalResponse.AppendLine(line);
                    // Only lines of the form key=value, with exactly one '=', are kept as values.
                    // A key may not contain '<' or '>', so HTML markup lines are skipped. For
                    // example "dbcamerastatus=updated" yields the key "dbcamerastatus" and the
                    // value "updated". A line such as "a=b=c" is not matched and is ignored.
                    var matcher = Regex.Match(line, "^(?<key>[^<>=]+)=(?<value>[^=]+)$");
                    if (matcher.Success)
                    {
                        var key = matcher.Groups["key"].Value;
                        // When a key repeats, the first value wins, so a later line can never
                        // override an earlier one.
                        if (!responseValues.ContainsKey(key))
                        {
                            responseValues.Add(key, matcher.Groups["value"].Value);
                        }
                    }
                    else if (Regex.IsMatch(line, "Could not connect to any configured dispatcher") && !responseValues.ContainsKey("error"))
                    {
                        responseValues.Add("error", line);
                    }
                }
            }

            // A copy is taken so the forced value does not change what is logged. The logs always
            // show the real status.
            var httpStatusCode = registrationResponse.StatusCode;
            // Any "error" value in the body overrides the HTTP status. A 200 response that carries
            // an error is therefore not treated as success.
            if (responseValues.ContainsKey("error"))
            {
                // Force status code to BadRequest if there was an error.
                httpStatusCode = HttpStatusCode.BadRequest;
            }
            if (httpStatusCode == HttpStatusCode.OK)
            {
                log.LogInfo("RegisterHardware - The registration succeeded. HTTP Status code: {0} ({1})", (int)registrationResponse.StatusCode, registrationResponse.StatusCode);
                return;
            }
            else if (httpStatusCode == HttpStatusCode.BadRequest)
            {
                // A 400 response still counts as success when the body reports the camera row as
                // "updated" or "inserted". This is why a 400 is not thrown in the catch block but
                // is read here. The comparison is ordinal and case-sensitive.
                if (responseValues.TryGetValue("dbcamerastatus", out var cameraStatus))
                {
                    // If an "error" key is present, these success statuses are still accepted.
                    // Only the status code was forced to BadRequest, and this check does not look
                    // at "error".
                    if (String.Equals(cameraStatus, "updated") || String.Equals(cameraStatus, "inserted"))
                    {
                        log.LogInfo("RegisterHardware - The registration succeeded. HTTP Status code: {0}; Camera status: {1}", registrationResponse.StatusCode, cameraStatus);
                        return;
                    }
                }
            }
            
            // This is reached for every outcome that is neither OK nor an accepted 400. That
            // includes OK that was downgraded by an error and any other status read from the body.
            // Errors that do not match one of the known texts fall through to
            // UnknownRegisterException.
            if (responseValues.TryGetValue("error", out var error))
            {
                if (String.Equals(error, "subscription key check failed.", StringComparison.OrdinalIgnoreCase))
                {
                    log.LogWarning("RegisterHardware - The registration failed. HTTP Status code: {0} ({1}); Subscription key check failed", (int)registrationResponse.StatusCode, registrationResponse.StatusCode);
                    throw new SubscriptionKeyCheckException("Subscription key check failed.", originalResponse.ToString());
                }
                else if (String.Equals(error, "Authentication error.", StringComparison.OrdinalIgnoreCase) || Regex.IsMatch(error, "^Provider (?<user>.+) not found\\.$"))
                {
                    log.LogWarning("RegisterHardware - The registration failed. HTTP Status code: {0} ({1}); Dispatcher authentication failed.", (int)registrationResponse.StatusCode, registrationResponse.StatusCode);
                    throw new DispatcherAuthenticationException("Dispatcher authentication failed.", originalResponse.ToString());
                }
                else if (Regex.IsMatch(error, "Could not connect to any configured dispatcher"))
                {
                    log.LogWarning("RegisterHardware - The registration failed. HTTP Status code: {0} ({1}); Failed to communicate with the dispatcher service.", (int)registrationResponse.StatusCode, registrationResponse.StatusCode);
                    throw new DispatcherCommunicationException("Failed to communicate with the dispatcher service.", originalResponse.ToString());
                }
            }

            // Any response that was not classified above ends here, carrying the full body text.
            log.LogWarning("RegisterHardware - The registration failed. HTTP Status code: {0} ({1}); An unexpected error was received from the ST Server during registration.", (int)registrationResponse.StatusCode, registrationResponse.StatusCode);
            throw new UnknownRegisterException("An unexpected error was received from the ST Server during registration.", originalResponse.ToString());
        }

        /// <summary>
        /// Unregisters a hardware device (camera or blade) from the Secure Tunnel server.
        /// </summary>
        /// <param name="dispatchUser">The user name to connect to the Secure Tunnel server</param>
        /// <param name="dispatchPassword">The password to connect to the Secure Tunnel server</param>
        /// <param name="serialNumber">The serial number ("MAC" address) of the hardware (camera or blade)</param>
        /// <param name="tunnelServerInternalAddress">The address to the Secure Tunnel services</param>
        /// <param name="tunnelServerUser">The user name to connect to the Secure Tunnel server services</param>
        /// <param name="tunnelServerPassword">The password to connect to the Secure Tunnel server services</param>
        /// <exception cref="UnregistrationException">Unregistration attempt failed</exception>
        /// <exception cref="UnknownUnregisterException">Unregistration attempt failed (unknown error)</exception>
        /// <exception cref="ConnectException">Failed to connect to the Secure Tunnel server</exception>
        /// <exception cref="AuthenticationException">Secure Tunnel server service user authentication failed</exception>
        /// <exception cref="DispatcherAuthenticationException">Secure Tunnel dispatch service authentication failed</exception>
        public static void UnregisterHardware(
            string dispatchUser,
            string dispatchPassword,
            string serialNumber, 
            Uri tunnelServerInternalAddress, 
            string tunnelServerUser, 
            string tunnelServerPassword)
        {
            // Validation mirrors RegisterHardware, without the key, camera password and external
            // address.
            if (dispatchUser == null) throw new ArgumentNullException(nameof(dispatchUser).ToString());
            if (String.IsNullOrWhiteSpace(dispatchUser)) throw new ArgumentException("Dispatch service user not specified.", nameof(dispatchUser));
            if (dispatchPassword == null) throw new ArgumentNullException(nameof(dispatchPassword).ToString());
            if (String.IsNullOrWhiteSpace(dispatchPassword)) throw new ArgumentException("Dispatch service password not specified.", nameof(dispatchPassword));
            if (serialNumber == null) throw new ArgumentNullException(nameof(serialNumber).ToString());
            if (String.IsNullOrWhiteSpace(serialNumber)) throw new ArgumentException("Serial number not specified.", nameof(serialNumber));
            if (tunnelServerInternalAddress == null) throw new ArgumentNullException(nameof(tunnelServerInternalAddress).ToString());
            if (tunnelServerUser == null) throw new ArgumentNullException(nameof(tunnelServerUser).ToString());
            if (tunnelServerPassword == null) throw new ArgumentNullException(nameof(tunnelServerPassword).ToString());

            ILog log = LogManager.GetLogger("AxisOneClick");
            log.LogInfo("UnregisterHardware - Serial#: {0}", serialNumber);

            UriBuilder uriBuilder;
            // Only the scheme, host and port are kept. The path is replaced by the same dispatch
            // endpoint that registration uses.
            uriBuilder = new UriBuilder(tunnelServerInternalAddress.Scheme, tunnelServerInternalAddress.Host, tunnelServerInternalAddress.Port);
            uriBuilder.Path = @"/admin/dispatch.cgi";
            var unregistrationRequest = WebRequest.CreateHttp(uriBuilder.Uri);
            unregistrationRequest.Pipelined = false;
            unregistrationRequest.KeepAlive = false;
            unregistrationRequest.Method = "POST";
            unregistrationRequest.ContentType = "application/x-www-form-urlencoded";
            unregistrationRequest.ServicePoint.Expect100Continue = false;
            unregistrationRequest.ServicePoint.UseNagleAlgorithm = false;
            // Credentials are sent only when both user and password are non-blank.
            if (!String.IsNullOrWhiteSpace(tunnelServerUser) && !String.IsNullOrWhiteSpace(tunnelServerPassword))
            {
                var credentials = new System.Net.NetworkCredential(tunnelServerUser, tunnelServerPassword);
                unregistrationRequest.Credentials = credentials;
            }

            var dataBuffer = new StringBuilder();
            dataBuffer.Append("action=unregister");
            dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&mac={0}", serialNumber);
            dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&user={0}", dispatchUser);
            // The log line is written before the dispatch password is appended, so the password
            // never reaches the log.
            log.LogDebug("UnregisterHardware - Uri: {0}; Data: {1}", uriBuilder.Uri.AbsoluteUri, dataBuffer.ToString());
            dataBuffer.AppendFormat(CultureInfo.InvariantCulture, "&pass={0}", dispatchPassword);

            // ContentLength is the UTF-8 byte count of the body.
            var dataArray = Encoding.UTF8.GetBytes(dataBuffer.ToString());
            unregistrationRequest.ContentLength = dataArray.Length;
            try
            {
                using (Stream body = unregistrationRequest.GetRequestStream())
                {
                    body.Write(dataArray, 0, dataArray.Length);
                }
            }
            catch (WebException wex)
            {
                log.LogWarning("UnregisterHardware - Failed to connect to the secure tunnel server.");
                throw new ConnectException("Failed to connect to the secure tunnel server.", wex);
            }
            catch (IOException ioex)
            {
                log.LogWarning("UnregisterHardware - I/O Exception: {0}", ioex.Message);
                throw;
            }

            HttpWebResponse unregistrationResponse;
            try
            {
                unregistrationResponse = (HttpWebResponse)unregistrationRequest.GetResponse();
            }
            catch (WebException webEx)
            {
                System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Response: {0}", webEx.Response != null ? webEx.Response.GetType().ToString() : "<NULL>"));
                unregistrationResponse = webEx.Response as HttpWebResponse;
                // No response at all raises UnregistrationException, not ConnectException.
                if (unregistrationResponse == null)
                {
                    log.LogWarning("UnregisterHardware - The unregistration failed (no response).");
                    throw new UnregistrationException("The unregistration failed (no response).", webEx);
                }

                // The content MAY have values in case of an error
                if (unregistrationResponse.StatusCode != HttpStatusCode.BadRequest)
                {
                    if (unregistrationResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        log.LogWarning("UnregisterHardware - The user name or password for the tunnel server was wrong or missing (401). Exception: {0}", webEx.Message);
                        throw new AuthenticationException("The user name or password for the tunnel server was wrong or missing (401).", webEx);
                    }

                    log.LogWarning("UnregisterHardware - The unregistration failed. HTTP Status code: {0}; Exception: {1}", unregistrationResponse.StatusCode, webEx.Message);
                    throw new UnregistrationException("The unregistration failed.", webEx);
                }
            }

            var responseData = unregistrationResponse.GetResponseStream();
            var originalResponse = new StringBuilder();
            var responseValues = new Dictionary<string, string>();
            using (var reader = new StreamReader(responseData, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    log.LogDebug("UnregisterHardware - Response line: {0}", line);
                    originalResponse.AppendLine(line);
                    // The parsing follows the same rules as registration. Only single '=' lines
                    // without '<' or '>' are kept, and the first value for a key wins.
                    var matcher = Regex.Match(line, "^(?<key>[^<>=]+)=(?<value>[^=]+)$");
                    if (matcher.Success)
                    {
                        var key = matcher.Groups["key"].Value;
                        if (!responseValues.ContainsKey(key))
                        {
                            responseValues.Add(key, matcher.Groups["value"].Value);
                        }
                    }
                    else if (Regex.IsMatch(line, "Could not connect to any configured dispatcher") && !responseValues.ContainsKey("error"))
                    {
                        responseValues.Add("error", line);
                    }
                }
            }

            // Unlike registration, an "error" value in a 200 body does not override success. A 400
            // is never treated as success here.
            if (unregistrationResponse.StatusCode == HttpStatusCode.OK)
            {
                log.LogInfo("UnregisterHardware - The unregistration succeeded. HTTP Status code: {0} ({1})", (int)unregistrationResponse.StatusCode, unregistrationResponse.StatusCode);
                return;
            }

            if (responseValues.TryGetValue("error", out var error))
            {
                // A failed subscription key check is not recognised here. Such an error falls
                // through to UnknownUnregisterException.
                if (String.Equals(error, "Authentication error.", StringComparison.OrdinalIgnoreCase) || Regex.IsMatch(error, "^Provider (?<user>.+) not found\\.$"))
                {
                    log.LogWarning("UnregisterHardware - The unregistration failed. HTTP Status code: {0} ({1}); Dispatcher authentication failed.", (int)unregistrationResponse.StatusCode, unregistrationResponse.StatusCode);
                    throw new DispatcherAuthenticationException("Dispatcher authentication failed.", originalResponse.ToString());
                }
                else if (Regex.IsMatch(error, "Could not connect to any configured dispatcher"))
                {
                    log.LogWarning("UnregisterHardware - The unregistration failed. HTTP Status code: {0} ({1}); Failed to communicate with the dispatcher service.", (int)unregistrationResponse.StatusCode, unregistrationResponse.StatusCode);
                    throw new DispatcherCommunicationException("Failed to communicate with the dispatcher service.", originalResponse.ToString());
                }
            }

            // Any unclassified 400 ends here with the full body text attached.
            log.LogWarning("UnregisterHardware - The registration failed. HTTP Status code: {0} ({1}); An unexpected error was received from the ST Server during unregistration.", (int)unregistrationResponse.StatusCode, unregistrationResponse.StatusCode);
            throw new UnknownUnregisterException("An unexpected error was received from the ST Server during unregistration.", originalResponse.ToString());
        }

        /// <summary>
        /// Gets the current state of the device connections toward the Secure Tunnel server.
        /// </summary>
        /// <param name="tunnelServerInternalAddress">The address to the Secure Tunnel services</param>
        /// <param name="tunnelServerUser">The user name to connect to the Secure Tunnel server services</param>
        /// <param name="tunnelServerPassword">The password to connect to the Secure Tunnel server services</param>
        /// <returns>An array of serial numbers ("MAC" addresses) of cameras that are currently connected to the secure tunnel</returns>
        /// <exception cref="ConnectException">Failed to connect to the Secure Tunnel server</exception>
        /// <exception cref="AuthenticationException">Secure Tunnel server service user authentication failed</exception>
        public static string[] GetConnectedCameras(
            Uri tunnelServerInternalAddress, 
            string tunnelServerUser, 
            string tunnelServerPassword)
        {
            if (tunnelServerInternalAddress == null) throw new ArgumentNullException(nameof(tunnelServerInternalAddress).ToString());
            if (tunnelServerUser == null) throw new ArgumentNullException(nameof(tunnelServerUser).ToString());
            if (tunnelServerPassword == null) throw new ArgumentNullException(nameof(tunnelServerPassword).ToString());

            // Only the scheme, host and port are kept, and the status endpoint replaces any path.
            var uriBuilder = new UriBuilder(tunnelServerInternalAddress.Scheme, tunnelServerInternalAddress.Host, tunnelServerInternalAddress.Port);
            uriBuilder.Path = @"/admin/status.cgi";
            var stStatusRequest = WebRequest.CreateHttp(uriBuilder.Uri);
            stStatusRequest.Pipelined = false;
            stStatusRequest.KeepAlive = false;
            // Credentials are attached only when both user and password are non-blank.
            if (!String.IsNullOrWhiteSpace(tunnelServerUser) && !String.IsNullOrWhiteSpace(tunnelServerPassword))
            {
                var credentials = new System.Net.NetworkCredential(tunnelServerUser, tunnelServerPassword);
                stStatusRequest.Credentials = credentials;
            }

            HttpWebResponse stStatusResponse;
            try
            {
                stStatusResponse = (HttpWebResponse)stStatusRequest.GetResponse();
            }
            catch (WebException webEx)
            {
                System.Diagnostics.Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Response: {0}", webEx.Response != null ? webEx.Response.GetType().ToString() : "<NULL>"));
                stStatusResponse = webEx.Response as HttpWebResponse;
                // This method raises ConnectException for every failure except 401. The response
                // body is never read on an error status.
                if (stStatusResponse == null)
                {
                    throw new ConnectException("The request failed (no response).", webEx);
                }

                if (stStatusResponse.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new AuthenticationException("The user name or password for the tunnel server was wrong or missing (401).", webEx);
                }

                throw new ConnectException("Failed to connect to the secure tunnel server.", webEx);
            }

            var responseData = stStatusResponse.GetResponseStream();
            var cameras = new List<string>();
            using (var reader = new StreamReader(responseData, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // The match is case-insensitive and anchored at the line start, and takes the
                    // 12 hex digits after "id=<digits>.". For example "id=3.00408C123456 ..."
                    // yields "00408C123456" with its case kept. Lines of any other shape are
                    // skipped, and duplicates are kept.
                    var matcher = Regex.Match(line, "^id=[0-9]+\\.(?<MAC>[0-9a-f]{12})", RegexOptions.IgnoreCase);
                    if (matcher.Success)
                    {
                        cameras.Add(matcher.Groups["MAC"].Value);
                    }
                }
            }

            // An empty list means no line matched. It is not reported as an error.
            return cameras.ToArray();
        }

        /// <summary>
        /// Tests network connectivity and credential validity for the Tunnel server.
        /// </summary>
        /// <param name="tunnelServerInternalAddress">The address to the Secure Tunnel services</param>
        /// <param name="tunnelServerUser">The user name to connect to the Secure Tunnel server services</param>
        /// <param name="tunnelServerPassword">The password to connect to the Secure Tunnel server services</param>
        /// <exception cref="ConnectException">Failed to connect to the Secure Tunnel server</exception>
        /// <exception cref="AuthenticationException">Secure Tunnel server service user authentication failed</exception>
        public static void TestConnectionAndCredentials(
            Uri tunnelServerInternalAddress,
            string tunnelServerUser,
            string tunnelServerPassword)
        {
            // The camera list is discarded. Success means only that the status request returned a
            // 2xx response. Exceptions propagate unchanged from GetConnectedCameras.
            try
            {
                var cameras = GetConnectedCameras(tunnelServerInternalAddress, tunnelServerUser, tunnelServerPassword);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Secure Tunnel Server connect exception.
    /// </summary>
    [Serializable]
    public class ConnectException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectException"/> class.
        /// </summary>
        public ConnectException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public ConnectException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public ConnectException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected ConnectException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Secure Tunnel Server authentication exception.
    /// </summary>
    [Serializable]
    public class AuthenticationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationException"/> class.
        /// </summary>
        public AuthenticationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public AuthenticationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public AuthenticationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected AuthenticationException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Secure Tunnel Server related exception.
    /// </summary>
    [Serializable]
    public class SecureTunnelServerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SecureTunnelServerException"/> class.
        /// </summary>
        public SecureTunnelServerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecureTunnelServerException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public SecureTunnelServerException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecureTunnelServerException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public SecureTunnelServerException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecureTunnelServerException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected SecureTunnelServerException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Secure Tunnel dispatch service authentication exception.
    /// </summary>
    [Serializable]
    public class DispatcherAuthenticationException : SecureTunnelServerException
    {
        /// <summary>
        /// Gets the original web service response.
        /// </summary>
        public string OriginalResponse { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherAuthenticationException"/> class.
        /// </summary>
        public DispatcherAuthenticationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherAuthenticationException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public DispatcherAuthenticationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherAuthenticationException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public DispatcherAuthenticationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherAuthenticationException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected DispatcherAuthenticationException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
            // The info argument is checked for null defensively. The base constructor has already
            // consumed it.
            if (info != null)
            {
                // The key must match the name written in GetObjectData, or deserialization fails.
                OriginalResponse = info.GetString("OriginalResponse");
            }
        }

        /// <summary>
        /// Sets the serialization information with data about the exception.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="info"/> is null</exception>
        public override void GetObjectData(
           SerializationInfo info,
           StreamingContext context)
        {
            if (info == null) { throw new ArgumentNullException(nameof(info).ToString()); }

            // OriginalResponse is stored alongside the base exception data, so it survives
            // serialization across remoting or AppDomain boundaries.
            info.AddValue("OriginalResponse", OriginalResponse);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherAuthenticationException"/> class with the specified message and original response.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="originalResponse">The original response from the web service.</param>
        public DispatcherAuthenticationException(string message, string originalResponse) : base(message)
        {
            // The body text is attached without an inner exception, because these errors come from
            // a parsed response and not from a thrown one.
            OriginalResponse = originalResponse;
        }
    }

    /// <summary>
    /// Secure Tunnel subscription key check exception.
    /// </summary>
    [Serializable]
    public class SubscriptionKeyCheckException : SecureTunnelServerException
    {
        /// <summary>
        /// Gets the original web service response.
        /// </summary>
        public string OriginalResponse { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubscriptionKeyCheckException"/> class.
        /// </summary>
        public SubscriptionKeyCheckException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubscriptionKeyCheckException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public SubscriptionKeyCheckException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubscriptionKeyCheckException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public SubscriptionKeyCheckException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubscriptionKeyCheckException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected SubscriptionKeyCheckException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
            if (info != null)
            {
                // The key must match the name written in GetObjectData.
                OriginalResponse = info.GetString("OriginalResponse");
            }
        }

        /// <summary>
        /// Sets the serialization information with data about the exception.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="info"/> is null</exception>
        public override void GetObjectData(
           SerializationInfo info,
           StreamingContext context)
        {
            if (info == null) { throw new ArgumentNullException(nameof(info).ToString()); }

            // OriginalResponse is stored so it survives serialization.
            info.AddValue("OriginalResponse", OriginalResponse);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SubscriptionKeyCheckException"/> class with the specified message and original response.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="originalResponse">The original response from the web service.</param>
        public SubscriptionKeyCheckException(string message, string originalResponse) : base(message)
        {
            OriginalResponse = originalResponse;
        }
    }

    /// <summary>
    /// Secure Tunnel dispatch service communication exception.
    /// </summary>
    [Serializable]
    public class DispatcherCommunicationException : SecureTunnelServerException
    {
        /// <summary>
        /// Gets the original web service response.
        /// </summary>
        public string OriginalResponse { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherCommunicationException"/> class.
        /// </summary>
        public DispatcherCommunicationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherCommunicationException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public DispatcherCommunicationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherCommunicationException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public DispatcherCommunicationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherCommunicationException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected DispatcherCommunicationException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
            if (info != null)
            {
                // The key must match the name written in GetObjectData.
                OriginalResponse = info.GetString("OriginalResponse");
            }
        }

        /// <summary>
        /// Sets the serialization information with data about the exception.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="info"/> is null</exception>
        public override void GetObjectData(
           SerializationInfo info,
           StreamingContext context)
        {
            if (info == null) { throw new ArgumentNullException(nameof(info).ToString()); }

            // OriginalResponse is stored so it survives serialization.
            info.AddValue("OriginalResponse", OriginalResponse);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DispatcherCommunicationException"/> class with the specified message and original response.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="originalResponse">The original response from the web service.</param>
        public DispatcherCommunicationException(string message, string originalResponse) : base(message)
        {
            OriginalResponse = originalResponse;
        }
    }

    /// <summary>
    /// Secure Tunnel Server registration exception.
    /// </summary>
    [Serializable]
    public class RegistrationException : SecureTunnelServerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationException"/> class.
        /// </summary>
        public RegistrationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public RegistrationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public RegistrationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegistrationException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected RegistrationException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Secure Tunnel Server unknown registration exception.
    /// </summary>
    [Serializable]
    public class UnknownRegisterException : SecureTunnelServerException
    {
        /// <summary>
        /// Gets the original web service response.
        /// </summary>
        public string OriginalResponse { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownRegisterException"/> class.
        /// </summary>
        public UnknownRegisterException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownRegisterException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public UnknownRegisterException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownRegisterException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public UnknownRegisterException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownRegisterException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected UnknownRegisterException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
            if (info != null)
            {
                // The key must match the name written in GetObjectData.
                OriginalResponse = info.GetString("OriginalResponse");
            }
        }

        /// <summary>
        /// Sets the serialization information with data about the exception.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="info"/> is null</exception>
        public override void GetObjectData(
           SerializationInfo info,
           StreamingContext context)
        {
            if (info == null) { throw new ArgumentNullException(nameof(info).ToString()); }

            // OriginalResponse is stored so it survives serialization.
            info.AddValue("OriginalResponse", OriginalResponse);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownRegisterException"/> class with the specified message and original response.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="originalResponse">The original response from the web service.</param>
        public UnknownRegisterException(string message, string originalResponse) : base(message)
        {
            OriginalResponse = originalResponse;
        }
    }

    /// <summary>
    /// Secure Tunnel Server unregistration exception.
    /// </summary>
    [Serializable]
    public class UnregistrationException : SecureTunnelServerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnregistrationException"/> class.
        /// </summary>
        public UnregistrationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregistrationException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        public UnregistrationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregistrationException"/> class with the specified message and exception.
        /// </summary>
        /// <param name="message">The plain text message associated with the exception.</param>
        /// <param name="inner">The inner exception that caused the current exception.</param>
        public UnregistrationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnregistrationException"/> class with the specified serialization information and context for deserialization.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The contextual information about the source or destination.</param>
        protected UnregistrationException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
        }
    }
}
