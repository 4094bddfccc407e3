/*
 * Runs one SMTP conversation over an accepted client socket, reading CR/LF-terminated lines
 * through SmtpStreamReader and answering each command with a numeric reply while SMTPState
 * enforces the HELO, MAIL, RCPT, DATA order. Lines the session receives, both command lines and
 * message body lines, are also passed to a driver event parser as ASCII bytes with CRLF restored.
 * Until a GUID found in a MAIL FROM or RCPT TO address selects a parser through the server's
 * EventParserFactory, those lines wait in a queue, and they are replayed once the parser opens.
 * Events the parser reports go to the server's EventDataProcessor. Run is the single entry point;
 * when it exits, it closes the parser, removes the session from the server and closes the socket.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

using VideoOS.Common.Integration.Drivers;









namespace VideoOS.Recorder.DriverEvent.SMTP
{
	/// <summary>
	/// Each instance holds the state of one connection and is driven by one call to Run; none of
	/// its members takes a lock.
	/// </summary>
	internal sealed class SMTPSession
	{
		public string SessionId { get; private set; }

		/// <summary>
		/// Filled from the socket's remote endpoint at the start of Run and echoed in the HELO and
		/// EHLO replies; it stays empty if that lookup throws.
		/// </summary>
		private string clientIPAddress = "";

		private SMTPState smtpState;

		/// <summary>
		/// A line longer than this makes the reader throw ReadLengthException, which ends the
		/// session with a 500 reply in command mode.
		/// </summary>
		private const int MAX_LINE_READ_LENGTH = 1024;

		private SMTPServer server;
		private Socket clientSocket;
		private NetworkStream networkStream;
		private SmtpStreamReader streamReader;

		/// <summary>
		/// Assigned only after a parser has been created and opened; until then, CheckEventParserId
		/// keeps scanning addresses, and afterwards it ignores them, so the first usable id wins.
		/// </summary>
		Guid eventParserDriverId = Guid.Empty;
		/// <summary>
		/// Holds the encoded lines (CRLF included) received before a parser exists; they are
		/// drained in arrival order once one opens.
		/// </summary>
		Queue<byte[]> eventLineQueue = new Queue<byte[]>();
		/// <summary>
		/// Set only by CleanupDriverEventHandler; once true, new lines and queued data are dropped
		/// for the rest of the session.
		/// </summary>
		bool eventStopParsing = false;  // set to true when parser is closed and we should not parse more data
		IDriverEventParser eventParser = null;

		internal SMTPSession(Socket clientSocket, SMTPServer server, string sessionId)
		{
			smtpState = new SMTPState();

			this.clientSocket = clientSocket;
			this.server = server;
			SessionId = sessionId;

			// The stream does not own the socket, so disposing the stream would leave the socket
			// open; Run's finally block closes the socket itself.
			networkStream = new NetworkStream(this.clientSocket, FileAccess.ReadWrite,
				false);
			// A read that idles longer than this surfaces from the reader as this namespace's
			// TimeoutException, not as IOException.
			networkStream.ReadTimeout = this.server.CommandIdleTimeOut;

			streamReader = new SmtpStreamReader(networkStream, Encoding.ASCII, 128);
		}

		/// <summary>
		/// Sends the 220 greeting, then handles one command line per iteration until QUIT, end of
		/// stream or an error. Each inner catch sends a reply and returns. The outermost catch-all
		/// keeps exceptions from leaving the worker thread; only OutOfMemoryException is rethrown.
		/// </summary>
		public void Run()
		{
			try
			{
				try
				{
					clientIPAddress = ((IPEndPoint)clientSocket.RemoteEndPoint).Address.ToString();

					// Send intro message
					SendData("220 " + Dns.GetHostName() + " Service ready\r\n");

					// Loop forever processing input from the client
					while (true)
					{
						try
						{
							// A null result means the stream ended with no characters pending; it
							// is turned into NoDataException so the session is logged and ended.
							string inputLine = ReadLine(MAX_LINE_READ_LENGTH);
							if (inputLine == null)
							{
								throw new NoDataException("No data received from client (end of stream).");
							}

							// The line is registered before dispatch, so the MAIL FROM or RCPT TO
							// line that carries the GUID is already queued when the handler opens
							// the parser, and the parser receives it in the replay.
							RegisterDriverEventLine(inputLine);

							string command;
							string commandArguments;
							// Example: "mail from:<a@b>" gives command "MAIL" and arguments
							// "from:<a@b>"; an empty line gives an empty command, which falls to
							// the unrecognized branch.
							ParseCommandInput(inputLine, out command, out commandArguments);

							switch (command)
							{
								case "HELO":
									HandleHELO(commandArguments);
									break;

								case "EHLO":
									HandleEHLO(commandArguments);
									break;

								case "MAIL":
									HandleMAIL(commandArguments);
									break;

								case "RCPT":
									HandleRCPT(commandArguments);
									break;

								case "DATA":
									HandleDATA(commandArguments);
									break;

								case "RSET":
									HandleRSET(commandArguments);
									break;

								case "NOOP":
									HandleNOOP();
									break;

								case "VRFY":
									HandleVRFY();
									break;

								case "EXPN":
									HandleEXPN();
									break;

								case "HELP":
									HandleHELP();
									break;

								case "QUIT":
									HandleQUIT(commandArguments);
									// Leaving Run here lets the finally block tear the session
									// down after either QUIT reply.
									return;

								default:
									HandleUnrecognizedCommand();
									break;
							}
						}
						catch (TimeoutException)
						{
							// Because the class is in this namespace, this catch matches the
							// reader's own TimeoutException rather than System.TimeoutException.
							SendData("500 Command timeout.\r\n");
							return;
						}
						catch (ReadLengthException)
						{
							SendData("500 Line too long.\r\n");
							return;
						}
						catch (NoDataException ex)
						{
							SMTPServer.Logger.LogError(
								"Session: {0} - [X] A NoDataException error occurred. Error: {1}", 
								SessionId, ex.Message);
							return;
						}
						catch (OutOfMemoryException)
						{
							// rethrow
							throw;
						}
						catch (Exception ex)
						{
							SMTPServer.Logger.LogError(
								"Session: {0} - [X] An unexpected error occurred. Error: {1}", 
								SessionId, ex);

							// A reply cannot reach a disconnected client, so the session ends
							// without trying to send.
							if (!clientSocket.Connected)
								return;

							SendData("500 Unknown error.\r\n");
							return;
						}
					}
				}
				catch (ThreadInterruptedException)
				{
					
				}
				catch (OutOfMemoryException)
				{
					// rethrow
					throw;
				}
				catch (Exception ex)
				{
					// Also catches exceptions thrown by SendData inside the inner handlers, such
					// as SendDataException or socket errors; 421 is attempted only while the
					// socket still reports connected.
					if (clientSocket.Connected)
					{
						SMTPServer.Logger.LogError(
							"Session: {0} - [X] An unexpected error occurred. Error: {1}", 
							SessionId, ex.Message);
						SMTPServer.Logger.LogDebug(
							"Session: {0} - [X] Exception: {1}", 
							SessionId, ex);

						SendData("421 Service not available, closing transmission channel\r\n");
					}
					else
					{
						SMTPServer.Logger.LogDebug(
							"Session: {0} - [X] Connection is aborted by client machine", 
							SessionId);
					}
				}
				finally
				{
					// The parser is closed first so it stops receiving data; then the session is
					// deregistered; then the socket is closed.
					CleanupDriverEventHandler();
					server.RemoveSession(SessionId);
					if (clientSocket.Connected)
					{
						clientSocket.Close();
					}
				}
			}
			catch (OutOfMemoryException)
			{
				// rethrow
				throw;
			}
			catch
			{
				// Do not allow any kind of exception to flow out.
				// This is a really worker thread. Any unhandled exception will result in termination of the application.
			}
		}

		/// <summary>
		/// The trimmed input is split on single spaces and only the first token is kept, uppercased
		/// invariantly. The arguments are whatever follows that token, trimmed: "  rcpt
		/// TO:&lt;x&gt;" yields "RCPT" and "TO:&lt;x&gt;".
		/// </summary>
		private void ParseCommandInput(string input, out string command, out string commandArguments)
		{
			input = input.Trim();

			string[] commandParts = input.Split(new Char[] { ' ' } );
			command = commandParts[0].Trim().ToUpperInvariant();

			commandArguments = string.Empty;
			if (input.Length >= command.Length)
			{
				commandArguments = input.Substring(command.Length).Trim();
			}
		}

		/// <summary>
		/// Applies each expression in turn to what is left of the string. A match stores param to
		/// value and cuts the matched text out, so later expressions only see the remainder. Text
		/// that no expression matches is silently ignored. Keys keep the client's casing, which is
		/// why callers uppercase them. Example: "FROM:&lt;cam@x&gt; SIZE=500" gives FROM to
		/// "cam@x", leaves "SIZE=500", then gives SIZE to "500".
		/// </summary>
		private static Dictionary<string, string> ParseParameters(string source, string[] expressions)
		{
			Dictionary<string, string> pairs = new Dictionary<string, string>();
			string workingString = source.Trim();

			foreach (string exp in expressions)
			{
				Match m = Regex.Match(workingString, exp, RegexOptions.IgnoreCase);
				if (m.Success)
				{
					pairs[m.Result("${param}").Trim()] = m.Result("${value}");
					workingString = workingString.Replace(m.ToString(), "").Trim();
				}
			}

			return pairs;
		}

		/// <summary>
		/// The data string is used as a composite format string with the invariant culture, so any
		/// literal braces in it would have to be doubled.
		/// </summary>
		private void SendData(string data, params object[] args)
		{
			data = string.Format(CultureInfo.InvariantCulture, data, args);
			SendData(data);
		}

		/// <summary>
		/// Encoded as ASCII, so characters outside ASCII go out as '?'. A short write throws
		/// SendDataException before anything is logged, so only replies sent in full appear in the
		/// log.
		/// </summary>
		private void SendData(string data)
		{
			byte[] stuff = Encoding.ASCII.GetBytes(data);
			int written = clientSocket.Send(stuff, stuff.Length, SocketFlags.None);
			if (written != stuff.Length)
			{
				throw new SendDataException("SendData sent less data than requested.");
			}
			if (server.LogCommands)
			{
				SMTPServer.Logger.LogDebug("Session: {0} - [S] {1}", 
					SessionId, data.Replace("\r\n", "<CR><LF>"));
			}
		}


		/// <summary>
		/// Returns null at end of stream; the log records that case as "&lt;NULL&gt;".
		/// </summary>
		private string ReadLine(int maxLength)
		{
			string input = streamReader.ReadLine(maxLength);
			if (server.LogCommands)
			{
				SMTPServer.Logger.LogDebug("Session: {0} - [C] {1}", SessionId, input ?? "<NULL>");
			}
			return input;
		}

		private void HandleQUIT(string argsText)
		{
			if (argsText.Length > 0)
			{
				SendData("501 Syntax error in parameters or arguments. QUIT accept no arguments\r\n");
				return;
			}

			SendData("221 Service closing transmission channel\r\n");
		}

		private void HandleHELO(string argsText)
		{
			// Reset clears the recipients and the MAIL and RCPT flags but never HELO, so a
			// repeated greeting restarts the transaction without requiring a new greeting.
			smtpState.Reset();

			SendData("250 " + Dns.GetHostName() + " HELLO [" + clientIPAddress + "]\r\n");

			smtpState.HELO = true;
		}

		private void HandleEHLO(string argsText)
		{
			smtpState.Reset();

			StringBuilder message = new StringBuilder();
			message.AppendFormat("250-{0} HELLO [{1}]\r\n", Dns.GetHostName(), clientIPAddress);
			// The multi-line reply uses "250-" continuation lines and a final "250 " line,
			// advertising the server's size limit through SIZE.
			message.AppendFormat("250-SIZE {0}\r\n", server.MaxMessageSize);
			message.Append("250 OK\r\n");
			SendData(message.ToString());

			smtpState.HELO = true;
		}

		/// <summary>
		/// Rejects MAIL before any greeting, or a second MAIL in the same transaction.
		/// CheckEventParserId runs while the parameters are being read, before SIZE is validated,
		/// so a parser can open even when this MAIL is later rejected.
		/// </summary>
		private void HandleMAIL(string argsText)
		{
			if (!smtpState.HELO)
			{
				SendData("503 Bad sequence of commands\r\n");
				return;
			}

			if (smtpState.MAIL)
			{
				SendData("503 Sender already specified\r\n");
				return;
			}

			string sender = "";
			long messageSize = 0;
			bool senderSet = false;

			// The address allows word characters and @ . - * + = # /, with optional angle
			// brackets; a hyphenated GUID fits, so it can reach CheckEventParserId.
			string[] parameterExpressions = new string[]
				{
				@"(?<param>FROM)\s*:\s*<?\s*(?<value>[\w\@\.\-\*\+\=\#\/]*)\s*>?(\s|$)",
				@"(?<param>SIZE)\s*=\s*(?<value>[\w]*)(\s|$)",
				@"(?<param>BODY)\s*=\s*(?<value>[\w]*)(\s|$)"
				};
			Dictionary<string, string> parameters = ParseParameters(argsText, parameterExpressions);

			// ReSharper disable once ForeachCanBeConvertedToQueryUsingAnotherGetEnumerator
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				switch (pair.Key.ToUpperInvariant())
				{
					case "FROM":
						sender = pair.Value;
						senderSet = true;
						CheckEventParserId(sender);
						break;

					case "SIZE":
						if (pair.Value.Length == 0)
						{
							SendData("501 SIZE value missing. Syntax: \"MAIL FROM:<address> [SIZE=message-size] [BODY=8BITMIME]\"\r\n");
							return;
						}

						if (!Int64.TryParse(pair.Value, out messageSize))
						{
							SendData("501 SIZE parameter invalid. Syntax: \"MAIL FROM:<address> [SIZE=message-size] [BODY=8BITMIME]\"\r\n");
							return;
						}
						break;

					case "BODY":
						if (pair.Value.Length == 0)
						{
							SendData("501 BODY value missing. Syntax: \"MAIL FROM:<address> [SIZE=message-size] [BODY=8BITMIME]\"\r\n");
							return;
						}
						break;

					default:
						SendData("501 Error in parameters. Syntax: \"MAIL FROM:<address> [SIZE=message-size] [BODY=8BITMIME]\"\r\n");
						return;
				}
			}

			if (!senderSet)
			{
				SendData("501 FROM is missing. Syntax: \"MAIL FROM:<address> [SIZE=message-size] [BODY=8BITMIME]\"\r\n");
				return;
			}

			// A missing SIZE leaves messageSize at 0, which always passes this check.
			if (messageSize > server.MaxMessageSize)
			{
				SendData("552 Specified message size too large. Max size is {0}\r\n", 
					server.MaxMessageSize);
				return;
			}

			SendData("250 OK <" + sender + "> Sender OK\r\n");

			// Clears recipients left over from an earlier transaction before marking MAIL as
			// accepted.
			smtpState.Reset();
			smtpState.MAIL = true;
		}

		private void HandleRCPT(string argsText)
		{
			if (!smtpState.MAIL)
			{
				SendData("503 Bad sequence of commands\r\n");
				return;
			}

			// The count is checked before the new recipient is added.
			if (smtpState.Recipients.Count > server.MaxRecipients)
			{
				SendData("452 Too many recipients. Max recipients is {0}\r\n", server.MaxRecipients);
				return;
			}

			string recipient = "";
			long messageSize = 0;
			bool recipientSet = false;

			string[] parameterExpressions = new string[]
				{
				@"(?<param>TO)\s*:\s*<?\s*(?<value>[\w\@\.\-\*\+\=\#\/]*)\s*>?(\s|$)",
				@"(?<param>SIZE)\s*=\s*(?<value>[\w]*)(\s|$)",
				};
			Dictionary<string, string> parameters = ParseParameters(argsText, parameterExpressions);

			// ReSharper disable once ForeachCanBeConvertedToQueryUsingAnotherGetEnumerator
			foreach (KeyValuePair<string, string> pair in parameters)
			{
				switch (pair.Key.ToUpperInvariant())
				{
					case "TO":
						if (string.IsNullOrEmpty(pair.Value))
						{
							SendData("501 TO address missing. Syntax: \"RCPT TO:<address> [SIZE=message-size]\"\r\n");
							return;
						}
						recipient = pair.Value;
						recipientSet = true;
						break;

					case "SIZE":
						if (string.IsNullOrEmpty(pair.Value))
						{
							SendData("501 SIZE value missing. Syntax: \"RCPT TO:<address> [SIZE=message-size]\"\r\n");
							return;
						}

						if (!Int64.TryParse(pair.Value, out messageSize))
						{
							SendData("501 SIZE parameter invalid. Syntax: \"RCPT TO:<address> [SIZE=message-size]\"\r\n");
							return;
						}
						break;

					default:
						SendData("501 Error in parameters. Syntax: \"RCPT TO:<address> [SIZE=message-size]\"\r\n");
						return;
				}
			}

			if (!recipientSet)
			{
				SendData("501 TO is missing. Syntax: \"RCPT TO:<address> [SIZE=message-size]\"\r\n");
				return;
			}

			if (messageSize > server.MaxMessageSize)
			{
				SendData("552 Specified message size too large. Max size is {0}\r\n", 
					server.MaxMessageSize);
				return;
			}

			// A repeated recipient is neither stored nor scanned for a parser id again, but it
			// still gets a 250 reply.
			if (!smtpState.Recipients.Contains(recipient))
			{
				smtpState.Recipients.Add(recipient);

				CheckEventParserId(recipient);
			}

			SendData("250 OK <" + recipient + "> Recipient OK\r\n");

			smtpState.RCPT = true;
		}

		private void HandleDATA(string argsText)
		{
			if (argsText.Length > 0)
			{
				SendData("501 Syntax error in parameters or arguments. DATA accept no arguments\r\n");
				return;
			}

			// DATA needs an accepted MAIL and at least one accepted RCPT in the current
			// transaction.
			if (!smtpState.MAIL || !smtpState.RCPT)
			{
				SendData("503 Bad sequence of commands\r\n");
				return;
			}

			if (smtpState.Recipients.Count == 0)
			{
				SendData("554 No recipients specified\r\n");
				return;
			}

			SendData("354 Start mail input, end with <CRLF>.<CRLF>\r\n");

			// Get the message header
			string inputLine;
			long messageBytes = 0;
			bool messageTooLarge = false;
			bool endOfData = false;
			do
			{
				try
				{
					// Read failures in this loop send a reply and return to Run's command loop, so
					// the session goes on reading commands instead of ending.
					inputLine = ReadLine(MAX_LINE_READ_LENGTH);
				}
				catch (TimeoutException)
				{
					SendData("500 Command timeout\r\n");
					return;
				}
				catch (ReadLengthException)
				{
					SendData("500 Line too long\r\n");
					return;
				}
				catch (OutOfMemoryException)
				{
					// rethrow
					throw;
				}
				catch (Exception ex)
				{
					SMTPServer.Logger.LogError(
						"Session: {0} - [X] An unexpected read error occurred. Error: {1}",
						SessionId, ex.Message);

					SendData("500 Unknown error\r\n");
					return;
				}

				if (inputLine == null)
				{
					// This propagates out of HandleDATA to Run's NoDataException handler, which
					// ends the session.
					throw new NoDataException("No data received from client in DATA mode (end of stream).");
				}

				// The terminator is recognised on the line as received, before any dot is removed
				endOfData = String.Equals(inputLine, ".", StringComparison.Ordinal);

				// handle transparency by removing the first 'dot'
				if (inputLine.Length > 1 && inputLine[0] == '.')
				{
					// Undoes dot-stuffing: "..x" becomes ".x". A lone "." is left unchanged
					// because of the length test.
					inputLine = inputLine.Substring(1);
				}

				messageBytes += inputLine.Length + 2;
				if (messageBytes > server.MaxMessageSize)
				{
					// Once over the limit, reading continues up to the terminator so the next
					// command line is not misread as body text; lines past the limit are not
					// passed to the parser.
					messageTooLarge = true;
				}

				if (!messageTooLarge)
				{
					// Body lines go to the same parser stream as the commands, and the terminating
					// "." line is passed on as well while within the limit.
					RegisterDriverEventLine(inputLine);
				}

			} while (!endOfData);

			if (messageTooLarge)
			{
				SendData("552 Message size exceeds fixed maximum message size. Max size is {0}\r\n",
					server.MaxMessageSize);
				// Both outcomes end the transaction; HELO is kept so the client can send MAIL
				// again.
				smtpState.Reset();
				return;
			}

			SendData("250 OK\r\n");

			// done receiving the message
			smtpState.Reset();
		}

		/// <summary>
		/// Takes no arguments; clears the transaction and keeps the greeting.
		/// </summary>
		private void HandleRSET(string argsText)
		{
			if (argsText.Length > 0)
			{
				SendData("501 Syntax error in parameters or arguments. RSET accept no arguments\r\n");
				return;
			}

			smtpState.Reset();

			SendData("250 OK\r\n");
		}

		private void HandleNOOP()
		{
			SendData("250 OK\r\n");
		}

		/// <summary>
		/// VRFY, EXPN and HELP all receive a 502 reply.
		/// </summary>
		private void HandleVRFY()
		{
			SendData("502 Command not implemented\r\n");
		}

		private void HandleEXPN()
		{
			SendData("502 Command not implemented\r\n");
		}

		private void HandleHELP()
		{
			SendData("502 Command not implemented\r\n");
		}

		private void HandleUnrecognizedCommand()
		{
			SendData("500 command unrecognized\r\n");
		}

		/// <summary>
		/// Check string for driver id to use as event parser.
		/// Create event parser if found and not already created.
		/// </summary>
		/// <param name="input"></param>
		void CheckEventParserId(string input)
		{
			// Returns early once a parser has opened. A failed lookup leaves the id unset, so
			// later addresses are still checked.
			if (eventParserDriverId != Guid.Empty)
			{
				return;
			}

			// Matches 8-4-4-4-12 hex groups anywhere in the address, in any case, so a GUID
			// embedded in the local part before "@host" is found.
			Match match = Regex.Match(input, "(?<GUID>[A-F0-9]{8}-[A-F0-9]{4}-[A-F0-9]{4}-[A-F0-9]{4}-[A-F0-9]{12})", RegexOptions.IgnoreCase);
			if (!match.Success)
			{
				return;
			}

			Guid id = new Guid(match.Groups["GUID"].Value);
			SMTPServer.Logger.LogDebug("Session: {0} - [X] Possible event parser driver id found. id: {1}", SessionId, id);

			// A null result means the factory has no parser for this id.
			eventParser = server.EventParserFactory.CreateSmtpParser(id);

			if (eventParser == null)
			{
				SMTPServer.Logger.LogDebug("Session: {0} - [X] No event parser for the given id.", SessionId);
				return;
			}

			SMTPServer.Logger.LogDebug("Session: {0} - [X] Event parser found.", SessionId);

			// If Open fails, the exception leaves the command handler and reaches Run's generic
			// catch, which replies 500 and ends the session; eventParser stays assigned, so
			// cleanup still disposes it.
			if (!eventParser.Open())
			{
				throw new Common.Integration.Exceptions.ParserApplicationException("Unable to open parser for the received smtp data");
			}

			// The id is recorded only after a successful open, which is what stops further
			// lookups.
			eventParserDriverId = id;

			SMTPServer.Logger.LogDebug("Session: {0} - [X] Event parser opened.", SessionId);

			// parse any data that we received before we had the parser.
			while (eventLineQueue.Count > 0)
			{
				// Replays in arrival order. If a replayed line makes the parser close, cleanup
				// empties the queue, and the loop stops.
				ParseEventData(eventLineQueue.Dequeue());
			}
		}

		/// <summary>
		/// Send line to event parser for parsing (if found.) 
		/// If no parser is found put it into a stack and send it to the parser when the parser is found 
		/// </summary>
		private void RegisterDriverEventLine(string line)
		{
			// After the parser has been closed, nothing more is queued or parsed.
			if (eventStopParsing)
			{
				return;
			}

			// The reader stripped the line terminator, so CRLF is appended to give the parser
			// complete lines.
			byte[] data = Encoding.ASCII.GetBytes(line + "\r\n");

			// With a parser assigned, lines skip the queue; ParseEventData drops them if the
			// parser is not open.
			if (eventParser != null)
			{
				ParseEventData(data);
				return;
			}

			// parser not found yet, queue the data to be parsed later when we have found the parser.
			eventLineQueue.Enqueue(data);
		}

		/// <summary>
		/// Cleanup driver event handler.
		/// </summary>
		private void CleanupDriverEventHandler()
		{
			// Called from Run's finally and from ParseEventData; when the parser is already gone
			// it only logs.
			SMTPServer.Logger.LogDebug("Session: {0} - [X] Closing event parser.", SessionId);

			if (eventParser != null)
			{
				// The flag is set before Close so no data reaches the parser while it shuts down.
				eventStopParsing = true;
				eventLineQueue.Clear();
				if (eventParser.IsOpen)
				{
					eventParser.Close();       // must close event file
				}
				eventParser.Dispose();
				eventParser = null;
			}
		}

		/// <summary>
		/// Parse data to see if it produce an event.
		/// If it does create an event record and forward it to the event sub system.
		/// </summary>
		/// <remarks>The metod name is now somewhat incorrect, as it also forward the event, but they are connected, as an event shouldn't be forwarded without actually parsing the data and determining if there's an event.</remarks>
		/// <param name="data">Data to be parsed to see if we received an event.</param>
		private void ParseEventData(byte[] data)
		{
			if (eventStopParsing)
			{
				// Parser has been closed before we got this event, so stop parsing. 
				// Perhaps parse result was that the parser had done its job and should close after this event.
				return;
			}

			if (eventParser == null || !eventParser.IsOpen)
			{
				return;
			}

			string parseResult;
			bool parseOK = false;
			try
			{
				// ParseException is logged and ends parsing for the session; any other exception
				// propagates to the calling handler and then to Run.
				parseOK = eventParser.ParseData(data, out parseResult);
			}
			catch (VideoOS.IO.Drivers.Interop.ParseException pex)
			{
				SMTPServer.Logger.LogError("Session: {0} - [X] Failed to parse data. Message: {1}; Result {2}; Xml: {3}", SessionId, pex.Message, pex.ParseResult, pex.DetailInformation);
				CleanupDriverEventHandler();
				return;
			}

			string eventXml;
			string parseAction;
			string returnValue;

			// The result string is interpreted only when ParseData returned true; the
			// interpretation supplies the event XML and an action string.
			if (parseOK && eventParser.ParseEventResult(parseResult, out eventXml, out parseAction, out returnValue))
			{
				if (!string.IsNullOrEmpty(eventXml))
				{
					string sourceKind;
					string sourceID;
					string eventName;
					// The source kind and id are taken from the fragment and forwarded with the
					// full XML; a fragment that cannot be read is logged and dropped.
					if (!eventParser.ParseEventXmlFragmentInformation(eventXml, out sourceKind, out sourceID, out eventName))
					{
						SMTPServer.Logger.LogError("Session: {0} - [X] The event xml fragment could not be parsed. Xml:\n{1}", SessionId, eventXml);
					}
					else
					{
						server.EventDataProcessor.ProcessEventData(sourceKind, sourceID, eventXml);
					}
				}
				// The action "false", compared without regard to case, means the parser is
				// finished, so it is torn down and later lines are discarded.
				if (String.Equals(parseAction, "false", StringComparison.OrdinalIgnoreCase))
				{
					CleanupDriverEventHandler();
					return;
				}
				if (String.Equals(parseAction, "save", StringComparison.OrdinalIgnoreCase))
				{
					// This propagates to the handler that delivered the line and then ends the
					// session through Run's generic catch.
					throw new NotSupportedException("Support for 'save' return value from ParseEventResult() is not implemented and will not be implemented as it is not needed.");
				}
			}
		}

		#region Nested type: NoDataException

		/// <summary>
		/// Represents the exception thrown when the client doesn't return any data.
		/// </summary>
		[Serializable]
		private class NoDataException : Exception
		{
			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="NoDataException"/> class using default values.
			/// </summary>
			public NoDataException()
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="NoDataException"/> class using the
			/// specified message.
			/// </summary>
			/// <param name="message">The exception message.</param>
			public NoDataException(string message) : base(message)
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="NoDataException"/> class using the
			/// specified message and inner exception.
			/// </summary>
			/// <param name="message">The exception message.</param>
			/// <param name="inner">The inner exception.</param> 
			public NoDataException(string message, Exception inner) : base(message, inner)
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="NoDataException"/> class
			/// using the specified serialization information and context.
			/// </summary>
			/// <param name="info">The serialization info for the object.</param>
			/// <param name="context">The serialization context.</param>
			protected NoDataException(SerializationInfo info, StreamingContext context) : base(info, context)
			{
			}
			#endregion
		}
		#endregion


		#region Nested type: SMTPState

		/// <summary>
		/// Keeps track of the state for the SMTP session.
		/// </summary>
		private class SMTPState
		{
			/// <summary>
			/// Holds the addresses accepted by RCPT in the current transaction, used for duplicate
			/// checks and the limit on recipients.
			/// </summary>
			public List<string> Recipients { get; private set; }
			public bool HELO { get; set; }
			public bool MAIL { get; set; }
			public bool RCPT { get; set; }


			public SMTPState()
			{
				this.Recipients = new List<string>();
				this.HELO = false;
				this.MAIL = false;
				this.RCPT = false;
			}

			/// <summary>
			/// HELO is left untouched, so a client greets only once per connection.
			/// </summary>
			public void Reset()
			{
				this.Recipients.Clear();
				this.MAIL = false;
				this.RCPT = false;
			}
		}
		#endregion

		/// <summary>
		/// Thrown by SendData when the socket accepts fewer bytes than requested.
		/// </summary>
		[Serializable]
		public class SendDataException : Exception
		{
			public SendDataException() { }
			public SendDataException(string message) : base(message) { }
			public SendDataException(string message, Exception inner) : base(message, inner) { }

			protected SendDataException(
				SerializationInfo info,
				StreamingContext context) : base(info, context) { }
		}
	}

	/// <summary>
	/// Raised by SmtpStreamReader when a socket read times out; inside this namespace the name
	/// resolves to this type rather than System.TimeoutException.
	/// </summary>
	[Serializable]
	public class TimeoutException : Exception
	{
		public TimeoutException() { }
		public TimeoutException(string message) : base(message) { }
		public TimeoutException(string message, Exception inner) : base(message, inner) { }

		protected TimeoutException(
			SerializationInfo info,
			StreamingContext context) : base(info, context) { }
	}

	/// <summary>
	/// Raised by SmtpStreamReader.ReadLine when a line exceeds the requested maximum length.
	/// </summary>
	[Serializable]
	public class ReadLengthException : Exception
	{
		public ReadLengthException() { }
		public ReadLengthException(string message) : base(message) { }
		public ReadLengthException(string message, Exception inner) : base(message, inner) { }

		protected ReadLengthException(
			SerializationInfo info,
			StreamingContext context) : base(info, context) { }
	}
}
