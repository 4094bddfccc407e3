/*
 * Logs SOAP messages that pass through an ASP.NET web service extension into a shared XML trace
 * file, and passes each message on unchanged. ChainStream swaps the wire stream for an in-memory
 * buffer. ProcessMessage calls WriteOutput after serialization, which logs the buffer and then
 * copies it to the wire, or WriteInput before deserialization, which copies the wire into the
 * buffer and then logs it. The file name reaches Initialize through GetInitializer, from either
 * the attribute or the service type. A static lock and suffix counter are shared by all instances,
 * so writers take turns and move to numbered files when a file cannot be opened.
 */
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.IO;

namespace VideoOS.Shared
{
    /// <summary>
    /// The original soap tracing example.
    /// </summary>
    public class SoapTraceExtension : SoapExtension
    {
        /// <summary>
        /// Written once when the trace file is empty, so the file forms a single XML document with
        /// every entry nested inside the root element.
        /// </summary>
        private const string xmlheader = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
        private const string rootNodeStart = "<SoapTrace>";
        private const string rootNodeEnd = "</SoapTrace>";
        /// <summary>
        /// Shared by every instance: after one open fails, all later writes in the process use the
        /// suffixed name, e.g. "_1".
        /// </summary>
        static private string _filenameSuffix = string.Empty;
        static private object _fileAccessLock = new object();
        private Stream _oldStream;
        private Stream _newStream;
        private string _filename;
        /// <summary>
        /// Next suffix number to try; the retry loops give up once it reaches 100.
        /// </summary>
        static private int _fileNumber = 1;

        /// <summary>
        /// The framework's stream is kept so the buffered message can be copied to it or from it
        /// later; serialization writes into the returned buffer and deserialization reads from it.
        /// </summary>
        public override Stream ChainStream(Stream stream)
        {
            _oldStream = stream;
            _newStream = new MemoryStream();
            return _newStream;
        }

        public override object GetInitializer(LogicalMethodInfo methodInfo,
             SoapExtensionAttribute attribute)
        {
            return((SoapTraceExtensionAttribute)attribute).Filename;
        }

        /// <summary>
        /// Service-wide configuration names the file after the service type, e.g. "My.Service"
        /// gives "My.Service.xml".
        /// </summary>
        public override object GetInitializer(Type WebServiceType)
        {
            // For good measure append .xml to the filename
            return (WebServiceType.FullName + ".xml");
        }

        public override void Initialize(object initializer)
        {
            _filename = (string)initializer;
        }

        /// <summary>
        /// Only AfterSerialize and BeforeDeserialize touch the streams; the other two stages need
        /// no work.
        /// </summary>
        public override void ProcessMessage(SoapMessage message)
        {
            switch (message.Stage) {
                case SoapMessageStage.AfterSerialize:
                    WriteOutput(message);
                    break;
                case SoapMessageStage.BeforeDeserialize:
                    WriteInput(message);
                    break;
                case SoapMessageStage.BeforeSerialize:
                    break;
                case SoapMessageStage.AfterDeserialize:
                    break;
                default:
                    throw new Exception("invalid stage");
            }
        }
        public void WriteOutput(SoapMessage message)
        {
            DateTime ts = DateTime.Now;
            // Rewinds the buffer, which serialization left at its end, so the reader sees the
            // whole message.
            _newStream.Position=0;
            try
            {
                FileStream fs=null;
                lock(_fileAccessLock)
                {
                    try
                    {
                    // Try to find a file that is not in use by someone else!
                    do
                    {
                        try
                        {
                            // OpenOrCreate keeps the existing content, so new entries are appended
                            // inside the root element.
                            fs = new FileStream(_filename.Replace(".xml",_filenameSuffix + ".xml"), FileMode.OpenOrCreate, FileAccess.Write);
                        }
                        catch(IOException)
                        {
                            // An IOException, such as the file being held by another process,
                            // moves to the next name, e.g. log.xml then log_1.xml.
                            _filenameSuffix = "_" + _fileNumber.ToString();
                            _fileNumber++;
                        }
                    }while(fs == null && _fileNumber < 100);
                    if (fs == null)
                        throw new IOException("Was not able to create or open log file");                    
                    StreamWriter w = new StreamWriter(fs);
                    TextReader r = new StreamReader(_newStream);

                    if (fs.Length == 0)
                    {
                        w.WriteLine(xmlheader);
                        w.WriteLine(rootNodeStart);
                        w.Flush();
                    }
                    else
                    {
                        // Steps back over the closing root tag and its two line-break characters
                        // (12 + 2 = 14 bytes), so the new entry overwrites the tag, which is
                        // written again at the end.
                        fs.Position = fs.Length - (rootNodeEnd.Length + 2);
                    }

                    // A message leaving a server is a response and one leaving a client is a
                    // request; WriteInput uses the reverse mapping.
                    string type = (message is SoapServerMessage)?"SoapResponse":"SoapRequest";
                    Uri url = new Uri(message.Url);
                    string method=string.Empty;
                    if (message.MethodInfo.Name != null) method = message.MethodInfo.Name;
                    w.Write("  ");
                    // The timestamp adds milliseconds and the UTC offset to the general date
                    // format.
                    w.WriteLine("<" + type + " method=\"" + method + "\" timestamp=\"" + ts.ToString("G") + "." + ts.Millisecond + ts.ToString("zzz") + "\" webServiceIp=\"" + url.DnsSafeHost + "\">");
                    string s = r.ReadToEnd();
                    // Finds the message's own XML declaration, which cannot appear nested inside
                    // the root element.
                    int startCut = s.IndexOf("<?xml");
                    int endCut = s.IndexOf("?>");
                    w.Write("    ");
                    // Removes everything from "<?xml" through "?>", where the +2 covers those two
                    // closing characters.
                    w.WriteLine(s.Remove(startCut,endCut + 2 - startCut));
                    w.WriteLine("  </" + type + ">");
                    w.WriteLine(rootNodeEnd);
                    w.Flush();
                    w.Close();
                    }
                    finally
                    {
                        if (fs != null) fs.Close();
                    }
                }
            }
            catch(Exception)
            {
                // Eat all exceptions since we do not want pass our SOAP log 'problems' to the caller
            }
            finally
            {
                _newStream.Position=0;
                // Runs in finally, so the serialized message reaches the original stream whether
                // or not logging succeeded.
                Copy(_newStream,_oldStream);
            }
        }

        /// <summary>
        /// Copies the wire into the buffer first, so the log and the deserializer read the same
        /// bytes.
        /// </summary>
        public void WriteInput(SoapMessage message)
        {
            DateTime ts = DateTime.Now;
            Copy(_oldStream, _newStream);
            try
            {
                FileStream fs=null;
                lock(_fileAccessLock)
                {
                    try
                    {
                    // Try to find a file that is not in use by someone else!
                    do
                    {
                        try
                        {
                            fs = new FileStream(_filename.Replace(".xml",_filenameSuffix + ".xml"), FileMode.OpenOrCreate, FileAccess.Write);
                        }
                        catch(IOException)
                        {
                            _filenameSuffix = "_" + _fileNumber.ToString();
                            _fileNumber++;
                        }
                    }while(fs == null && _fileNumber < 100);
                    if (fs == null)
                        throw new IOException("Was not able to create or open log file");                    
                    StreamWriter w = new StreamWriter(fs);
                    TextReader r = new StreamReader(_newStream);
                    if (fs.Length == 0)
                    {
                        w.WriteLine(xmlheader);
                        w.WriteLine(rootNodeStart);
                        w.Flush();
                    }
                    else
                    {
                        fs.Position = fs.Length - (rootNodeEnd.Length + 2);
                    }
                    string type = (message is SoapServerMessage)?"SoapRequest":"SoapResponse";
                    Uri url = new Uri(message.Url);
                    string method=string.Empty;
                    if (message.MethodInfo.Name != null) method = message.MethodInfo.Name;
                    w.Write("  ");
                    w.WriteLine("<" + type + " method=\"" + method + "\" timestamp=\"" + ts.ToString("G") + "." + ts.Millisecond + ts.ToString("zzz") + "\" webServiceIp=\"" + url.DnsSafeHost + "\">");
                    // Copy left the buffer at its end, so it is rewound before it is read.
                    _newStream.Position=0;
                    string s = r.ReadToEnd();
                    int startCut = s.IndexOf("<?xml");
                    int endCut = s.IndexOf("?>");
                    w.Write("    ");
                    w.WriteLine(s.Remove(startCut,endCut + 2 - startCut));
                    w.WriteLine("  </" + type + ">");
                    w.WriteLine(rootNodeEnd);
                    w.Flush();
                    w.Close();
                    }
                    finally
                    {
                        if (fs != null) fs.Close();
                    }
                }
            }
            catch(Exception)
            {
                // Eat all exceptions since we do not want pass our SOAP log 'problems' to the caller
            }
            finally
            {
                // Rewinds the buffer so deserialization starts at the beginning of the message.
                _newStream.Position=0;
            }
        }
        /// <summary>
        /// Copies as text and flushes without closing either stream, so the buffer stays usable
        /// afterwards.
        /// </summary>
        void Copy(Stream from, Stream to)
        {
            TextReader reader = new StreamReader(from);
            TextWriter writer = new StreamWriter(to);
            writer.WriteLine(reader.ReadToEnd());
            writer.Flush();
        }
    }
}
