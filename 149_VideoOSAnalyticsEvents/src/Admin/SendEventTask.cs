/*
 * Sends a test analytics event to the event server and classifies the reply. Run first marks the
 * task Waiting and blocks until the HostAllowedTask given to the constructor reports a complete
 * status; the handler copies that task's event-server address and releases the wait. Run then
 * serializes an AnalyticsEvent to XML and writes it as a hand-built HTTP POST over a TCP socket.
 * It reads until the reply is complete and maps the status code and body to Success or a localized
 * failure.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using VideoOS.Analytics.Events.Settings;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Analytics.Events.Admin
{
    public class SendEventTask : TestTaskItem
    {
        #region Private Fields

        readonly string _message;
        readonly Item _sourceItem;
        readonly IGeneralSettings _settings;
        /// <summary>
        /// Manual reset, so once it is set the wait in Run returns immediately, and it is never
        /// reset here.
        /// </summary>
        readonly ManualResetEvent _hostAllowedComplete;
        /// <summary>
        /// Null when HostAllowedTask resolved no address; SendTestAlarm then fails before opening a
        /// socket.
        /// </summary>
        IPAddress _eventServerIPAddress;

        #endregion

        #region Public Methods

        public SendEventTask(string message, Item sourceItem, IGeneralSettings settings, HostAllowedTask hostAllowedTask)
            : base(Resources.StringResources.AnalyticsEventTest_SendEvent)
        {
            // The subscription below is the only thing that releases the wait in Run, so the
            // dependency is required.
            if (hostAllowedTask == null)
                throw new ArgumentNullException("hostAllowedTask");

            _message = message;
            _sourceItem = sourceItem;
            _settings = settings;

            // Wait for HostAllowedTask to complete before running send event
            _hostAllowedComplete = new ManualResetEvent(false);
            // Subscribing here rather than in Run means the completion is seen even if
            // HostAllowedTask finishes before this task's thread starts.
            hostAllowedTask.StatusChange += HostAllowedTask_StatusChange;
        }

        public override void Run(object obj)
        {
            try
            {
                // Waiting shows the pending arrow icon while the host check runs.
                this.Status = TestStaus.Waiting;
                // Wait until HostAllowedTask is complete
                _hostAllowedComplete.WaitOne();

                this.Status = TestStaus.InProgress;

                // On a successful send, SendTestAlarm sets the final status itself.
                if (_settings != null && _sourceItem != null)
                {
                    // Create analytic event object
                    string eventXml = CreateTestAnalyticsEvent(_message, _sourceItem);

                    // Send event
                    SendTestAlarm(eventXml, _settings.Port);
                }
                else
                {
                    ErrorMessage = Resources.StringResources.AnalyticsEventTest_SendEventSourceError;
                    this.Status = TestStaus.Fail;
                    return;
                }
            }
            catch (ThreadAbortException)
            {
                this.Status = TestStaus.Aborted;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills the event header with the current UTC time, a new ID, the given message, the
        /// localized test type, and the source item's FQID and name, then returns it as
        /// DataContract XML.
        /// </summary>
        private static string CreateTestAnalyticsEvent(string message, Item sourceItem)
        {
            AnalyticsEvent testAnalyticsEvent = new AnalyticsEvent()
            {
                EventHeader = new EventHeader()
                {
                    Timestamp = DateTime.UtcNow,
                    ID = Guid.NewGuid(),
                    Message = message,
                    Type = Resources.StringResources.AnalyticsEventTest_TestEventType,
                    Source = new EventSource()
                    {
                        FQID = sourceItem.FQID,
                        Name = sourceItem.Name
                    }
                }
            };

            StringBuilder xmlString = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings
            {
                Encoding = System.Text.Encoding.UTF8,
                Indent = false
            };

            // Disposing the writer flushes it into the StringBuilder, so the string is read only
            // after the using block ends.
            using (XmlWriter xmlWriter = XmlWriter.Create(xmlString, xmlSettings))
            {
                DataContractSerializer eventSerializer = new DataContractSerializer(typeof(AnalyticsEvent));
                eventSerializer.WriteObject(xmlWriter, testAnalyticsEvent);
            }

            return xmlString.ToString();
        }

        /// <summary>
        /// Opens one TCP connection, sends the POST, reads the reply and sets the final status.
        /// Every failure path sets Fail with a localized message, and socket failures are also
        /// logged.
        /// </summary>
        private void SendTestAlarm(string alarmXml, int port)
        {
            try
            {
                if (_eventServerIPAddress == null)
                {
                    ErrorMessage = Resources.StringResources.AnalyticsEventTest_SendEventEventServerError;
                    this.Status = TestStaus.Fail;
                    return;
                }

                // Starting receive buffer; the loop below doubles it whenever it fills.
                Byte[] bytes = new Byte[1024];
                int returnSize;

                ////////
                // TCP
                ////////
                // Connect to Event Server
                using (Socket eventServerConnection = new Socket(_eventServerIPAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {
                    // The 10 second limits apply to the send and to each receive. A receive
                    // timeout comes back as a SocketException and is handled below.
                    eventServerConnection.SendTimeout = 10000;
                    eventServerConnection.ReceiveTimeout = 10000;
                    try
                    {
                        eventServerConnection.Connect(new IPEndPoint(_eventServerIPAddress, _settings.Port));
                    }
                    catch (SocketException se)
                    {
                        string error = String.Format(@"SocketException ({0}): {1}", se.SocketErrorCode, se.Message);
                        if (se.InnerException != null)
                        {
                            error += Environment.NewLine + "InnerException: " + se.InnerException.Message;
                        }
                        EnvironmentManager.Instance.Log(true, "Test Analytics Event", "Error connecting to event server. " + error);

                        ErrorMessage = String.Format(Resources.StringResources.AnalyticsEventTest_SendEventConnectError, se.Message);
                        this.Status = TestStaus.Fail;
                        return;
                    }

                    // Build POST header for XML payload
                    string postHeader = "POST / HTTP/1.1";
                    postHeader += "\r\n" + "Content-Type: text/xml";
                    // Content-Length counts UTF-8 bytes, not characters, so it matches what is
                    // sent; for example, "é" counts as 2.
                    postHeader += "\r\n" + "Content-Length: " + Encoding.UTF8.GetByteCount(alarmXml);
                    postHeader += "\r\n" + "Connection: Keep-Alive";
                    // A blank line ends the headers, and the XML body follows in the same buffer.
                    postHeader += "\r\n" + "\r\n" + alarmXml;

                    // Send data
                    try
                    {
                        // The count returned here is not used later; returnSize is reset to zero
                        // before reading.
                        returnSize = eventServerConnection.Send(Encoding.UTF8.GetBytes(postHeader));
                    }
                    catch (SocketException se)
                    {
                        string error = String.Format(@"SocketException ({0}): {1}", se.SocketErrorCode, se.Message);
                        if (se.InnerException != null)
                        {
                            error += Environment.NewLine + "InnerException: " + se.InnerException.Message;
                        }
                        EnvironmentManager.Instance.Log(true, "Test Analytics Event", "Error sending analytics event to event server: " + error);

                        ErrorMessage = String.Format(Resources.StringResources.AnalyticsEventTest_SendEventSendError, se.Message);
                        this.Status = TestStaus.Fail;
                        return;
                    }

                    // Check for response from Event Server
                    try
                    {
                        // Reads until the headers and the Content-Length body have arrived, or
                        // the server closes the connection; the buffer grows as needed.
                        returnSize = 0;
                        while (true)
                        {
                            // For example, once 1024 bytes fill the buffer it grows to 2048, and
                            // the bytes already read stay at the front.
                            if (returnSize == bytes.Length)
                                Array.Resize(ref bytes, bytes.Length * 2);
                            int received = eventServerConnection.Receive(bytes, returnSize, bytes.Length - returnSize, SocketFlags.None);
                            // Zero means the server closed the connection, and whatever arrived is
                            // parsed.
                            if (received == 0)
                                break;
                            returnSize += received;
                            // Stops as soon as the headers and the declared body are in, without
                            // waiting for the connection to close.
                            if (IsResponseComplete(bytes, returnSize))
                                break;
                        }
                    }
                    catch(SocketException se)
                    {
                        string error = String.Format(@"SocketException ({0}): {1}", se.SocketErrorCode, se.Message);
                        if (se.InnerException != null)
                        {
                            error += Environment.NewLine + "InnerException: " + se.InnerException.Message;
                        }
                        EnvironmentManager.Instance.Log(true, "Test Analytics Event", "Error receiving reply from event server: " + error);

                        ErrorMessage = String.Format(Resources.StringResources.AnalyticsEventTest_SendEventReceiveError, se.Message);
                        this.Status = TestStaus.Fail;
                        return;
                    }
                }

                // Parse HTTP header
                const string HTTP_HEADER_SEPARATOR = "\r\n\r\n";
                // Decodes only the received bytes, not the unused tail of the buffer.
                string response = Encoding.UTF8.GetString(bytes, 0, returnSize);

                //                  HTTP version              response code    response message
                Match responseMatch = Regex.Match(response, @"^HTTP/(?<version>[\d\.]+) (?<code>\d+) (?<message>[\w\s]+)\r\n");
                // Multiline lets ^ match at the start of any header line. The status-line pattern
                // above has no Multiline, so it must match at the very start of the reply.
                Match contentLengthMatch = Regex.Match(response, @"^Content-Length: (?<length>\d+)\r\n", RegexOptions.Multiline);

                // Verify the parsing was successful
                int headerSeparatorIndex = response.IndexOf(HTTP_HEADER_SEPARATOR);
                // A reply with no status line, no Content-Length or no blank-line separator is
                // rejected as invalid.
                if (!responseMatch.Success || !contentLengthMatch.Success || headerSeparatorIndex == -1)
                {
                    ErrorMessage = Resources.StringResources.AnalyticsEventTest_SendEventInvalidResponseError;
                    this.Status = TestStaus.Fail;
                    return;
                }

                int contentLength = Int32.Parse(contentLengthMatch.Groups["length"].Value);
                int responseCode = Int32.Parse(responseMatch.Groups["code"].Value);
                string responseMessage = responseMatch.Groups["message"].Value;
                // The body is the contentLength characters after the separator. For example, a
                // separator at index 100 and a length of 12 give characters 104 through 115.
                string content = response.Substring(headerSeparatorIndex + HTTP_HEADER_SEPARATOR.Length, contentLength);
                switch (responseCode)
                {
                    case 200: // OK
                        // An OK reply whose body carries the unknown-message warning is still a
                        // failure, because the server did not recognize the event.
                        if (content.Contains("Warning: Event message not known"))
                        {
                            ErrorMessage = Resources.StringResources.AnalyticsEventTest_SendEventError200;
                            this.Status = TestStaus.Fail;
                            return;
                        }
                        this.Status = TestStaus.Success;
                        break;
                    case 400: // Syntax error
                        ErrorMessage = Resources.StringResources.AnalyticsEventTest_SendEventError400;
                        this.Status = TestStaus.Fail;
                        break;
                    case 403: // Security error
                        ErrorMessage = Resources.StringResources.AnalyticsEventTest_SendEventError403;
                        this.Status = TestStaus.Fail;
                        break;
                    case 500: // Internal error
                        // For 500 the server's body text is put into the message.
                        ErrorMessage = String.Format(Resources.StringResources.AnalyticsEventTest_SendEventError500, content);
                        this.Status = TestStaus.Fail;
                        break;
                    default:
                        // Other codes report the reason phrase and the numeric code.
                        ErrorMessage = String.Format(Resources.StringResources.AnalyticsEventTest_SendEventUnknownResponse, responseMessage, responseCode);
                        this.Status = TestStaus.Fail;
                        break;
                }
            }
            catch (Exception e)
            {
                // Anything else thrown above, such as parsing errors, becomes Fail with the
                // exception message.
                ErrorMessage = String.Format(Resources.StringResources.AnalyticsEventTest_SendEventUnexpectedError, e.Message);
                this.Status = TestStaus.Fail;
            }
        }

        // True once the headers and the full Content-Length body are in the buffer
        private static bool IsResponseComplete(byte[] buffer, int size)
        {
            string received = Encoding.UTF8.GetString(buffer, 0, size);
            // Until the blank line arrives the headers are incomplete.
            int separatorIndex = received.IndexOf("\r\n\r\n");
            if (separatorIndex == -1)
                return false;
            // Only the header block, through the last header's CRLF, is searched, so a
            // Content-Length line inside the body is not matched.
            Match lengthMatch = Regex.Match(received.Substring(0, separatorIndex + 2), @"^Content-Length: (?<length>\d+)\r\n", RegexOptions.Multiline);
            // Without a Content-Length the headers alone count as a complete reply.
            if (!lengthMatch.Success)
                return true;
            // Header bytes include the 4-byte separator. For example, 80 bytes of headers give 84,
            // so a Content-Length of 12 needs size of at least 96.
            int headerBytes = Encoding.UTF8.GetByteCount(received.Substring(0, separatorIndex + 4));
            return size - headerBytes >= Int64.Parse(lengthMatch.Groups["length"].Value);
        }

        // Get the event server IP address from a HostAllowedTask
        private void HostAllowedTask_StatusChange(object sender, StatusChangeEventArgs e)
        {
            // Any complete status releases the wait, including Fail and Aborted. Sending therefore
            // proceeds with whatever address that task resolved, possibly null.
            if (IsComplete(e.Status))
            {
                // The Status setter passes the task itself as sender, so this is the
                // HostAllowedTask that raised the event.
                HostAllowedTask hostAllowedTask = sender as HostAllowedTask;
                _eventServerIPAddress = hostAllowedTask.EventServerIPAddress;
                _hostAllowedComplete.Set();
            }
        }

        #endregion
    }
}
