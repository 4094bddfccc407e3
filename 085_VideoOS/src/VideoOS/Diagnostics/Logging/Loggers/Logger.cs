/*
 * Wraps NSpring logger instances in thin LoggerBase subclasses and traces web service SOAP
 * messages to an XML file. SoapTraceExtensionAttribute names the file, which reaches the extension
 * through GetInitializer and Initialize; ChainStream then swaps in a memory buffer before
 * ProcessMessage runs at each stage. Outgoing messages are logged from the buffer and copied to
 * the real stream. Incoming ones are copied into the buffer, logged and rewound for
 * deserialization. All instances share a lock and a file-name suffix, so concurrent appends are
 * serialized and a fallback file name is kept for later writes.
 */
using System;

namespace VideoOS.Diagnostics.Logging.Loggers
{
    /// <summary>
    /// The CompositeLogger is special, it can contain other loggers as children.
    /// </summary>
    internal sealed class CompositeLogger : LoggerBase
    {
        /// <summary>
        /// Only the composite wrapper can hold children; AddChild forwards each child to the
        /// wrapped instance kept by the base class.
        /// </summary>
        internal CompositeLogger(NSpring.Logging.Loggers.CompositeLogger loggerInstance) : base(loggerInstance)
        {
        }

        public void AddChild(NSpring.Logging.Logger childLogger)
        {
            _logger.AddChild(childLogger);
        }
    }

    internal sealed class ConsoleLogger : LoggerBase
    {
        internal ConsoleLogger(NSpring.Logging.Loggers.ConsoleLogger loggerInstance) : base(loggerInstance)
        {
        }
    }

    internal sealed class FileLogger : LoggerBase
    {
        internal FileLogger(NSpring.Logging.Loggers.FileLogger loggerInstance) : base(loggerInstance)
        {
        }
    }

    // WebService tracer logger

    /// <summary>
    /// Defines methods that customize a SOAP message during the call to an XML Web Service.
    /// Writes the outgoing data at the AfterSerialize-stage and the incoming data at the BeforeDeserialize-stage
    /// in the filename given as attribute to the webservice method.
    /// Example [SoapTraceExtension(Filename = "filename.xml")]
    /// </summary>
    public class SoapTraceExtension : System.Web.Services.Protocols.SoapExtension
    {
        /// <summary>
        /// Suffix inserted before ".xml" when the configured file cannot be opened; because it is
        /// static, one instance's fallback applies to all later traces.
        /// </summary>
        private static string _filenameSuffix = String.Empty;  
        private static object _fileAccessLock = new Object();   
        /// <summary>
        /// Next number for the fallback suffix; it is only ever incremented, and retries stop once
        /// it reaches 100.
        /// </summary>
        private static int _fileNumber = 1;
        /// <summary>
        /// The framework's own stream, saved by ChainStream; outgoing data must be copied into it
        /// and incoming data read from it.
        /// </summary>
        private System.IO.Stream _oldStream;
        /// <summary>
        /// Memory buffer the framework writes to or reads from in place of the original stream.
        /// </summary>
        private System.IO.Stream _newStream;
        private string _filename;
        private const string xmlheader = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
        private const string rootNodeStart = "<SoapTrace>";
        private const string rootNodeEnd = "</SoapTrace>";


        /// <summary>
        /// Returning a MemoryStream lets the extension see the whole message, but it then has to
        /// move the data between the two streams itself, or the message never reaches the wire or
        /// the deserializer.
        /// </summary>
        public override System.IO.Stream ChainStream(System.IO.Stream stream)
        {
            _oldStream = stream;
            _newStream = new System.IO.MemoryStream();
            return _newStream;
        }

        /// <summary>
        /// Used by the ASP.NET infrastructure to get a unique identifier for the SOAP extension.
        /// </summary>
        public override object GetInitializer(System.Web.Services.Protocols.LogicalMethodInfo methodInfo, System.Web.Services.Protocols.SoapExtensionAttribute attribute)
        {
            // The value returned here is what the framework passes to Initialize, so the
            // attribute's Filename is the file each traced method writes to.
            return ((SoapTraceExtensionAttribute)attribute).Filename;
        }


        /// <summary>
        /// Used by the ASP.NET infrastructure to return this SOAP extension default initializer. 
        /// </summary>
        public override object GetInitializer(Type serviceType)
        {
            // Used when the extension applies to a whole service type instead of through the
            // attribute; for example, type "Shop.OrderService" traces to "Shop.OrderService.xml".
            return serviceType.FullName + ".xml";
        }


        /// <summary>
        ///  Used by the ASP.NET infrastructure to cache the initializer for optimized performance. 
        /// </summary>
        public override void Initialize(object initializer)
        {
            _filename = (string)initializer;
        }

        /// <summary>
        /// Used by the ASP.NET infrastructure to determine the SOAP message processing stage for wich the SOAP extension should be invoked.
        /// </summary>
        public override void ProcessMessage(System.Web.Services.Protocols.SoapMessage message)
        {
            // On a client, AfterSerialize carries the outgoing request and BeforeDeserialize the
            // incoming response; on a server it is the reverse, which is why WriteOutput and
            // WriteInput pick node names by checking for SoapClientMessage.
            switch (message.Stage)
            {
                case System.Web.Services.Protocols.SoapMessageStage.BeforeSerialize:
                    break;
                case System.Web.Services.Protocols.SoapMessageStage.AfterSerialize:
                    WriteOutput(message);
                    break;
                case System.Web.Services.Protocols.SoapMessageStage.BeforeDeserialize:
                    WriteInput(message);
                    break;
                case System.Web.Services.Protocols.SoapMessageStage.AfterDeserialize:
                    break;
                default:
                    throw new Exception("invalid stage");
            }
        }

        /// <summary>
        /// Appends the buffered outgoing message to the trace file, then copies the buffer into the
        /// original stream whether or not logging succeeded.
        /// </summary>
        public void WriteOutput(System.Web.Services.Protocols.SoapMessage message)
        {
            var dt = DateTime.Now;

            _newStream.Position = 0;
            System.IO.FileStream fs = null;
            try
            {
                lock (_fileAccessLock)
                {
                    // Retries with a numbered name when the file fails to open, for example when
                    // it is locked: "trace.xml" becomes "trace_1.xml", then "trace_2.xml", until
                    // one opens or the counter reaches 100.
                    do
                    {
                        try
                        {
                            fs = new System.IO.FileStream(_filename.Replace(".xml", _filenameSuffix + ".xml"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                        }
                        catch (System.OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (System.IO.IOException)
                        {
                            _filenameSuffix = "_" + _fileNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            _fileNumber++;
                        }
                    }
                    while (fs == null && _fileNumber < 100);

                    if (fs == null)
                    {
                        throw new System.IO.IOException("Was not able to create or open log file");
                    }

                    System.IO.StreamWriter w = new System.IO.StreamWriter(fs);
                    System.IO.TextReader reader = new System.IO.StreamReader(_newStream);

                    if (fs.Length == 0)
                    {
                        w.WriteLine(xmlheader);
                        w.WriteLine(rootNodeStart);
                        w.Flush();
                    }
                    else
                    {
                        // OpenOrCreate does not truncate, so moving back 14 characters, the 12 of
                        // "</SoapTrace>" plus the two-character line break WriteLine added, lets
                        // the new entry overwrite the closing tag, which is written again at the
                        // end.
                        fs.Position = fs.Length - (rootNodeEnd.Length + 2); // remove </root>
                    }

                    string nodename = message is System.Web.Services.Protocols.SoapClientMessage ? "SoapRequest" : "SoapResponse";

                    Uri uri = new Uri(message.Url);
                    string methodName = String.Empty;
                    if (message.MethodInfo.Name != null) 
                        methodName = message.MethodInfo.Name;

                    w.Write("  ");
                    // The timestamp joins the invariant general date and time, a dot, the
                    // milliseconds without zero padding (7 ms gives ".7") and the UTC offset, such
                    // as "+01:00".
                    w.WriteLine("<" + nodename + " method=\"" + methodName + "\" timestamp=\"" + dt.ToString("G", System.Globalization.CultureInfo.InvariantCulture) + "." + dt.Millisecond.ToString() + dt.ToString("zzz", System.Globalization.CultureInfo.InvariantCulture) + "\" webServiceIp=\"" + uri.DnsSafeHost + "\">");

                    string rawdata = reader.ReadToEnd();
                    // The message's own XML declaration is cut out so the entry can sit inside the
                    // trace document; Remove deletes everything from "<?xml" through the closing
                    // "?>".
                    int pos1 = rawdata.IndexOf("<?xml");
                    int pos2 = rawdata.IndexOf("?>");
                    w.Write("    ");
                    w.WriteLine(rawdata.Remove(pos1, pos2 + 2 - pos1));

                    w.WriteLine("  </" + nodename + ">");
                    w.WriteLine(rootNodeEnd);
                    w.Flush();
                    w.Close();
                }
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // The write failed, there is nothing to do about that
            }
            finally
            {
                // Any failure other than running out of memory, including failing to open a file
                // after all retries, was swallowed above so that tracing does not abort the call.
                if (fs != null)
                    fs.Close();
                _newStream.Position = 0;
                // This runs even if logging failed; without the copy the original stream would
                // stay empty and nothing would be sent.
                Copy(_newStream, _oldStream);
            }
        }

        /// <summary>
        /// Copies the incoming message from the original stream into the buffer first, so it can be
        /// logged and then read by the deserializer.
        /// </summary>
        public void WriteInput(System.Web.Services.Protocols.SoapMessage message)
        {
            var dt = DateTime.Now;

            Copy(_oldStream, _newStream);
            System.IO.FileStream fs = null;
            try
            {
                lock (_fileAccessLock)
                {
                    do
                    {
                        try
                        {
                            fs = new System.IO.FileStream(_filename.Replace(".xml", _filenameSuffix + ".xml"), System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);
                        }
                        catch (System.OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (System.IO.IOException)
                        {
                            _filenameSuffix = "_" + _fileNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            _fileNumber++;
                        }
                    }
                    while (fs == null && _fileNumber < 100);
                    if (fs == null)
                    {
                        throw new System.IO.IOException("Was not able to create or open log file");
                    }

                    System.IO.StreamWriter w = new System.IO.StreamWriter(fs);
                    System.IO.TextReader reader = new System.IO.StreamReader(_newStream);

                    if (fs.Length == 0)
                    {
                        w.WriteLine(xmlheader);
                        w.WriteLine(rootNodeStart);
                        w.Flush();
                    }
                    else
                    {
                        fs.Position = fs.Length - (rootNodeEnd.Length + 2); // remove </root>
                    }

                    string nodename = message is System.Web.Services.Protocols.SoapClientMessage ? "SoapResponse" : "SoapRequest";

                    Uri uri = new Uri(message.Url);
                    string methodName = String.Empty;
                    if (message.MethodInfo.Name != null) 
                        methodName = message.MethodInfo.Name;

                    w.Write("  ");
                    w.WriteLine("<" + nodename + " method=\"" + methodName + "\" timestamp=\"" + dt.ToString("G", System.Globalization.CultureInfo.InvariantCulture) + "." + dt.Millisecond.ToString() + dt.ToString("zzz", System.Globalization.CultureInfo.InvariantCulture) + "\" webServiceIp=\"" + uri.DnsSafeHost + "\">");

                    // Copy left the buffer's position at its end, so it must be rewound before the
                    // message text can be read.
                    _newStream.Position = 0;
                    string rawdata = reader.ReadToEnd();
                    int pos1 = rawdata.IndexOf("<?xml");
                    int pos2 = rawdata.IndexOf("?>");
                    w.Write("    ");
                    w.WriteLine(rawdata.Remove(pos1, pos2 + 2 - pos1));

                    w.WriteLine("  </" + nodename + ">");
                    w.WriteLine(rootNodeEnd);
                    w.Flush();
                    w.Close();
                }
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                // The write failed, there is nothing to do about that
            }
            finally
            {
                if (fs != null)
                    fs.Close();
                // The framework deserializes from this buffer because ChainStream returned it, so
                // it has to start reading at the beginning.
                _newStream.Position = 0;
            }
        }

        /// <summary>
        /// Moves the remaining text of one stream into another and appends a line break; the reader
        /// and writer are left undisposed because disposing them would also close the wrapped
        /// streams.
        /// </summary>
        private void Copy(System.IO.Stream from, System.IO.Stream to)
        {
            System.IO.TextReader reader = new System.IO.StreamReader(from);
            System.IO.StreamWriter writer = new System.IO.StreamWriter(to);
            writer.WriteLine(reader.ReadToEnd());
            writer.Flush();
        }
    }

    /// <summary>
    /// Put on a web method to turn tracing on; ExtensionType tells the framework to create
    /// SoapTraceExtension, and Filename reaches it through GetInitializer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SoapTraceExtensionAttribute : System.Web.Services.Protocols.SoapExtensionAttribute
    {
        private int priority = 0;

        public override Type ExtensionType
        {
            get { return typeof(SoapTraceExtension); }
        }

        public override int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }
        /// <summary>
        /// Used as the trace file when the attribute sets no Filename.
        /// </summary>
        private string filename = "c:\\log.txt";



    }

    /// <summary>
    /// Thin wrapper around an NSpring event log logger; its behavior comes from LoggerBase.
    /// </summary>
    internal class WindowsEventLogger : LoggerBase
    {
        internal WindowsEventLogger(NSpring.Logging.Loggers.WindowsEventLogger loggerInstance) : base(loggerInstance)
        {
        }
    }

}
