/*
 * Sends one FailoverMessage to the recording server on this machine over TCP and turns its
 * one-line reply back into a FailoverMessage. SendMessageAsync does the work on a task. The task
 * connects to the IPv4 and then the IPv6 loopback address with retries, and wraps the socket in an
 * SslOrNetworkStream carrying a freshly refreshed token. It then writes the message as a
 * CRLF-terminated UTF-8 line and parses the reply as an enum name. Each outcome also updates
 * shared state: the SSL and authorization error flags in FailoverServiceState, and the watch-item
 * errors, which are cleared on success. Static log-once flags share one lock; an SSL failure is
 * logged once, while authorization failure and success are each logged once until the other
 * occurs.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Failover.Service.Logging;
using VideoOS.Failover.Service.Properties;

namespace VideoOS.Failover.Service
{
	internal class RecorderMessage
	{
		/// <summary>
		/// Used both as the wait for each connect attempt and as the pause between rounds, in
		/// milliseconds.
		/// </summary>
		const int SleepInterval = 3000;
		/// <summary>
		/// The loop runs from 0 through this value inclusive, giving 11 rounds. With both address
		/// families available, each round can take up to 3 s for IPv4, 3 s for IPv6 and a 3 s
		/// pause, so a failed connection takes about 99 s.
		/// </summary>
		const int MaxConnectionAttempts = 10;
		/// <summary>
		/// Receive timeout in milliseconds, handed to the stream when it is created.
		/// </summary>
		const int ReceiveTimeout = 10000;
		const string LocalHostNameIPv4 = "127.0.0.1";
		const string LocalHostNameIPv6 = "::1";
		readonly FailoverMessage message;
		readonly int recorderPort;
		bool secureCommunicationEnabled;
		/// <summary>
		/// One lock shared by all instances, protecting the static log-once flags below.
		/// </summary>
		static object sync = new object();
		static bool secureConnectionFailureLogged = false;
        static bool authorizationFailureLogged = false;
        static bool authorizationSuccessLogged = false;

        /// <summary>
        /// Writes the encrypted-connection failure to the log server at most once per process;
        /// nothing in this class clears secureConnectionFailureLogged.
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

		static void LogLocalAuthorizationErrorOnce()
		{
			lock (sync)
			{
                if (!authorizationFailureLogged)
                {
                    ServerLog.WriteSystemLogToLogServer(LogEntryId.FailoverServerAuthorizationFailedWithLocalRecorder, null);
                    authorizationFailureLogged = true;
                    // Clearing the success flag means the next successful exchange is logged
                    // again, so failure and success messages alternate rather than repeat.
                    authorizationSuccessLogged = false;
                }
			}
		}

        static void LogLocalAuthorizationSuccessOnce()
        {
            lock(sync)
            {
                if (!authorizationSuccessLogged)
                {
                    StatusMessage.Instance.Log(Resource.FailoverServerAuthorizedMessage, "local recording server");
                    authorizationSuccessLogged = true;
                    authorizationFailureLogged = false;
                }
            }
        }

		/// <summary>
		/// Private constructor; instances exist only inside SendMessageAsync, one per message.
		/// </summary>
		private RecorderMessage(FailoverMessage message, ushort port, bool secureCommunicationEnabled)
		{
			this.message = message;
			this.recorderPort = port;
			this.secureCommunicationEnabled = secureCommunicationEnabled;
		}

		/// <summary>
		/// Sends a message to a local recorder.
		/// It does so by connecting to a local recorder and sending the message over a data stream.
		/// </summary>
		/// <returns></returns>
		FailoverMessage SendMessage()
		{
			// The socket is disposed when the method exits. A null result from CreateConnection is
			// also allowed by using.
			using (Socket recorderSocket = CreateConnection())
			{
				if (recorderSocket == null)
				{
					FailoverModule.Logger.LogWarning(
						"Unable to send failover message '{0}' to Recorder. A connection could not be established to the Recorder.", this.message);
					// Reached only after every connection attempt failed.
					return FailoverMessage.NO_REPLY;
				}

				SslOrNetworkStream stream = null;

				try
				{
                    FailoverMessage retVal = FailoverMessage.OK_MESSAGE;

                    // Send a message to recorder over a SSL/Network stream
                    try
					{
						// A new token is obtained for each send. The stream also gets the secure
						// flag, this host's full name and the receive timeout.
						stream = SslOrNetworkStream.CreateClient(
							recorderSocket,
							this.secureCommunicationEnabled,
							ServerModule.FullHostName,
							ReceiveTimeout,
							FailoverModule.Instance.FailoverTokenHandler.RefreshToken());
						retVal = SendMessage(stream);

                        // Runs whenever SendMessage returned without throwing, including when the
                        // reply parsed to NO_REPLY, so the error flags are cleared for any
                        // completed exchange.
                        LogLocalAuthorizationSuccessOnce();
						SetHasSslErrorState(false);
                        SetHasAuthorizationErrorState(false);
                        ResetRecorderWatchItemErrors();
                    }
                    catch (AuthenticationException)
                    {
                        SetHasSslErrorState(true);
                        LogLocalSecureConnectionErrorOnce();
                        FailoverModule.Logger.LogWarning("Unable to send message '{0}' to failover recorder. A SslOrNetworkStream could not be established to the failover recorder.", this.message);
						retVal = FailoverMessage.SSL_HANDSHAKE_ERROR_ALERT;
					}
					catch (UnauthorizedAccessException)
					{
						SetHasAuthorizationErrorState(true);
						LogLocalAuthorizationErrorOnce();
                        StatusMessage.Instance.Log(Resource.FailoverServerUnAuthorizedMessage, "local recording server");
                        FailoverModule.Logger.LogWarning("An Authorization error occurred when communicating with the local failover recorder. Going into waiting state to fetch a new valid token.");
						retVal = FailoverMessage.AUTHORIZATION_ERROR_ALERT;
					}
					catch (IOException)
					{
						FailoverModule.Logger.LogWarning("Failure in communicating with the failover recorder.");
						retVal = FailoverMessage.NO_REPLY;
					}

					return retVal;
				}
				finally
				{
					// The stream is disposed here, before the enclosing using disposes the socket
					// underneath it.
					stream?.Dispose();
					stream = null;
				}
			}
		}

		/// <summary>
		/// Written under the service state's SyncRoot so that code taking the same lock sees the
		/// flag change atomically.
		/// </summary>
		static void SetHasSslErrorState(bool hasError)
		{
			lock (FailoverServiceState.Instance.SyncRoot)
			{
				FailoverServiceState.Instance.State.HasSslErrorWithLocalRecorder = hasError;
			}
		}

        static void SetHasAuthorizationErrorState(bool hasError)
        {
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                FailoverServiceState.Instance.State.HasAuthorizationErrorWithLocalRecorder = hasError;
            }
        }

        static void ResetRecorderWatchItemErrors()
        {
            lock(FailoverServiceState.Instance.SyncRoot)
            {
                // Clears the errors on every watch item, not only one tied to the local recorder.
                foreach (var rw in FailoverServiceState.Instance.State.RecorderWatchItems)
                {
                    rw.Errors = RecorderWatchItemErrors.None;
                }
            }
        }

		/// <summary>
		/// Sends the message to the recorder.
		/// </summary>
		/// <param name="stream">The stream.</param>
		/// <returns></returns>
		FailoverMessage SendMessage(SslOrNetworkStream stream)
		{
			var replyString = string.Empty;
			var messageString = this.message.ToString();
			FailoverModule.Logger.LogDebug("Sending message '{0}' to recorder", messageString);

			try
			{
				// Send message
				FailoverModule.Logger.LogDebug("\tSending message...");
				// Messages are framed as one UTF-8 line ending in CRLF, and the reply is read back
				// the same way.
				stream.WriteEncodedWithCrLf(Encoding.UTF8, messageString);

				FailoverModule.Logger.LogDebug("\tWaiting for response...");
				replyString = stream.ReadEncodedToCrLf(Encoding.UTF8, 100);
			}
			catch (Exception ex)
			{
				FailoverModule.Logger.LogWarning("Failure in communicating with local recorder. Exception:\r\n{0}", ex);
				// Rethrown unchanged so the caller can map the exception by its type.
				throw;
			}

			return ProcessReply(replyString);
		}

		/// <summary>
		/// Processes the reply and returning Failover Message.
		/// </summary>
		/// <param name="response">The response.</param>
		/// <returns></returns>
		FailoverMessage ProcessReply(string response)
		{
			FailoverModule.Logger.LogDebug("Processing reply");

			// A connection the recorder closes without a reply reads as empty and is reported as
			// NO_REPLY.
			if (string.IsNullOrEmpty(response))
			{
				FailoverModule.Logger.LogWarning("Failover message '{0}' sent. No reply received from local recorder.", this.message);
				return FailoverMessage.NO_REPLY;
			}

			var replyMessage = FailoverMessage.NO_REPLY;
			// The parse is case-sensitive, so the reply must match an enum name exactly. Anything
			// else is treated as NO_REPLY.
			var result = Enum.TryParse(response, false, out replyMessage);

			// Besides exact names, Enum.TryParse also accepts numeric strings and comma-separated
			// names, so a reply such as "5" succeeds even if no member has that value.
			if (result == false)
			{
				FailoverModule.Logger.LogWarning("\tInvalid reply received from local recording server: {0}", response);
				return FailoverMessage.NO_REPLY;
			}

			FailoverModule.Logger.LogDebug("\t{0} received.", response);
			return replyMessage;
		}

		/// <summary>
		/// Creates a TCP connection to the local recorder
		/// </summary>
		/// <returns>Socket to the recorder</returns>
		Socket CreateConnection()
		{
			// Returns a connected socket, or null after all rounds fail. Each round tries IPv4 and
			// then IPv6 only where the OS supports it.
			FailoverModule.Logger.LogDebug("Creating connection to recorder...");

			for (int connectionAttempt = 0; connectionAttempt <= MaxConnectionAttempts; connectionAttempt++)
			{
				if (Socket.OSSupportsIPv4)
				{
					var hostName = LocalHostNameIPv4;
					var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					// WaitOne returns true when the asynchronous connect finishes within 3 s, but
					// finishing can also mean failure. Connected is therefore checked before the
					// socket is returned.
					if (socket.BeginConnect(hostName, recorderPort, ConnectCallback, socket).AsyncWaitHandle.WaitOne(SleepInterval))
					{
						if (socket.Connected)
						{
							FailoverModule.Logger.LogInfo("RecorderMessage connected via IPv4 to {0}, port {1}", hostName, recorderPort);
							return socket;
						}
					}
					// Closing a socket whose connect is still pending makes the later callback
					// throw ObjectDisposedException, which ConnectCallback absorbs.
					socket.Close();
				}
				if (Socket.OSSupportsIPv6)
				{
					var hostName = LocalHostNameIPv6;
					var socket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
					if (socket.BeginConnect(hostName, recorderPort, ConnectCallback, socket).AsyncWaitHandle.WaitOne(SleepInterval))
					{
						if (socket.Connected)
						{
							FailoverModule.Logger.LogInfo("RecorderMessage connected via IPv6 to {0}, port {1}", hostName, recorderPort);
							return socket;
						}
					}
					socket.Close();
				}

				FailoverModule.Logger.LogDebug("\tConnection failed.");
				// The pause runs only after both address families failed in this round.
				Thread.Sleep(SleepInterval);
			}

			FailoverModule.Logger.LogWarning("\tConnection failed, max number of attempts reached.");
			return null;
		}

		/// <summary>
		/// Completes the asynchronous connect with EndConnect. Its exceptions are swallowed because
		/// success is judged from socket.Connected in CreateConnection.
		/// </summary>
		private static void ConnectCallback(IAsyncResult ar)
		{
			try
			{
				((Socket)ar.AsyncState).EndConnect(ar);
			}
			catch (SocketException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		/// <summary>
		/// Sends a failover message to a local recorder.
		/// </summary>
		/// <param name="message">The message to send.</param>
		/// <param name="port">The local recorders port number.</param>
		/// <param name="secureCommunicationEnabled">Whether to use Secure Communication or not.</param>
		/// <returns></returns>
		public static Task<FailoverMessage> SendMessageAsync(FailoverMessage message, ushort port, bool secureCommunicationEnabled)
		{
			// The task never faults: any exception, including a constructor or connection failure,
			// becomes NO_REPLY.
			return Task<FailoverMessage>.Factory.StartNew(() =>
			{
				try
				{
					var recorderMessage = new RecorderMessage(message, port, secureCommunicationEnabled);
					return recorderMessage.SendMessage();
				}
				catch
				{
					// The bare catch turns every failure, of any type, into NO_REPLY.
					return FailoverMessage.NO_REPLY;
				}
			});
		}
	}
}
