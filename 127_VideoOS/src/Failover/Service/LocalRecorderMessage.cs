/*
 * Sends one failover message to the recording server on the local machine over TCP and turns its
 * one-line reply into a FailoverMessageResult. SendMessageAsync runs the whole exchange on a task.
 * It opens a loopback socket with retries and wraps it in a stream that may be secured and that
 * carries a freshly refreshed token. It then writes the message and reads a CRLF-terminated reply.
 * Each exchange also sets or clears the shared state's SSL and authorization error flags under its
 * SyncRoot. Static flags keep the log and status entries for these outcomes from repeating.
 * Failures reach the caller as result values, not exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Common.Integration.Utilities;
using VideoOS.Common.Integration.Utilities.Logging;
using VideoOS.Failover.Service.Logging;
using VideoOS.Failover.Service.Properties;
using VideoOS.Vms.Types;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// Local Recorder Message
    /// </summary>
    class LocalRecorderMessage
    {
        /// <summary>
        /// Guards the three static log flags, which are shared by every instance and thread.
        /// </summary>
        static object sync = new object();

        static bool secureConnectionFailureLogged = false;
        static bool authorizationFailureLogged = false;
        static bool authorizationSuccessLogged = false;
        /// <summary>
        /// Writes the encrypted-connection failure to the log server the first time only. Nothing
        /// here clears its flag, so later failures stay silent.
        /// </summary>
        static void LogLocalSecureConnectionErrorOnce()
        {
            lock (sync)
            {
                if (!secureConnectionFailureLogged)
                {
                    ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerUnableToConnectEncryptedToLocalRecorder, null);
                    secureConnectionFailureLogged = true;
                }
            }
        }

        /// <summary>
        /// Logs an authorization failure once and clears the success flag, so the next success is
        /// logged again. Repeated failures in a row log nothing more.
        /// </summary>
        static void LogLocalAuthorizationErrorOnce()
        {
            lock (sync)
            {
                if (!authorizationFailureLogged)
                {
                    ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerAuthorizationFailedWithLocalRecorder, null);
                    authorizationFailureLogged = true;
                    authorizationSuccessLogged = false;
                }
            }
        }

        /// <summary>
        /// Counterpart of the failure logger: logs success once per run of successes and re-arms
        /// failure logging.
        /// </summary>
        static void LogLocalAuthorizationSuccessOnce()
        {
            lock (sync)
            {
                if (!authorizationSuccessLogged)
                {
                    StatusMessage.Instance.Log(Resource.FailoverServerAuthorizedMessage, "local recording server");
                    authorizationSuccessLogged = true; 
                    authorizationFailureLogged = false;
                }
            }
        }

        private readonly FailoverMessage message;
        private readonly int recorderPort;
        private bool secureCommunicationEnabled;

        private LocalRecorderMessage(FailoverMessage message, ushort port, bool secureCommunicationEnabled)
        {
            this.message = message;
            recorderPort = port;
            this.secureCommunicationEnabled = secureCommunicationEnabled;
        }

        /// <summary>
        /// Opens the connection, performs one exchange and maps the outcome. An
        /// AuthenticationException sets the SSL error flag and returns SSL_HANDSHAKE_ERROR_ALERT.
        /// An UnauthorizedAccessException, such as TokenHandler.RefreshToken throws when it cannot
        /// get a token, sets the authorization flag and returns AUTHORIZATION_ERROR_ALERT. An
        /// IOException returns Invalid. Other exceptions propagate to SendMessageAsync.
        /// </summary>
        private FailoverMessageResult SendMessage()
        {
                using (var connection = CreateConnection())
                {
                    // CreateConnection returns null once every attempt has failed; a using block
                    // accepts a null resource.
                    if (connection == null)
                    {
                        FailoverModule.Logger.LogWarning("Unable to send failover message '{0}' to Recorder. A connection could not be established to the Recorder.", message);
                        return FailoverMessageResult.Invalid;
                    }
                    SslOrNetworkStream stream = null;
                    try
                    {
                        var messageResult = FailoverMessageResult.Unassigned;
                        try
                        {
                            // The token is refreshed before the stream is created for every
                            // message, so a token failure surfaces here before anything is sent.
                            stream = SslOrNetworkStream.CreateClient(connection, secureCommunicationEnabled, ServerModule.FullHostName, ReceiveTimeout, FailoverModule.Instance.FailoverTokenHandler.RefreshToken());
                            messageResult = SendMessage(stream);
                            // Reached whenever the exchange did not throw, even for an INVALID or
                            // NO_REPLY result. It therefore counts as success, clears both error
                            // flags and resets every watch item's errors.
                            LogLocalAuthorizationSuccessOnce();
                            SetHasSslErrorState(false);
                            SetHasAuthorizationErrorState(false);
                            ResetRecorderWatchItemErrors();
                        }
                        catch (AuthenticationException)
                        {
                            SetHasSslErrorState(true);
                            LogLocalSecureConnectionErrorOnce();
                            FailoverModule.Logger.LogWarning("Unable to send message '{0}' to failover recorder. A SslOrNetworkStream could not be established to the failover recorder.", message);
                            messageResult = new FailoverMessageResult(FailoverMessage.SSL_HANDSHAKE_ERROR_ALERT);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            SetHasAuthorizationErrorState(true);
                            LogLocalAuthorizationErrorOnce();
                            StatusMessage.Instance.Log(Resource.FailoverServerUnAuthorizedMessage, "local recording server");
                            FailoverModule.Logger.LogWarning("An Authorization error occurred when communicating with the local failover recorder. Going into waiting state to fetch a new valid token.");
                            messageResult = new FailoverMessageResult(FailoverMessage.AUTHORIZATION_ERROR_ALERT);
                        }
                        catch (System.IO.IOException)
                        {
                            FailoverModule.Logger.LogWarning("Failure in communicating with the failover recorder.");
                            messageResult = FailoverMessageResult.Invalid;
                        }
                        return messageResult;
                    }
                    finally
                    {
                        // The stream is disposed before the enclosing using block disposes the
                        // socket.
                        stream?.Dispose();
                        stream = null;
                    }
                }
            }
        private static void SetHasSslErrorState(bool hasError)
        {
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                FailoverServiceState.Instance.State.HasSslErrorWithLocalRecorder =
                    hasError;
            }
        }

        private static void SetHasAuthorizationErrorState(bool hasError)
        {
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                FailoverServiceState.Instance.State.HasAuthorizationErrorWithLocalRecorder =
                    hasError;
            }
        }

        private static void ResetRecorderWatchItemErrors()
        {
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                // Select with an assigning lambda, forced to run by ToList, sets Errors to None on
                // every watch item; the resulting list is discarded.
                FailoverServiceState.Instance.State.RecorderWatchItems.Select(rw => rw.Errors = RecorderWatchItemErrors.None).ToList();
            }
        }

        /// <summary>
        /// Writes the message text followed by CRLF, then reads one reply line, passing a limit of
        /// 1024. Any exception is logged and rethrown so the caller's catch blocks can map it.
        /// </summary>
        private FailoverMessageResult SendMessage(SslOrNetworkStream stream)
        {
            var reponse = string.Empty;
            var messageToSend = message.ToString();
            FailoverModule.Logger.LogDebug("Sending message '{0}' to recorder", messageToSend);
            try
            {
                FailoverModule.Logger.LogDebug("\tSending message...");

                stream.WriteEncodedWithCrLf(Encoding.UTF8, messageToSend);

                FailoverModule.Logger.LogDebug("\tWaiting for response...");

                reponse = stream.ReadEncodedToCrLf(Encoding.UTF8, 1024);
            }
            catch (Exception ex)
            {
                FailoverModule.Logger.LogWarning("Failure in communicating with local recorder. Exception:\r\n{0}", ex);
                throw;
            }

            return ProcessReply(reponse);
        }

        /// <summary>
        /// A reply is a set of fields separated by semicolons. The first field must parse
        /// case-sensitively as a FailoverMessage name, and the remaining fields become parameters
        /// in order. Example: "INVALID;x;y" gives INVALID with parameters x and y. A null or empty
        /// reply gives NO_REPLY.
        /// </summary>
        private FailoverMessageResult ProcessReply(string response)
        {
            FailoverModule.Logger.LogDebug("Processing reply: {0}", response);
            if (!String.IsNullOrEmpty(response))
            {
                var fields = response.Split(';');
                FailoverMessage outMessage = 0;
                if (!Enum.TryParse<FailoverMessage>(fields[0], false, out outMessage))
                {
                    FailoverModule.Logger.LogWarning("\tInvalid reply received from local recording server: {0}", response);
                    return new FailoverMessageResult(FailoverMessage.INVALID);
                }
                var parameters = new List<string>();
                if (fields.Length > 1)
                {
                    for (int i = 1; i < fields.Length; i++)
                    {
                        parameters.Add(fields[i]);
                    }
                }
                return new FailoverMessageResult(outMessage, parameters);
            }
            else
            {
                FailoverModule.Logger.LogWarning("Failover message '{0}' sent. No reply received from local recorder.", message);
                return new FailoverMessageResult(FailoverMessage.NO_REPLY);
            }
        }

        /// <summary>
        /// Connections go only to loopback addresses, IPv4 first and then IPv6 on each attempt.
        /// </summary>
        static readonly string LocalHostNameIPv4 = "127.0.0.1";
        static readonly string LocalHostNameIPv6 = "::1";
        
        /// <summary>
        /// Create a network connection to the local recorder.  If communication fails,
        /// attempt four more times. 
        /// </summary>
        /// <returns></returns>
        private Socket CreateConnection()
        {
            FailoverModule.Logger.LogDebug("Creating connection to recorder...");

            // The loop runs MaxConnectionAttempts + 1 times, which with 4 is five attempts. Each
            // attempt waits up to SleepInterval for each address family and then sleeps for
            // SleepInterval, including after the last attempt. A run where every attempt fails
            // therefore takes up to 5 × (2 + 2 + 2) = 30 seconds.
            for (int connectionAttempt = 0; connectionAttempt <= MaxConnectionAttempts; ++connectionAttempt)
            {
                if (Socket.OSSupportsIPv4)
                {
                    var lowerLocalHostNameIPv4 = LocalHostNameIPv4;
                    var sIPv4 = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    // The wait handle is signalled when the connect completes, whether it
                    // succeeded or failed, so Connected must still be checked. On timeout or
                    // failure the socket is closed, and the callback's EndConnect may then throw
                    // ObjectDisposedException.
                    if (sIPv4.BeginConnect(lowerLocalHostNameIPv4, recorderPort, ConnectCallback, sIPv4)
                        .AsyncWaitHandle.WaitOne(SleepInterval))
                    {
                        if (sIPv4.Connected)
                        {
                            FailoverModule.Logger.LogDebug("RecorderMessage connected via IPv4 to {0}, port {1}", lowerLocalHostNameIPv4, recorderPort);
                            return sIPv4;
                        }
                    }
                    sIPv4.Close();
                }
                if (Socket.OSSupportsIPv6)
                {
                    var lowerLocalHostNameIPv6 = LocalHostNameIPv6;
                    var sIPv6 = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);

                    if (sIPv6.BeginConnect(lowerLocalHostNameIPv6, recorderPort, ConnectCallback, sIPv6)
                        .AsyncWaitHandle.WaitOne(SleepInterval))
                    {
                        if (sIPv6.Connected)
                        {
                            FailoverModule.Logger.LogDebug("RecorderMessage connected via IPv6 to {0}, port {1}", lowerLocalHostNameIPv6, recorderPort);
                            return sIPv6;
                        }
                    }
                    sIPv6.Close();
                }

                FailoverModule.Logger.LogDebug("\tConnection failed.");
                Thread.Sleep(SleepInterval);
            }

            FailoverModule.Logger.LogWarning("\tConnection failed, max number of attempts reached.");
            return null;
        }

        /// <summary>
        /// Completes the asynchronous connect. Its errors are swallowed because CreateConnection
        /// judges the outcome by Connected and closes sockets it does not use.
        /// </summary>
        private static void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                var s = (Socket)ar.AsyncState;
                s.EndConnect(ar);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        #region Static Properties

        private const int SleepInterval = 2000;
        private const int MaxConnectionAttempts = 4;
        /// <summary>
        /// Passed to the stream as its receive timeout.
        /// </summary>
        private const int ReceiveTimeout = 3000;

        #endregion Static Properties

        #region Public Methods

        /// <summary>
        /// Each call builds a new instance and runs the blocking exchange, including its socket
        /// waits and sleeps, through Task.Factory.StartNew. Any exception not mapped inside becomes
        /// FailoverMessageResult.Invalid.
        /// </summary>
        public static Task<FailoverMessageResult> SendMessageAsync(FailoverMessage message, ushort port, bool secureCommunicationEnabled)
        {
            return Task<FailoverMessageResult>.Factory.StartNew(() =>
            {
                try
                {
                    var c = new LocalRecorderMessage(message, port, secureCommunicationEnabled);
                    return c.SendMessage();
                }
                catch
                {
                    return FailoverMessageResult.Invalid;
                }
            });
        }

        #endregion Public Methods
    }
}
