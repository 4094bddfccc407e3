/*
 * Traces SOAP messages of web service calls into an XML log file by sitting in the message
 * pipeline as a SoapExtension. ChainStream swaps the real stream for a memory buffer, and
 * ProcessMessage then logs the buffer after serialization and the real stream's data before
 * deserialization, copying between the two so the call still goes through. Each entry is appended
 * inside one SoapTrace root element by rewriting the closing tag every time. The file name comes
 * from the method attribute or the service type, and a static suffix under a static lock picks
 * another file when opening fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Web.Services.Protocols;

namespace VideoOS.Shared
{
    public class SoapTraceExtension : SoapExtension
    {
        /// <summary>
        /// Header and root start are written only when the log file is empty, so all entries land
        /// inside one SoapTrace document.
        /// </summary>
        private const string xmlheader = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
        private const string rootNodeStart = "<SoapTrace>";
        /// <summary>
        /// Its length plus the two characters of the CR LF that WriteLine puts after it is how far
        /// back from the file end the next entry starts.
        /// </summary>
        private const string rootNodeEnd = "</SoapTrace>";
        /// <summary>
        /// _oldStream is the stream the pipeline handed in; _newStream is the buffer handed back,
        /// which serializers write to and deserializers read from.
        /// </summary>
        private Stream _oldStream;
        private Stream _newStream;
        private string _filename;
        /// <summary>
        /// Suffix and counter are shared by all instances and changed only under _fileAccessLock;
        /// once a suffix is picked, later writes keep using it.
        /// </summary>
        private static string _filenameSuffix = string.Empty;
        private static object _fileAccessLock = new object();
        private static int _fileNumber = 1; // Used to generate file name suffix when try to get round file lock

        /// <summary>
        /// Every stage after this works on the buffer; the real stream only sees outgoing data when
        /// WriteOutput copies it across.
        /// </summary>
        public override Stream ChainStream(Stream stream)
        {
            _oldStream = stream;
            _newStream = new MemoryStream();
            return _newStream;
        }

        /// <summary>
        /// Used when the extension is applied through SoapTraceExtensionAttribute on a method; the
        /// attribute's Filename becomes the value passed to Initialize.
        /// </summary>
        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            // Return the file from the attribute
            return ((SoapTraceExtensionAttribute)attribute).Filename;
        }

        /// <summary>
        /// Used when the extension is set up for a whole service type; for example, type
        /// A.B.Service gives A.B.Service.xml.
        /// </summary>
        public override object GetInitializer(Type WebServiceType)
        {
            // Create the file from the templated web service name
            return WebServiceType.FullName + ".xml";
        }

        public override void Initialize(object initializer)
        {
            // Save the filename
            _filename = (string)initializer;
        }

        /// <summary>
        /// AfterSerialize means the outgoing message sits in the buffer; BeforeDeserialize means
        /// the incoming one is still only in the real stream. Any stage outside the four listed
        /// throws.
        /// </summary>
        public override void ProcessMessage(SoapMessage message)
        {
            switch (message.Stage)
            {
                case SoapMessageStage.AfterSerialize:
                    WriteOutput(message);
                    break;
                case SoapMessageStage.BeforeDeserialize:
                    WriteInput(message);
                    break;
                case SoapMessageStage.AfterDeserialize:
                case SoapMessageStage.BeforeSerialize:
                    break;
                default:
                    throw new Exception("invalid stage");
            }
        }

        public void WriteOutput(SoapMessage message)
        {
            DateTime now = DateTime.Now;
            // Rewinds the buffer, which serialization left at its end, so the reader sees the
            // whole message.
            _newStream.Position = 0;

            try
            {
                FileStream fs = null;
                lock (_fileAccessLock)
                {
                    try
                    {
                    // Retries with suffixes _1, _2 and so on while opening throws IOException, and
                    // gives up once the counter reaches 100; the throw below is then swallowed by
                    // the outer catch. Replace only changes names containing .xml, so with a name
                    // like the attribute default every retry opens the same path.
                    do
                    {
                        try
                        {
                            fs = new FileStream(_filename.Replace(".xml", _filenameSuffix + ".xml"), FileMode.OpenOrCreate, FileAccess.Write);
                        }
                        catch (IOException)
                        {
                            _filenameSuffix = "_" + _fileNumber.ToString(CultureInfo.InvariantCulture);
                            _fileNumber++;
                        }
                    } while (fs == null && _fileNumber < 100);

                    if (fs == null)
                    {
                        throw new IOException("Was not able to create or open log file");
                    }

                    StreamWriter sw = new StreamWriter(fs);
                    // The reader is not disposed, since that would also close _newStream, which
                    // the finally block still needs.
                    TextReader reader = new StreamReader(_newStream);

                    if (fs.Length == 0)
                    {
                        sw.WriteLine(xmlheader);
                        sw.WriteLine(rootNodeStart);
                        sw.Flush();
                    }
                    else
                    {
                        // Seeks back over the closing root tag and its line break so the new entry
                        // overwrites them; a 500-byte file resumes at 500 - (12 + 2) = 486.
                        fs.Position = fs.Length - (rootNodeEnd.Length + 2);
                    }

                    // On a client the serialized message is the request; on a server it is the
                    // response.
                    string type = message is SoapClientMessage ? "SoapRequest" : "SoapResponse";
                    Uri uri = new Uri(message.Url);
                    string methodName = string.Empty;
                    if (message.MethodInfo.Name != null)
                    {
                        methodName = message.MethodInfo.Name;
                    }

                    // Write to the file the request, time & IP 
                    sw.Write("  ");
                    // Timestamp is invariant G format, then milliseconds without padding, then the
                    // UTC offset, so 7 ms appears as .7 before the offset.
                    sw.WriteLine("<" + type + " method=\"" + methodName + "\" timestamp=\"" + now.ToString("G", CultureInfo.InvariantCulture) + "." + now.Millisecond + now.ToString("zzz", CultureInfo.InvariantCulture) + "\" webServiceIp=\"" + uri.Host + "\">");

                    // Write the SOAP message formatted to be more readable
                    string soap = reader.ReadToEnd();
                    // Drops the message's own XML declaration, which cannot sit nested inside the
                    // trace document; text without <?xml gives i1 = -1, Remove throws and the
                    // outer catch swallows it.
                    int i1 = soap.IndexOf("<?xml");
                    int i2 = soap.IndexOf("?>");
                    sw.Write("    ");
                    sw.WriteLine(soap.Remove(i1, i2 + 2 - i1));
                    sw.WriteLine("  </" + type + ">");
                    sw.WriteLine(rootNodeEnd);
                    sw.Flush();

                    // Clean up
                    sw.Close();
                    }
                    finally
                    {
                        if (fs != null)
                        {
                            fs.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {
                //// Do nothing - just ignore the exception that noone can do anything about anyway (WinXP - Insufficient system resources exist to complete the requested service.)
            }
            finally
            {
                // Runs even when logging failed: without this copy the serialized message would
                // never reach the real stream.
                _newStream.Position = 0;
                Copy(_newStream, _oldStream);
            }
        }

        public void WriteInput(SoapMessage message)
        {
            DateTime now = DateTime.Now;
            // Pulls the incoming data into the buffer that the deserializer will read; this leaves
            // the buffer position at its end.
            Copy(_oldStream, _newStream);

            try
            {
                FileStream fs = null;
                lock (_fileAccessLock)
                {
                    try
                    {
                    do
                    {
                        try
                        {
                            fs = new FileStream(_filename.Replace(".xml", _filenameSuffix + ".xml"), FileMode.OpenOrCreate, FileAccess.Write);
                        }
                        catch (IOException)
                        {
                            _filenameSuffix = "_" + _fileNumber.ToString(CultureInfo.InvariantCulture);
                            _fileNumber++;
                        }
                    } while (fs == null && _fileNumber < 100);

                    if (fs == null)
                    {
                        throw new IOException("Was not able to create or open log file");
                    }

                    StreamWriter sw = new StreamWriter(fs);
                    TextReader reader = new StreamReader(_newStream);

                    if (fs.Length == 0)
                    {
                        sw.WriteLine(xmlheader);
                        sw.WriteLine(rootNodeStart);
                        sw.Flush();
                    }
                    else
                    {
                        fs.Position = fs.Length - (rootNodeEnd.Length + 2);
                    }

                    // Reversed from WriteOutput: a client deserializes the response, a server the
                    // request.
                    string type = message is SoapClientMessage ? "SoapResponse" : "SoapRequest";
                    Uri uri = new Uri(message.Url);
                    string methodName = string.Empty;
                    if (message.MethodInfo.Name != null)
                    {
                        methodName = message.MethodInfo.Name;
                    }

                    // Write to the file the request, time & IP 
                    sw.Write("  ");
                    sw.WriteLine("<" + type + " method=\"" + methodName + "\" timestamp=\"" + now.ToString("G", CultureInfo.InvariantCulture) + "." + now.Millisecond + now.ToString("zzz", CultureInfo.InvariantCulture) + "\" webServiceIp=\"" + uri.Host + "\">");

                    // Rewinds after the copy so the log gets the whole message.
                    _newStream.Position = 0;

                    // Write the SOAP message formatted to be more readable
                    string soap = reader.ReadToEnd();
                    int i1 = soap.IndexOf("<?xml");
                    int i2 = soap.IndexOf("?>");
                    sw.Write("    ");
                    sw.WriteLine(soap.Remove(i1, i2 + 2 - i1));
                    sw.WriteLine("  </" + type + ">");
                    sw.WriteLine(rootNodeEnd);
                    sw.Flush();

                    // Clean up
                    sw.Close();
                    }
                    finally
                    {
                        if (fs != null)
                        {
                            fs.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {
                //// Do nothing - just ignore the exception that noone can do anything about anyway (WinXP - Insufficient system resources exist to complete the requested service.)
            }
            finally
            {
                // Leaves the buffer at its start so deserialization reads the full message whether
                // or not logging succeeded.
                _newStream.Position = 0;
            }
        }

        /// <summary>
        /// Copies the whole text and adds a line break through WriteLine; the writer is flushed but
        /// not disposed, so neither stream gets closed.
        /// </summary>
        private void Copy(Stream from, Stream to)
        {
            TextReader reader = new StreamReader(from);
            TextWriter writer = new StreamWriter(to);
            writer.WriteLine(reader.ReadToEnd());
            writer.Flush();
        }
    }

    /// <summary>
    /// Marks a web method for tracing; ExtensionType tells the framework which extension to create,
    /// and this attribute is passed to GetInitializer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SoapTraceExtensionAttribute : SoapExtensionAttribute
    {
        /// <summary>
        /// Used when Filename is not set on the attribute.
        /// </summary>
        private string filename = "c:\\log.txt";
        private int priority;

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
    }
}
