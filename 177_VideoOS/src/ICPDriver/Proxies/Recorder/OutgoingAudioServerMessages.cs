/*
 * Builds the byte messages a client sends to a recorder's audio endpoint, and reads the device
 * list out of its XML replies. Each Build method writes an HTTP/1.1 POST head that names one
 * methodcall and carries Content-Type, Content-Length and X-RequestId lines, then appends a body.
 * Connect, initialize and beginspeak carry a small XML document, uninitialize and endspeak carry
 * no body, and speak carries a 42-byte binary header followed by raw PCM samples. XML bodies are
 * written by a writer from GenerateXmlStart, which must always be finished by GenerateXmlEnd.
 * Binary header fields go through PositiveNumericValueToByteArray, and no state is kept between
 * calls.
 */
namespace VideoOS.ICPDriver.Proxies.Recorder {
    using System;
    using System.Xml;
    using System.Collections;
    using System.IO;
    using System.Text;
    using System.Globalization;
    using System.Collections.Generic;

    internal class OutgoingAudioServerMessages
    {
        #region HttpHeader Variables

        private const string HeaderVersion = "HTTP/1.1";
        private const string HeaderContentSeparator = ": ";
        private const string HeaderContentTypeKey = "Content-Type";
        private const string HeaderContentTypeXml = "text/xml";
        private const string HeaderContentTypeGenericByteData = "application/x-genericbytedata-octet-stream";        
        private const string HeaderContentLengthKey = "Content-Length";
        private const string HeaderRequestIdKey = "X-RequestId";
        private const string HeaderMethodNameKey = "X-MethodName";
        /// <summary>
        /// Each header line ends in CR LF, and one more CR LF line marks the end of the head before
        /// the body, as HTTP requires.
        /// </summary>
        private const string HeaderNewline = "\r\n";

        #endregion

        #region Request/Response Header Variables

        private const string RequestHeaderPost = "POST ";
        /// <summary>
        /// Each method-call path ends in a space so it can sit directly between the POST verb and
        /// the protocol version in the request line.
        /// </summary>
        private const string RequestHeaderMethodCallConnect = "/imageserver?methodcall=connect ";
        private const string RequestHeaderMethodCallInitialize = "/imageserver?methodcall=initialize ";
        private const string RequestHeaderMethodCallUninitialize = "/imageserver?methodcall=uninitialize ";
        private const string RequestHeaderMethodCallBeginspeak = "/imageserver?methodcall=beginspeak ";
        private const string RequestHeaderMethodCallEndspeak = "/imageserver?methodcall=endspeak ";
        private const string RequestHeaderMethodCallSpeak = "/imageserver?methodcall=speak ";
        private const string ResponseHeaderOk = "200 OK";
        private const string ResponseHeaderConflict = "409 Conflict";

        #endregion

        #region Response Return Codes

        /// <summary>
        /// Public status numbers that callers can compare a reply's status code with; the private
        /// strings above carry the same codes together with their reason phrases.
        /// </summary>
        public const int ResponseReturnCodeOk = 200;
        public const int ResponseReturnCodeConflict = 409;

        #endregion 

        #region Xml definitions

        private const string XmlHeaderStart = "<?xml";
        private const string XmlRequestStart = "<methodcall>";
        private const string XmlRequestEnd = "</methodcall>";
        private const string XmlResponseStart = "<methodresponse>";
        private const string XmlResponseEnd = "</methodresponse>";
        private const string XmlYes = "yes";
        private const string XmlNo = "no";

        private const string XmlActionLive = "live";
        private const string XmlActionBrowse = "browse";
        private const string XmlActionSpeak = "speak";

        #endregion

        #region BinaryStream BinaryHeader size Constants ect.

        /// <summary>
        /// Fixed length of the binary header placed before the PCM data; the DataSize field counts
        /// these 42 bytes plus the samples.
        /// </summary>
        private const int GenericByteDataHeaderSize = 42;
        private const int GenericByteDataHeaderDataType = 32; //GenericByteWithTime
        private const int GenericByteDataHeaderCodecType = 1; //PCM

        /// <summary>
        /// Field widths passed to PositiveNumericValueToByteArray, which only writes widths of 1,
        /// 2, 4 or 8.
        /// </summary>
        private const int ByteSizeInBytes = 1;
        private const int ShortSizeInBytes = 2;
        private const int IntSizeInBytes = 4;
        private const int LongSizeInBytes = 8;

        #endregion

        /// <summary>
        /// Private so the class can't be instantiated; every member is static.
        /// </summary>
        private OutgoingAudioServerMessages()
        {
        }

        #region Build request methods

        /// <summary>
        /// The body is the XML from GenerateConnectRequestXml, and Content-Length is the character
        /// count of its InnerXml. Head and body are joined as one string and UTF-8 encoded into a
        /// single array.
        /// </summary>
        public static byte[] BuildConnectRequest(int requestId, string securityToken)
        {
            XmlDocument xmlDoc = GenerateConnectRequestXml(securityToken);
            string header = GenerateRequestHeader(RequestHeaderMethodCallConnect, HeaderContentTypeXml, xmlDoc.InnerXml.Length, requestId);
            header += xmlDoc.InnerXml;
            return Encoding.UTF8.GetBytes(header);
        }

        /// <summary>
        /// Same shape as the connect request. deviceIds must not be null because the XML builder
        /// enumerates it; an empty list yields an empty devices element.
        /// </summary>
        public static byte[] BuildInitializeRequest(int requestId,  string action, List<Guid> deviceIds)
        {
            XmlDocument xmlDoc = GenerateInitializeRequestXml(action, deviceIds);
            string header = GenerateRequestHeader(RequestHeaderMethodCallInitialize, HeaderContentTypeXml, xmlDoc.InnerXml.Length, requestId);
            header += xmlDoc.InnerXml;
            return Encoding.UTF8.GetBytes(header);
        }
        
        /// <summary>
        /// No body: the Content-Type line is left out because the type passed is empty, and
        /// Content-Length is written as 0.
        /// </summary>
        public static byte[] BuildUninitializeRequest(int requestId)
        {
            string header = GenerateRequestHeader(RequestHeaderMethodCallUninitialize, String.Empty, 0, requestId);
            return Encoding.UTF8.GetBytes(header);
        }
        
        /// <summary>
        /// Every element of deviceIds is cast to Guid while the XML is written, so any other
        /// element type throws. The exclusive flag is applied to each device alike.
        /// </summary>
        public static byte[] BuildBeginSpeakRequest(int requestId, string action, ArrayList deviceIds, bool exclusive)
        {
            XmlDocument xmlDoc = GenerateBeginSpeakRequestXml(action, deviceIds, exclusive);
            string header = GenerateRequestHeader(RequestHeaderMethodCallBeginspeak, HeaderContentTypeXml, xmlDoc.InnerXml.Length, requestId);
            header += xmlDoc.InnerXml;
            return Encoding.UTF8.GetBytes(header);
        }
        
        /// <summary>
        /// Same body-less form as the uninitialize request; only the method-call path differs.
        /// </summary>
        public static byte[] BuildEndSpeakRequest(int requestId)
        {
            string header = GenerateRequestHeader(RequestHeaderMethodCallEndspeak, String.Empty, 0, requestId);
            return Encoding.UTF8.GetBytes(header);
        }

        /// <summary>
        /// The sample count is the byte count divided by bytes per sample frame, so 320 bytes of
        /// 16-bit mono gives 320 / (2 * 1) = 160. BitsPerSample must be at least 8 and channelCount
        /// at least 1, or the divisor is zero and the division throws.
        /// </summary>
        public static byte[] BuildSpeakRequest(int requestId, int seqNumber, byte[] data, int channelCount, int BitsPerSample, int sampleFrequency)
        {
            //when using PCM (CodecType 1) from MS Protocol v1.1, with: a Bit rate of 128.00 kb/s, 64kB/s, 16 Bits /Sample, or 8kHz Sample frequency is needed
            int sampleCount = data.Length / ( (BitsPerSample / 8) * channelCount);
            byte[] rawSpeakRequestExcludingHeaders = GenerateGenericByteDataHeader(seqNumber, data, sampleCount, channelCount, BitsPerSample, sampleFrequency);
            
            // The result holds the 42 header bytes at offset 0, followed by the PCM bytes starting
            // at offset 42.
            byte[] rawSpeakRequestDataExcHeader = new byte[rawSpeakRequestExcludingHeaders.Length + data.Length];
            int position = 0;
            System.Buffer.BlockCopy(rawSpeakRequestExcludingHeaders, 0, rawSpeakRequestDataExcHeader, position, rawSpeakRequestExcludingHeaders.Length);
            position += rawSpeakRequestExcludingHeaders.Length;
            System.Buffer.BlockCopy(data, 0, rawSpeakRequestDataExcHeader, position, data.Length);
            return BuildDirectSpeakRequest(requestId, rawSpeakRequestDataExcHeader);
        }

        /// <summary>
        /// Content-Length is the byte length of the given array, so a caller that already holds
        /// header plus samples can skip GenerateGenericByteDataHeader. The ASCII head is encoded
        /// and the payload is copied right after it, with no text conversion.
        /// </summary>
        public static byte[] BuildDirectSpeakRequest(int requestId, byte[] dataWithGenericHeader)
        {
            //takes the dataWithGenericHeader and wraps it with Speak Request headers. This method does NOT create the GenericByteHeader part.
            
            string header = GenerateRequestHeader(RequestHeaderMethodCallSpeak, HeaderContentTypeGenericByteData, dataWithGenericHeader.Length, requestId);

            byte[] headerBytes = Encoding.UTF8.GetBytes(header);
            byte[] rawSpeakRequest = new byte[headerBytes.Length + dataWithGenericHeader.Length];
            int position = 0;
            System.Buffer.BlockCopy(headerBytes, 0, rawSpeakRequest, position, headerBytes.Length);
            position += headerBytes.Length;
            System.Buffer.BlockCopy(dataWithGenericHeader, 0, rawSpeakRequest, position, dataWithGenericHeader.Length);
            return rawSpeakRequest;
        }

        #endregion

        /// <summary>
        /// deviceIds gets only devices whose success element reads exactly "no" and that have an id
        /// element. It stays null when the response isn't well-formed XML or when no device failed,
        /// so callers must test for null rather than for an empty list. An id that isn't GUID text
        /// makes the Guid constructor throw, and that exception is not caught here.
        /// </summary>
        public static void ReadResponseXml(string response, out ArrayList deviceIds)
        {
            deviceIds = null;

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(response);
            }
            catch (XmlException)
            {
                return;
            }
            // Only device elements under a methodresponse root and a devices element are examined;
            // any other root yields an empty node list.
            XmlNodeList resultNodeList = doc.SelectNodes("/methodresponse/devices/device");
            foreach (XmlNode resultNode in resultNodeList)
            {
                if (resultNode["success"] != null && resultNode["success"].InnerText.ToString() == XmlNo && resultNode["id"] != null)
                {
                    if (deviceIds == null)
                        deviceIds = new ArrayList();
                    Guid guid = new Guid(resultNode["id"].InnerText.ToString());
                    deviceIds.Add(guid);
                }
            }
        }
        
        /// <summary>
        /// For connect with a 120-character body and request id 7, this yields the lines POST
        /// /imageserver?methodcall=connect HTTP/1.1, Content-Type: text/xml, Content-Length: 120
        /// and X-RequestId: 7, each followed by CR LF, then one more CR LF. The Content-Type line
        /// is skipped for a null or empty type, while Content-Length is always present.
        /// </summary>
        private static string GenerateRequestHeader(string methodCall, string contentType, int contentLength, int RequestId)
        {
            StringBuilder buffer = new StringBuilder(RequestHeaderPost + methodCall + HeaderVersion);
            buffer.Append(HeaderNewline);
            if (!String.IsNullOrEmpty(contentType))
            {
                buffer.Append(HeaderContentTypeKey);
                buffer.Append(HeaderContentSeparator);
                buffer.Append(contentType);
                buffer.Append(HeaderNewline);
            }
            buffer.Append(HeaderContentLengthKey);
            buffer.Append(HeaderContentSeparator);
            buffer.Append(contentLength);
            buffer.Append(HeaderNewline);
            buffer.Append(HeaderRequestIdKey);
            buffer.Append(HeaderContentSeparator);
            // Formatted with the invariant culture so the header value doesn't depend on the
            // machine's locale.
            buffer.Append(RequestId.ToString(CultureInfo.InvariantCulture));
            buffer.Append(HeaderNewline);
            buffer.Append(HeaderNewline);
            return buffer.ToString();
        }

        /// <summary>
        /// Produces a methodcall root holding one token element; the writer escapes any markup
        /// characters in the token.
        /// </summary>
        private static XmlDocument GenerateConnectRequestXml(string securityToken)
        {
            XmlTextWriter writer = GenerateXmlStart();
            writer.WriteElementString("token", securityToken);
            return GenerateXmlEnd(writer);
        }

        /// <summary>
        /// Writes an action element, then one device element holding an id for each Guid, in list
        /// order.
        /// </summary>
        private static XmlDocument GenerateInitializeRequestXml(string action, List<Guid> deviceIds)
        {
            XmlTextWriter writer = GenerateXmlStart();
            writer.WriteElementString("action", action);
            writer.WriteStartElement("devices");
            foreach (Guid id in deviceIds)
            {
                writer.WriteStartElement("device");
                writer.WriteElementString("id", id.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            return GenerateXmlEnd(writer);
        }

        /// <summary>
        /// Each device element gets its own exclusive child carrying the same yes or no value.
        /// </summary>
        private static XmlDocument GenerateBeginSpeakRequestXml(string action, ArrayList deviceIds, bool exclusive)
        {
            XmlTextWriter writer = GenerateXmlStart();
            writer.WriteElementString("action", action);
            writer.WriteStartElement("devices");
            foreach (Guid id in deviceIds)
            {
                writer.WriteStartElement("device");
                writer.WriteElementString("id", id.ToString());

                if (exclusive)
                {
                    writer.WriteElementString("exclusive", "yes");
                }
                else
                {
                    writer.WriteElementString("exclusive", "no");
                }

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            return GenerateXmlEnd(writer);
        }

        /// <summary>
        /// Starts the document with a standalone declaration and opens the methodcall root. The
        /// returned writer owns a MemoryStream and must be finished with GenerateXmlEnd, which
        /// closes the root and disposes the writer.
        /// </summary>
        private static XmlTextWriter GenerateXmlStart()
        {
            MemoryStream stream = new MemoryStream();
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.UTF8);
            writer.WriteStartDocument(true);
            writer.WriteStartElement("methodcall");
            return writer;
        }

        /// <summary>
        /// Closes the root, flushes buffered output into the stream and rewinds it to position 0,
        /// since XmlDocument.Load reads from the current position and would otherwise find nothing.
        /// The writer is disposed only after loading, because disposing it closes the underlying
        /// stream.
        /// </summary>
        private static XmlDocument GenerateXmlEnd(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteEndDocument();

            xmlTextWriter.Flush();
            xmlTextWriter.BaseStream.Position = 0;

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlTextWriter.BaseStream);
            xmlTextWriter.Dispose();
            return doc;
        }

        /// <summary>
        /// All fields are big-endian. Bytes 0-1 hold the data type and 2-5 the total size (42 + PCM
        /// length, so 362 for 320 bytes). Bytes 6-7 hold the codec, 8-9 the sequence number, 12-19
        /// the timestamp and 20-23 the sample count. Byte 24 is the channel count, 25 the bits per
        /// sample, and 26-29 the sample frequency. Bytes 10-11 and 30-41 stay zero, as does any
        /// field whose value is zero or negative.
        /// </summary>
        private static byte[] GenerateGenericByteDataHeader(int seqNumber, byte[] data, int sampleCount, int channelCount, int BitsPerSample, int sampleFrequency)
        {
            byte[] rawGenericByteDataHeader = new byte[GenericByteDataHeaderSize];
            // Clears the whole header so that fields skipped by the writer below read as zero.
            for (int i = 0; i < GenericByteDataHeaderSize; i++)
                rawGenericByteDataHeader[i] = 0;

            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 0, GenericByteDataHeaderDataType, ShortSizeInBytes, false);
            //From VideoOS MS Protocol ver 1.0 2016-11-17: DataSize: Size of data including this 42 byte header
            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 2, GenericByteDataHeaderSize + data.Length, IntSizeInBytes, false);
            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 6, GenericByteDataHeaderCodecType, ShortSizeInBytes, false);
            // Only the low 16 bits of seqNumber are kept, so 70000 (0x11170) is stored as 0x1170.
            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 8, seqNumber, ShortSizeInBytes, false);
            //From VideoOS MS Protocol ver 1.1 2017-01-31: add ms since 1970-1-1
            long utcNow = (long) TimeConverter.ToDouble(DateTime.Now);
            
            // TimeConverter turns the local time into UTC first, and the whole-millisecond result
            // fills the 8-byte field.
            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 12, utcNow, LongSizeInBytes, false);
            //From VideoOS PCM (CodecType 1) description: add based on current time. We don't know how long it take to transfer the whole PCM data. Doing it 
            //at start transaction - for multiple messages - will have time-drift issue.
            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 20, sampleCount, IntSizeInBytes, false);
            // Channel count and bits per sample get one byte each, so values above 255 keep only
            // their low byte.
            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 24, channelCount, ByteSizeInBytes, false);
            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 25, BitsPerSample, ByteSizeInBytes, false);
            PositiveNumericValueToByteArray(rawGenericByteDataHeader, 26, sampleFrequency, IntSizeInBytes, false);

            return rawGenericByteDataHeader;
        }

        /// <summary>
        /// Stores the low byteLength bytes of numValue at position, most significant byte first by
        /// default; 362 with width 4 becomes 00 00 01 6A. Nothing is written, and no error is
        /// raised, for a value of zero or less, a width other than 1, 2, 4 or 8, or a field that
        /// would run past the array's end.
        /// </summary>
        private static void PositiveNumericValueToByteArray(byte[] genericByteDataHeader, int position, long numValue, int byteLength, bool littleIndian)
        {
            //writes big endian unless littleIndian is set

            //using fixed byte length for simpler/easier validation of Unit-test results
            //uses boundsChecking 
            int maskShift = 8;//for bit "removal"
            short mask = 0xFF;//for bit "removal"

            if (numValue > 0)//negatives not valid, if zero leaving empty spaces
            {
                if (byteLength == 1 || byteLength == 2 || byteLength == 4 || byteLength == 8)
                {

                    if (genericByteDataHeader.Length >= position + byteLength)
                    {
                        byte[] rawValue = new byte[byteLength];
                        for (int i = 0; i < byteLength; i++)
                        {                            
                            // Big-endian fills rawValue from the last index backwards, so the
                            // lowest byte, which is taken first, lands at the highest address.
                            int index = littleIndian ? i : (byteLength - i - 1);
                            rawValue[index] = (byte)(numValue & mask);
                            // Shifting right by 8 brings the next byte under the mask; bits beyond
                            // byteLength bytes are dropped.
                            numValue = numValue >> maskShift;
                        }
                        for (int i = 0; i < byteLength; i++)
                        {
                            genericByteDataHeader[position + i] = rawValue[i];
                        }
                    }
                }
            }
        }
    }
}
