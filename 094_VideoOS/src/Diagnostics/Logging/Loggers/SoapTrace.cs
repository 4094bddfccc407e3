/// <summary>
/// This is designed to be used as a Web Service Extension (see msdn: How to: Create a Basic SOAP Message Extension)
/// 
/// This extension will try to log all communication in to and out from a webserver.
/// 
/// The character set is forced to UTF-8
///
/// Read all that information about <see cref="T:System.Web.Services.Protocols.SoapExtension"/> links:
/// 
///    http://msdn.microsoft.com/en-us/library/ms917666.aspx
///    http://msdn.microsoft.com/en-us/library/system.web.services.protocols.soapextensionattribute.aspx
///    http://msdn.microsoft.com/en-us/library/system.web.services.protocols.soapextension.aspx
///    http://msdn.microsoft.com/en-us/library/aa302338.aspx
///    http://msdn.microsoft.com/en-us/library/aabadw0d.aspx
///    http://msdn.microsoft.com/en-us/library/system.web.services.protocols.soapextensionattribute_members.aspx
/// 
/// </summary>

namespace VideoOS.Diagnostics.Logging.Loggers
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading;
    using System.Web.Services.Protocols;

    /// <summary>
    /// SOAP trace extension and log all header + body content in / out
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class SoapTraceExtension : SoapExtension
    {
        // Constants
        private const string xmlheader = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
        private const string rootNodeStart = "<SoapTrace>";
        private const string rootNodeEnd = "</SoapTrace>";
        /// <summary>
        /// _oldStream is the stream the framework handed to ChainStream. _newStream is the
        /// MemoryStream the rest of the SOAP pipeline reads from and writes to, so all message
        /// bytes pass through this extension.
        /// </summary>
        private Stream _oldStream;
        private Stream _newStream;
        private string _filename;

        /// <summary>
        /// These three fields are static, so they are shared by every instance and thread in the
        /// process. They are read and changed only while _fileAccessLock is held. The suffix never
        /// goes back to empty, so once a file could not be opened, all later entries go to the
        /// suffixed file.
        /// </summary>
        private static string _filenameSuffix = String.Empty;
        private static object _fileAccessLock = new object();
        private static int _fileNumber = 1;

        /// <summary>
        /// Implementation of the base class method to create our own stream
        /// </summary>
        /// <param name="stream">Incoming data stream</param>
        /// <returns>the new internal stream</returns>
        public override Stream ChainStream(Stream stream)
        {
            // Outgoing messages are serialized into the MemoryStream and must be copied to
            // _oldStream after AfterSerialize. Incoming messages must be copied from _oldStream
            // into it before BeforeDeserialize.
            _oldStream = stream;
            _newStream = new MemoryStream();
            return _newStream;
        }

        /// <summary>
        /// GetInitializer is called once per extension instance for each XML Web service method, 
        /// the first time an XML Web service method is called.
        /// 
        /// When implementing the SOAP extension, override this method to provide any data you want to 
        /// cache across multiple SOAP messages for a particular XML Web service method. 
        /// 
        /// Some possibly interesting members of LogicalMethodInfo: 
        /// IsAsync | IsPublic | MethodAttributes | Name | ReturnType | Shared | Signature
        /// 
        /// </summary>
        /// <param name="methodInfo"></param>
        /// <param name="attribute"></param>
        /// <returns>the file name of the attribute</returns>
        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            // Used when the attribute is placed on a method. The trace file is the attribute's
            // Filename, or its default when none is set.
            return ((SoapTraceExtensionAttribute)attribute).Filename;
        }

        /// <summary>
        /// GetInitializer is called once per extension instance for each XML Web service method, 
        /// the first time an XML Web service method is called.
        /// 
        /// When implementing the SOAP extension, override this method to provide any data you want 
        /// to cache across multiple SOAP messages for a particular XML Web service method. 
        /// 
        /// This GetInitializer implementation is being called in the case where the attribute is assocated 
        /// with the web service (not on the method) so there are zero parameters
        /// 
        /// </summary>
        /// <param name="WebServiceType"></param>
        /// <returns>a file name derived from the web service type</returns>
        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        public override object GetInitializer(Type WebServiceType)
        {
            // Used when the extension is configured for the whole service, e.g.
            // "MyNs.MyService.xml". As a relative path, it resolves against the process's current
            // directory.
            return WebServiceType.FullName + ".xml";
        }

        /// <summary>
        /// Initialize is called to allow you to set up state, 
        /// such as opening files, using the object returned from GetInitializer. 
        /// 
        /// Initialize is called after GetInitializer. 
        /// 
        /// Initialize uses the object returned by GetInitializer as a single parameter.
        /// 
        /// </summary>
        /// <param name="initializer">the object returned from <see cref="GetInitializer"/></param>
        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        public override void Initialize(object initializer)
        {
            // Both GetInitializer overloads return a string, so this cast holds for either route.
            _filename = (String)initializer;
        }

        /// <summary>
        /// Called whenever the specified processing stage for the message has occurred.
        /// 
        /// For both of the client and server scenarios, ProcessMessage is invoked four times, once for each SoapMessageStage. 
        /// 
        /// Message.Stage gets the stage of the message processing.
        /// 
        /// The following are specific access abilities exist for each of the four states of 
        /// SoapMessage object:
        ///   SoapMessageStage.AfterDeserialize   SoapMessage.GetInStream    SoapMessage.OneWay
        ///   SoapMessageStage.AfterSerialize     SoapMessage.GetOutStream   SoapMessage.OneWay          
        ///   SoapMessageStage.BeforeDeserialize  SoapMessage.GetInStream    SoapMessage.OneWay          
        ///   SoapMessageStage.BeforeSerialize    SoapMessage.GetOutStream   SoapMessage.OneWay          
        /// 
        /// The following SoapMessage properties are accessible for each of the four states of SoapMessage object:
        ///   Action                              => no exception
        ///   Client                              => no exception
        ///   ContentEncoding (string)            => no exception
        ///   ContentType (string)                => no exception
        ///   Exception                           => no exception
        ///   Headers                             => no exception
        ///   MethodInfo                          => no exception
        ///   OneWay                              => no exception (but unreliable when Stage is BeforeSerialize)
        ///   SoapVersion                         => no exception
        ///   Url                                 => no exception
        ///     
        /// </summary>
        /// <param name="message"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public override void ProcessMessage(SoapMessage message)
        {
            // Only AfterSerialize (outgoing bytes in _newStream) and BeforeDeserialize (incoming
            // bytes in _oldStream) write to the trace. The other two stages pass through.
            switch (message.Stage)
            {
                case SoapMessageStage.BeforeSerialize:
                    // nothing to do in a client scenario - unreliable for server scenario
                    break;

                case SoapMessageStage.AfterSerialize:
                    // called after serialization
                    WriteOutput(message);
                    break;

                case SoapMessageStage.BeforeDeserialize:
                    // called before deserialization
                    WriteInput(message);
                    break;

                case SoapMessageStage.AfterDeserialize:
                    // nothing to do in a server scenario
                    break;

                default:
                    // Any stage value outside the four known ones fails the call.
                    throw new Exception("invalid stage");
            }
        }

        /// <summary>
        /// Write output for stage: AfterSerialize
        /// </summary>
        /// <param name="message"></param>
        public void WriteOutput(SoapMessage message)
        {
            // The stamp is taken before waiting on the lock, so contention does not shift the
            // logged time.
            DateTime stamp = DateTime.Now; // Take a stamp as soon as possible after end of call

            // Serialization left the position at the end. Rewind so the reader below sees the
            // whole message.
            _newStream.Position = 0;

            FileStream trcFile = null;

            // lockTaken tells the finally block whether Monitor.Exit is owed, even if Enter itself
            // is interrupted.
            bool lockTaken = false;
            try
            {
                // Wait for access if another thread happens to checks for writing as we write
                Monitor.Enter(_fileAccessLock, ref lockTaken);
                // Each IOException moves the shared suffix on (_1, _2, ...). _fileNumber is never
                // reset, so once it reaches 100, each later call gets exactly one open attempt on
                // the current suffix.
                do
                {
                    try
                    {
                        // The suffix goes in front of ".xml". A name without ".xml", such as the
                        // attribute default, maps to the same path on every attempt. OpenOrCreate
                        // keeps existing content, and the write position starts at 0.
                        trcFile = new FileStream(_filename.Replace(".xml", _filenameSuffix + ".xml"), FileMode.OpenOrCreate, FileAccess.Write);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Out-of-memory is rethrown rather than treated as a busy file.
                        throw;
                    }
                    catch (IOException)
                    {
                        // Trace file already open. Try to use a new log file.
                        _filenameSuffix = "_" + _fileNumber.ToString();
                        _fileNumber ++;
                    }
                } 
                while (trcFile == null && _fileNumber < 100); // When reaching file number 99 we do not do anything
                
                // This throw is swallowed by the catch below. The entry is lost, but the message
                // is still forwarded in finally.
                if (trcFile == null)
                {
                    throw new IOException("Was not able to create or open log file");
                }

                // To append, the code seeks back over "</SoapTrace>" plus a two-byte line ending
                // (12 + 2 = 14 bytes). The new entry overwrites the old closing tag, which is then
                // written again, so the file stays one XML document. This assumes a CRLF newline
                // and single-byte characters in the tag.
                StreamWriter textWriter = new StreamWriter(trcFile);
                TextReader newStreamReader = new StreamReader(_newStream);

                //
                // Position the stream pointer ...
                //
                if (trcFile.Length == 0)
                {
                    // new file, add headers etc.
                    textWriter.WriteLine(xmlheader);
                    textWriter.WriteLine(rootNodeStart);
                    textWriter.Flush();
                }
                else
                    trcFile.Position = trcFile.Length - (rootNodeEnd.Length + 2);

                // Determine type of request (direction + content)
                string direction = message is SoapClientMessage ? "SoapRequest" : "SoapResponse";

                // A malformed Url makes the Uri constructor throw. The catch below then skips this
                // entry.
                Uri url = new Uri(message.Url);
                string method = String.Empty;
                if (message.MethodInfo.Name != null)
                    method = message.MethodInfo.Name;

                textWriter.Write("  ");
                // Milliseconds are not zero-padded, so 7 ms appears as ".7". The "G" part follows
                // the current culture.
                textWriter.WriteLine("<" + direction + " method=\"" + method + "\" timestamp=\"" + stamp.ToString("G") + "." + stamp.Millisecond + stamp.ToString("zzz") + "\" webServiceIp=\"" + url.DnsSafeHost + "\">");

                String content = newStreamReader.ReadToEnd();
                // The message's own XML declaration is cut out so the body can nest inside the
                // trace element. If the body has no "<?xml", IndexOf returns -1, Remove throws,
                // and the entry is dropped by the catch.
                int headerStart = content.IndexOf("<?xml", StringComparison.Ordinal);
                int headerEnd = content.IndexOf("?>", StringComparison.Ordinal);
                textWriter.Write("    ");
                textWriter.WriteLine(content.Remove(headerStart, (headerEnd + 2) - headerStart));
                textWriter.WriteLine("  </" + direction + ">");

                // The closing root tag is rewritten after every entry so the file is well-formed
                // between calls.
                textWriter.WriteLine(rootNodeEnd);
                textWriter.Flush();
                // Closing the writer also closes trcFile, which releases the handle before the
                // lock is released.
                textWriter.Close();
            }
            catch (OutOfMemoryException)
            {
                // Only out-of-memory escapes. Any other logging failure is swallowed so the SOAP
                // call proceeds.
                throw;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (trcFile != null)
                {
                    trcFile.Close();
                }
                if (lockTaken)
                {
                    Monitor.Exit(_fileAccessLock);
                }
                // This runs even when logging failed. Without it the serialized message would
                // never reach the original stream.
                _newStream.Position = 0;
                Copy(_newStream, _oldStream);
            }
        }

        /// <summary>
        /// Write out for stage: BeforeDeserialize
        /// </summary>
        /// <param name="message"></param>
        public void WriteInput(SoapMessage message)
        {
            DateTime stamp = DateTime.Now; // Take a stamp as soon as possible after end of call

            // The incoming stream is read fully into memory before logging, so deserialization
            // later reads from _newStream. This copy sits outside the try, so a read failure here
            // propagates.
            Copy(_oldStream, _newStream);
            FileStream trcFile = null;

            bool lockTaken = false;
            try
            {
                // Wait for access if another thread happens to checks for writing as we write
                Monitor.Enter(_fileAccessLock, ref lockTaken);
                do
                {
                    try
                    {
                        trcFile = new FileStream(_filename.Replace(".xml", _filenameSuffix + ".xml"), FileMode.OpenOrCreate, FileAccess.Write);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (IOException)
                    {
                        // Trace file already open. Try to use a new log file.
                        _filenameSuffix = "_" + _fileNumber.ToString();
                        _fileNumber ++;
                    }
                }
                while (trcFile == null && _fileNumber < 100); // When reaching file number 99 we do not do anything
               
                if (trcFile == null)
                {
                    throw new IOException("Was not able to create or open log file");
                }

                StreamWriter textWriter = new StreamWriter(trcFile);
                TextReader newStreamReader = new StreamReader(_newStream);

                //
                // Position the stream pointer ...
                //
                if (trcFile.Length == 0)
                {
                    // new file, add headers etc.
                    textWriter.WriteLine(xmlheader);
                    textWriter.WriteLine(rootNodeStart);
                    textWriter.Flush();
                }
                else
                    trcFile.Position = trcFile.Length - (rootNodeEnd.Length + 2);

                // Determine type of request (direction + content)
                string direction = message is SoapClientMessage ? "SoapResponse" : "SoapRequest";
               
                Uri url = new Uri(message.Url);
                string method = String.Empty;
                if (message.MethodInfo.Name != null)
                    method = message.MethodInfo.Name;

                textWriter.Write("  ");
                textWriter.WriteLine("<" + direction + " method=\"" + method + "\" timestamp=\"" + stamp.ToString("G") + "." + stamp.Millisecond + stamp.ToString("zzz") + "\" webServiceIp=\"" + url.DnsSafeHost + "\">");

                // Copy left _newStream at its end. Rewind before reading it for the log.
                _newStream.Position = 0;

                String content = newStreamReader.ReadToEnd();
                int headerStart = content.IndexOf("<?xml", StringComparison.Ordinal);
                int headerEnd = content.IndexOf("?>", StringComparison.Ordinal);
                textWriter.Write("    ");
                textWriter.WriteLine(content.Remove(headerStart, (headerEnd + 2) - headerStart));
                textWriter.WriteLine("  </" + direction + ">");

                textWriter.WriteLine(rootNodeEnd);
                textWriter.Flush();
                textWriter.Close();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (trcFile != null)
                {
                    trcFile.Close();
                }
                if (lockTaken)
                {
                    Monitor.Exit(_fileAccessLock);
                }
                // Reset the position on the result stream !
                _newStream.Position = 0;
            }
        }

        /// <summary>
        /// The whole source is read as text and written with an extra trailing line ending, through
        /// a UTF-8 writer. Reader and writer are not disposed, because disposing them would close
        /// streams the framework still uses.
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
    /// A regular 'SoapExtensionAttribute' to be used on methods needing to log / write input and
    /// output, put writing input and output in the same file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class SoapTraceExtensionAttribute : SoapExtensionAttribute
    {
        /// <summary>
        /// This is the default when Filename is not set on the attribute.
        /// </summary>
        private string filename = @"c:\log.txt";
        /// <summary>
        /// The default priority is 0.
        /// </summary>
        private int priority;

        /// <summary>
        /// The type returned must correspond to the class that implments the 
        /// methods responsible for performing the extended functionality.
        /// </summary>
        public override Type ExtensionType
        {
            get { return typeof(SoapTraceExtension); }
        }

        /// <summary>
        /// Priority describes the order in which SOAP extensions are invoked.
        /// A priority of zero (0) is the lowest priority value. 
        /// </summary>
        public override int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// Name of the file recording the input and output data
        /// </summary>
        public string Filename
        {
            get { return filename; }
            set { filename = value; }
        }
    }
}
