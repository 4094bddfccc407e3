/*
 * Turns one received request, either an HTTP POST or raw XML, into a posted analytics event and a
 * Result code for the caller to answer with. HandleRequest extracts the XML body and parses it.
 * ProcessAlarm then asks a DataHandler from the factory for the event message, deserializes the
 * event, resolves its source device and fills in the id, description and timestamp. Finally it
 * posts a Server.NewEventCommand message. Settings such as known events, hosts and authorized
 * addresses come from the shared ServerSettingsManager given to the constructor.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;

using VideoOS.Analytics.Events.Settings;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;


namespace VideoOS.Analytics.Events.Server
{
    public class AlarmManager
    {
        /// <summary>
        /// AllNotReceived and XmlFormatError tell AlarmSession to keep reading more bytes; it maps
        /// every other value to a final HTTP reply.
        /// </summary>
        public enum Result
        {
            OK = 1, 
            AlarmFormatError = 2,
            XmlFormatError = 3,
            SendingError = 4,
            Unauthorized = 5,            
            UnknownEventMessage = 6,
            UnknownDevice = 7,
            ConfigurationNotLoaded = 8,
            AllNotReceived = 9
        }

        private ServerSettingsManager _settingsManager;
        private DataHandlerFactory _handlerFactory = new DataHandlerFactory();

        public AlarmManager(ServerSettingsManager settingsManager)
        {
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// Process incoming xml alarm
        /// </summary>
        public virtual Result HandleRequest(string command, string inAddress, out string errorContent, ref string traceMsg)
        {
            string data;
            bool httpPost = false;

            // A leading POST marks an HTTP request whose body must be extracted, and a leading XML
            // declaration marks raw XML. Anything else, including null or empty input, is rejected
            // as AlarmFormatError.
            if (!String.IsNullOrEmpty(command) && command.TrimStart().StartsWith("POST"))
            {
                Result res = ParseHttpData(command, out data, out errorContent);
                if (res != Result.OK)
                    return res;
                httpPost = true;
            }
            else if (!String.IsNullOrEmpty(command) && command.TrimStart().StartsWith("<?xml"))
                data = command;
            else
            {
                errorContent = "Invalid data";
                return Result.AlarmFormatError;
            }

            // Clears whatever ParseHttpData left; ProcessAlarm overwrites it on the success path.
            errorContent = null;
            XmlDocument doc = null;
            try
            {
                doc = new XmlDocument();
                // A null resolver stops LoadXml from fetching external resources such as DTDs.
                doc.XmlResolver = null;
                doc.LoadXml(data);
                return ProcessAlarm(doc, inAddress, out errorContent, ref traceMsg);
            }
            catch (XmlException ex)
            {
                // Raw XML that fails to parse may simply be incomplete, so it returns
                // XmlFormatError and the session keeps receiving. An HTTP body has already passed
                // the Content-Length check, so its parse failure is final.
                if (httpPost)
                {
                    errorContent = string.Format("Invalid data content. Error: {0}", ex.Message);
                    return Result.AlarmFormatError;
                }
                else
                {
                    errorContent = ex.Message;
                    return Result.XmlFormatError;
                }
            }
            catch (Exception ex)
            {                
                // Any other failure, such as an exception from the data handler or from posting
                // the message, becomes SendingError carrying the exception text.
                errorContent = ex.Message;
                return AlarmManager.Result.SendingError;
            }
        }

        /// <summary>
        /// Check if server settings has been loaded from configuration.
        /// </summary>
        public virtual bool ConfigurationLoaded()
        {
            return _settingsManager.SettingsLoaded();
        }
        /// <summary>
        /// Check client ip address for positive list
        /// </summary>
        /// <param name="address">IP address</param>
        /// <returns></returns>
        public virtual bool IsAuthorized(string address)
        {
            return _settingsManager.IsAuthorized(address);
        }
       
        /// <summary>
        /// Parse alarm. Construct video event. Validate event. Post it.
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <param name="inAddress">Source address</param>
        /// <param name="error">Error message</param>
        /// <param name="traceMsg">Trace message</param>
        /// <returns></returns>
        private Result ProcessAlarm(XmlDocument doc, string inAddress, out string error, ref string traceMsg)
        {           
            string message = string.Empty;
            error = "";
            DataHandler dataHandler = null;

            // What type of document was sent?
            dataHandler = _handlerFactory.Create(doc, _settingsManager);
            // A null handler means the factory recognised no supported document type.
            if (dataHandler == null)
            {
                error = "Invalid alarm format";
                return Result.AlarmFormatError;
            }

            message = dataHandler.EventMessage;
            traceMsg += string.Format(" Message: {0}.", message);
            // Find the Analytics Event based on the value of Message
            IAnalyticsEvent ae = null;
            // An empty or missing Message skips the lookup and ends as UnknownEventMessage before
            // the document is deserialized.
            if (!string.IsNullOrEmpty(message))
            {
                ae = this._settingsManager.GetAnalyticsEvent(message);
            }
            if (ae == null)
            {                
                // OBS Always treated as warning
                return Result.UnknownEventMessage;
            }

            // Parse into object.
            Result res = dataHandler.CreateAlarm(out error);
            if (res != Result.OK)
            {
                return res;
            }
 
            // Sort out Message Source - Alert what device is sending the event message.
            // Alert mode can be based on the event source 1.Source.FQID, 2.Source.Name or 3.IP address

            res = dataHandler.FillSource(inAddress);

            switch (res)
            {
                case Result.OK: // Event was sent by a known device
                case Result.UnknownDevice: // Event was sent by an unknown device
                    {
                        // Only an empty MessageId is replaced with the configured event's id.
                        dataHandler.FillMessageId(ae.Id);
                        AnalyticsEvent analyticsEvent = dataHandler.AnalyticsEvent;                        
                        if (analyticsEvent != null && analyticsEvent.EventHeader != null)
                        {
                            if (analyticsEvent.EventHeader.Source != null)
                            {
                                traceMsg += string.Format(" Source: {0}",analyticsEvent.EventHeader.Source.Name);
                                if (analyticsEvent.EventHeader.Source.FQID != null)
                                {
                                    traceMsg += string.Format(" ({0}).", analyticsEvent.EventHeader.Source.FQID.ObjectId);
                                }                                
                            }

                            // The configured description goes first, followed by a blank line:
                            // "Door" and "Opened" become Door, two newlines, Opened.
                            if (!String.IsNullOrEmpty(ae.Description))
                            {
                                if (!String.IsNullOrEmpty(analyticsEvent.Description))
                                {
                                    analyticsEvent.Description = ae.Description + Environment.NewLine + Environment.NewLine + analyticsEvent.Description;
                                }
                                else
                                {
                                    analyticsEvent.Description = ae.Description;
                                }
                            }

                            // A timestamp left at DateTime.MinValue after deserialization is
                            // replaced with the current UTC time.
                            if (analyticsEvent != null && analyticsEvent.EventHeader != null && analyticsEvent.EventHeader.Timestamp == DateTime.MinValue)
                            {
                                analyticsEvent.EventHeader.Timestamp = DateTime.UtcNow;
                            }                            
                            // The event is posted for both OK and UnknownDevice. The caller then
                            // gets the FillSource result, so an unknown sender still gets its
                            // event through with a warning.
                            EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message("Server.NewEventCommand", analyticsEvent));
                            return res;  // Send OK ro Unknown Device
                        }
                        else
                        {
                            return Result.SendingError;
                        }
                    }
                default:
                    {
                        return res; // Send result that were returned from FillSource
                    }
            }
        }

        /// <summary>
        /// Parse http data. 'Content-Length' has to be set.
        /// </summary>
        /// <param name="command">Http data</param>
        /// <param name="alarmData">Alarm data output</param>
        /// <param name="errorContent">Error content</param>
        /// <returns>Result</returns>
        private Result ParseHttpData(string command, out string alarmData, out string errorContent)
        {
            alarmData = "";
            errorContent = "";

            // Split header and content.
            Regex contentRegex = new Regex("\r\n\r\n"); // Match CRLFCRLF
            // A count of 2 cuts only at the first blank line, so blank lines inside the body stay
            // in the body.
            string[] httpParts = contentRegex.Split(command, 2);

            if (httpParts.Length == 1)
            {
                // No content separator found yet. Consider it not fully received.
                return Result.AllNotReceived;
            }
            else if (httpParts.Length != 2)
            {
                errorContent = "Invalid data";
                return Result.AlarmFormatError;
            }
            
            // Retrieve and check content length.
            int contentLength = 0;
            // The header must begin a line with exactly "Content-Length: ", and the match is
            // case-sensitive. A missing or non-numeric value leaves contentLength at 0, which is
            // rejected below.
            Match m = Regex.Match(httpParts[0], @"^Content-Length: (?<length>[0-9]*)", RegexOptions.Multiline);
            int.TryParse(m.Groups["length"].Value, out contentLength);
            if (contentLength != 0)
            {
                // Length is compared in UTF-8 bytes, not characters. For example, Content-Length
                // 120 with an 80-byte body returns AllNotReceived, while bytes beyond 120 are kept
                // in alarmData.
                if (Encoding.UTF8.GetByteCount(httpParts[1]) < contentLength)
                    return Result.AllNotReceived;
                alarmData = httpParts[1];
            }
            else
            {
                errorContent = "Data content length is not set";
                return Result.AlarmFormatError;
            }
            return Result.OK;
        }       
    }
}
