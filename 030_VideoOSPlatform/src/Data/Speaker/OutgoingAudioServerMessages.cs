using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

// suppress all warnings of type Documentation
#pragma warning disable 1591


namespace VideoOS.Platform.Data.Speaker
{
    /// <summary>
    /// static class OutoingAudioServerMessages
    /// </summary>
    internal class OutgoingAudioServerMessages
    {
        #region http-header constants
        /// <summary>
        /// HeaderVersion is a constant used by the http.
        /// </summary>
        private const string HeaderVersion = "HTTP/1.1";

        /// <summary>
        /// HeaderContentSeparator
        /// </summary>
        private const string HeaderContentSeparator = ": ";

        /// <summary>
        /// HeaderContentTypeKey
        /// </summary>
        private const string HeaderContentTypeKey = "Content-Type";

        /// <summary>
        /// HeaderContentTypeXml
        /// </summary>
        private const string HeaderContentTypeXml = "text/xml";

        /// <summary>
        /// HeaderContentTypeGenericByteData
        /// </summary>
        private const string HeaderContentTypeGenericByteData = "application/x-genericbytedata-octet-stream";

        /// <summary>
        /// HeaderContentLengthKey
        /// </summary>
        private const string HeaderContentLengthKey = "Content-Length";

        /// <summary>
        /// HeaderRequestIdKey
        /// </summary>
        private const string HeaderRequestIdKey = "X-RequestId";

        /// <summary>
        /// HeaderMethodNameKey
        /// </summary>
        private const string HeaderMethodNameKey = "X-MethodName";

        /// <summary>
        /// HeaderNewlineCharacter
        /// </summary>
        private const string HeaderNewline = "\r\n";

        /// <summary>
        /// RequestHeaderPost
        /// </summary>
        private const string RequestHeaderPost = "POST ";

        // supported requests

        /// <summary>
        /// RequestHeaderMethodCallConnect
        /// </summary>
        private const string RequestHeaderMethodCallConnect = "/imageserver?methodcall=connect ";

        /// <summary>
        /// RequestHeaderMethodCallInitialize
        /// </summary>
        private const string RequestHeaderMethodCallInitialize = "/imageserver?methodcall=initialize ";

        /// <summary>
        /// RequestHeaderMethodCallUninitialize
        /// </summary>
        private const string RequestHeaderMethodCallUninitialize = "/imageserver?methodcall=uninitialize ";

        /// <summary>
        /// RequestHeaderMethodCallBeginspeak
        /// </summary>
        private const string RequestHeaderMethodCallBeginspeak = "/imageserver?methodcall=beginspeak ";

        /// <summary>
        /// RequestHeaderMethodCallEndspeak
        /// </summary>
        private const string RequestHeaderMethodCallEndspeak = "/imageserver?methodcall=endspeak ";

        /// <summary>
        /// RequestHeaderMethodCallSpeak
        /// </summary>
        private const string RequestHeaderMethodCallSpeak = "/imageserver?methodcall=speak ";

        /// <summary>
        /// ResponseHeaderOk
        /// </summary>
        private const string ResponseHeaderOk = "200 OK";

        /// <summary>
        /// ResponseHeaderConflict
        /// </summary>
        private const string ResponseHeaderConflict = "409 Conflict";

        /// <summary>
        /// ResponseReturnCodeOk - 200
        /// </summary>
        public const int ResponseReturnCodeOk = 200;

        /// <summary>
        /// ResponseReturnCodeConflict - 409
        /// </summary>
        public const int ResponseReturnCodeConflict = 409;

        #endregion

        #region xml constants
        // xml elements

        /// <summary>
        /// XmlHeaderStart
        /// </summary>
        private const string XmlHeaderStart = "<?xml";

        /// <summary>
        /// XmlRequestStart
        /// </summary>
        private const string XmlRequestStart = "<methodcall>";

        /// <summary>
        /// XmlRequestEnd
        /// </summary>
        private const string XmlRequestEnd = "</methodcall>";

        /// <summary>
        /// XmlResponseStart
        /// </summary>
        private const string XmlResponseStart = "<methodresponse>";

        /// <summary>
        /// XmlResponseEnd
        /// </summary>
        private const string XmlResponseEnd = "</methodresponse>";


        // xml values

        /// <summary>
        /// XmlYes
        /// </summary>
        private const string XmlYes = "yes";

        /// <summary>
        /// XmlNo
        /// </summary>
        private const string XmlNo = "no";

        /// <summary>
        /// XmlActionLive
        /// </summary>
        private const string XmlActionLive = "live";

        /// <summary>
        /// XmlActionBrowse
        /// </summary>
        private const string XmlActionBrowse = "browse";

        /// <summary>
        /// XmlActionSpeak
        /// </summary>
        private const string XmlActionSpeak = "speak";

        #endregion
        #region genericByteData header constants

        /// <summary>
        /// GenericByteDataHeaderSize
        /// </summary>
        private const int GenericByteDataHeaderSize = 42;

        /// <summary>
        /// GenericByteDataHeaderDataType - 32
        /// </summary>
        private const int GenericByteDataHeaderDataType = 32;

        /// <summary>
        /// GenericByteDataHeaderCodecType - PCM = 1
        /// </summary>
        private const int GenericByteDataHeaderCodecType = 1;

        /// <summary>
        /// ByteSizeInBytes
        /// </summary>
        private const int ByteSizeInBytes = 1;

        /// <summary>
        /// ShortSizeInBytes 
        /// </summary>
        private const int ShortSizeInBytes = 2;

        /// <summary>
        /// IntSizeInBytes (32 bits per int)
        /// </summary>
        private const int IntSizeInBytes = 4;

        /// <summary>
        /// LongSizeInBytes (64 bits per long)
        /// </summary>
        private const int LongSizeInBytes = 8;

        #endregion

        private OutgoingAudioServerMessages()
        { 
        }

        /// <summary>
        /// Build a request for a connect message
        /// </summary>
        /// <param name="requestId">request ID</param>
        /// <param name="securityToken">security token</param>
        /// <returns>bytes containing message</returns>
        /// 
        public static byte[] BuildConnectRequest(int requestId, string securityToken)
        {
            //CreateXml
            XmlDocument xmldoc = GenerateConnectRequestXml(securityToken);
            //CreateHeader
            string requestHeader = GenerateRequestHeader(RequestHeaderMethodCallConnect, HeaderContentTypeXml, xmldoc.InnerXml.Length, requestId);  
            //Combine
            requestHeader += xmldoc.InnerXml;
            //Return In bytes
            return Encoding.UTF8.GetBytes(requestHeader);
        }

        /// <summary>
        /// Build a request for a initialize message
        /// </summary>
        /// <param name="requestId">request ID</param>
        /// <param name="action">action, either "live" or "browse"</param>
        /// <param name="deviceIds">device IDs</param>
        /// <returns></returns>
        public static byte[] BuildInitializeRequest(int requestId, string action, List<Guid> deviceIds)
        {
            //CreateXml
            XmlDocument xmldoc = GenerateInitializeRequestXml(action, deviceIds);
            //CreateHeader
            string requestHeader = GenerateRequestHeader(RequestHeaderMethodCallInitialize, HeaderContentTypeXml, xmldoc.InnerXml.Length, requestId); 
            //Combine
            requestHeader += xmldoc.InnerXml;
            // return in bytes
            return Encoding.UTF8.GetBytes(requestHeader);
        }

        /// <summary>
        /// Build a request for a uninitialize message
        /// </summary>
        /// <param name="requestId">request ID</param>
        /// <returns></returns>
        public static byte[] BuildUninitializeRequest(int requestId)
        {
            //CreateHeader        
            string requestHeader = GenerateRequestHeader(RequestHeaderMethodCallUninitialize, string.Empty, 0, requestId); 
            //Return in bytes
            return Encoding.UTF8.GetBytes(requestHeader);
        }


        /// <summary>
        /// Build a request for a beginspeak message
        /// </summary>
        /// <param name="requestId">request ID</param>
        /// <param name="action">action, either "live" or "browse"</param>
        /// <param name="deviceIds">device IDs</param>
        /// <param name="exclusive">exclusive - true if speack should be exclusive for the client</param>
        /// <returns></returns>
        public static byte[] BuildBeginSpeakRequest(int requestId, string action, ArrayList deviceIds, bool exclusive)
        {            
            // Create Xml
            XmlDocument xmldoc = GenerateBeginSpeakRequestXml(action, deviceIds, exclusive);
            //CreateHeader
            string requestHeader = GenerateRequestHeader(RequestHeaderMethodCallBeginspeak, HeaderContentTypeXml, xmldoc.InnerXml.Length, requestId); 
            //Combine
            requestHeader += xmldoc.InnerXml;
            //Return in bytes
            return Encoding.UTF8.GetBytes(requestHeader);
        }

        /// <summary>
        /// Build a request for a endspeak message
        /// </summary>
        /// <param name="requestId">request ID</param>
        /// <returns></returns>
        public static byte[] BuildEndSpeakRequest(int requestId)
        {
            //CreateHeader
            string requestHeader = GenerateRequestHeader(RequestHeaderMethodCallEndspeak, string.Empty, 0, requestId);            
            //Return
            return Encoding.UTF8.GetBytes(requestHeader);
        }

        /// <summary>
        /// Build a request for a speak message
        ///  the specified bytes shall not start with the generic-bytedata header.
        ///  The allowed codec parameters are:
        ///    PCM, single channel, 8000 hz, 16-bit samples
        /// </summary>
        /// <param name="requestId">request ID</param>
        /// <param name="seqNumber">sequence number of the audio data (should be incremented for each data request)</param>
        /// <param name="data">the data in the appropiate codec</param>
        /// <param name="channelCount">number of channels (1 = mono, 2 = stereo)</param>
        /// <param name="BitsPerSample">bits (8 or 16) per sample</param>
        /// <param name="sampleFrequency">sample frequency rate (8000 or 16000)</param>
        /// <returns></returns>
        public static byte[] BuildSpeakRequest(int requestId, int seqNumber, byte[] data, int channelCount, int BitsPerSample, int sampleFrequency)
        {
            // Bytes per sample frame is BitsPerSample / 8 * channelCount, so 320 bytes of 16-bit
            // mono give 160 samples. With BitsPerSample below 8 or zero channels the divisor is
            // zero and this throws DivideByZeroException.
            int sampleCount = data.Length / (BitsPerSample / 8 * channelCount);
            // The 42-byte header is built first because it carries the packet size, header plus
            // payload, which has to be known before the two are joined.
            byte[] genericByteDataHeader = GenerateGenericByteDataHeader(seqNumber, data, sampleCount, channelCount, BitsPerSample, sampleFrequency);
            // The payload is laid out as the header followed by the raw samples, the form
            // BuildDirectSpeakRequest expects to receive.
            byte[] newdata = new byte[genericByteDataHeader.Length + data.Length];
            int index = 0;
            Buffer.BlockCopy(genericByteDataHeader, 0, newdata, index, genericByteDataHeader.Length);
            index += genericByteDataHeader.Length;
            Buffer.BlockCopy(data, 0, newdata, index, data.Length);

            // Content-Length for the speak request counts the header and the samples together, so
            // 320 bytes of audio are sent as 362.
            return BuildDirectSpeakRequest(requestId, newdata);
        }

        /// <summary>
        /// Build a request for a speak message
        /// the specified bytes shall start with the valid generic-bytedata header.
        /// </summary>
        /// <param name="requestId">request ID</param>
        /// <param name="dataWithGenericHeader">the generic-bytedata (must be valid)</param>
        /// <returns></returns>
        public static byte[] BuildDirectSpeakRequest(int requestId, byte[] dataWithGenericHeader)
        {
            //CreateHeader
            string requestHeader = GenerateRequestHeader(RequestHeaderMethodCallSpeak, HeaderContentTypeGenericByteData, dataWithGenericHeader.Length, requestId);
            //Encode
            byte[] requestHeaderBytes = Encoding.UTF8.GetBytes(requestHeader);
            //Combine
            byte[] returnBytes = new byte[requestHeaderBytes.Length + dataWithGenericHeader.Length];
            // The text header is encoded to UTF-8 first so the binary payload can be appended byte
            // for byte. Going through a string would corrupt the audio bytes.
            int index = 0;
            Buffer.BlockCopy(requestHeaderBytes, 0, returnBytes, index, requestHeaderBytes.Length);
            index += requestHeaderBytes.Length;
            Buffer.BlockCopy(dataWithGenericHeader, 0, returnBytes, index, dataWithGenericHeader.Length);
            // Return
            return returnBytes;
        }


        /// <summary>
        /// Read Response, not interested in the header parts of the response, only the response
        /// </summary>
        /// <param name="response">response</param>
        /// <param name="deviceIds"> deviceIds</param>
        public static void ReadResponseXml(
            string response,
            out ArrayList deviceIds)
        {
            // deviceIds stays null when the response is not XML or no device reports a failure.
            // Callers must treat null as "no failed devices".
            deviceIds = null;
            XmlDocument responseXmlDocument = new XmlDocument(); 
            // With a null resolver, DTDs and external entities in the response are not fetched.
            responseXmlDocument.XmlResolver = null;
            try
            {
                // Only the XML body may be passed in. If an HTTP header line is still in front of
                // it, LoadXml throws, the method returns, and deviceIds stays null.
                responseXmlDocument.LoadXml(response);
            }
            catch (XmlException)
            {
                // support for speaker is not guaranteed
                return;
            }
            
            // This selects only device elements under /methodresponse/devices. A response with a
            // different root element yields no nodes.
            XmlNodeList deviceNodes = (XmlNodeList)responseXmlDocument.SelectNodes("/methodresponse/devices/device");
            foreach (XmlNode currentNode in deviceNodes)
            {
                // A device counts as failed only when it has both a "success" element equal to
                // "no" and an "id" element. Any other value, such as "yes", or a missing element
                // means the device is not listed.
                if (currentNode["success"] != null && currentNode["success"].InnerText.ToString() == OutgoingAudioServerMessages.XmlNo &&
                    currentNode["id"] != null)
                {                    
                    // The list is created lazily so that null, rather than an empty list, signals
                    // that no device failed.
                    if (deviceIds == null)
                    {
                        deviceIds = new ArrayList();
                    }
                    
                    // The id must be a parseable GUID. A malformed one throws FormatException,
                    // which is not caught here.
                    Guid deviceId = new Guid(currentNode["id"].InnerText.ToString());
                    deviceIds.Add(deviceId);
                }
            }
        }

        /// <summary>
        /// GenerateRequestHeader
        /// </summary>
        /// <param name="methodCall">methodalll</param>
        /// <param name="contentType">contenttype</param>
        /// <param name="contentLength">content</param>
        /// <param name="RequestId">RequestId</param>
        /// <returns>hederresponse</returns>
        private static string GenerateRequestHeader(
            string methodCall,
            string contentType,
            int contentLength,
            int RequestId)
        {
            // The request line is "POST <path> HTTP/1.1". Each methodCall constant ends in a
            // space, and that space separates the path from the version.
            StringBuilder requestHeader = new StringBuilder(RequestHeaderPost + methodCall + HeaderVersion); //method is POST ... 
            requestHeader.Append(HeaderNewline);

            // An empty contentType leaves out the Content-Type line entirely. Uninitialize and
            // endspeak use this because they have no body.
            if (contentType != string.Empty)
            {
                requestHeader.Append(HeaderContentTypeKey);
                requestHeader.Append(HeaderContentSeparator);
                requestHeader.Append(contentType);
                requestHeader.Append(HeaderNewline);
            }

            requestHeader.Append(HeaderContentLengthKey);
            requestHeader.Append(HeaderContentSeparator);
            // This is the value the caller passes in. Callers pass InnerXml.Length, which counts
            // characters, not UTF-8 bytes, so for non-ASCII XML it is smaller than the encoded
            // body.
            requestHeader.Append(contentLength);
            requestHeader.Append(HeaderNewline);
            requestHeader.Append(HeaderRequestIdKey);
            requestHeader.Append(HeaderContentSeparator);
            // Formatting with the invariant culture keeps the request ID as plain ASCII digits
            // whatever the thread culture is.
            requestHeader.Append(RequestId.ToString(CultureInfo.InvariantCulture));
            requestHeader.Append(HeaderNewline);
            // The second CRLF produces the blank line that ends the header. Anything appended
            // after it is treated as the body.
            requestHeader.Append(HeaderNewline);

            return requestHeader.ToString();
        }

        /// <summary>
        /// GenerateConnectRequestXml
        /// </summary>
        /// <param name="securityToken">securityToken</param>
        /// <returns>xmldocument</returns> 
        private static XmlDocument GenerateConnectRequestXml(string securityToken)
        {
            // The XML is written to a stream and then reloaded as an XmlDocument. Callers then
            // take InnerXml as the body.
            MemoryStream xmlStream = new MemoryStream();

            // write start elements
            XmlTextWriter xmlWriter = GenerateXmlStart(xmlStream);

            //Write Children
            xmlWriter.WriteElementString("token", securityToken);

            // write end elements
            return GenerateXmlEnd(xmlStream, xmlWriter);
        }

        /// <summary>
        /// GenerateInitializeRequestXml
        /// </summary>
        /// <param name="action">action</param>
        /// <param name="deviceIds">deviceIds</param>
        /// <returns>xmldocument</returns> 
        private static XmlDocument GenerateInitializeRequestXml(string action, List<Guid> deviceIds)
        {
            MemoryStream xmlStream = new MemoryStream();

            // write start elements
            XmlTextWriter xmlWriter = GenerateXmlStart(xmlStream);

            //Write Children
            xmlWriter.WriteElementString("action", action);
            // An empty list still writes a "devices" element with no children. A null list throws
            // at the foreach.
            xmlWriter.WriteStartElement("devices");
            foreach (Guid deviceId in deviceIds)
            {
                xmlWriter.WriteStartElement("device");
                xmlWriter.WriteElementString("id", deviceId.ToString());
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            // write end elements
            return GenerateXmlEnd(xmlStream, xmlWriter);
        }

        /// <summary>
        /// GenerateBeginSpeakRequestXml
        /// </summary>
        /// <param name="action">action</param>
        /// <param name="deviceIds">deviceIds</param>
        /// <param name="exclusive">exclusive</param>
        /// <returns>xmldocument</returns> 
        private static XmlDocument GenerateBeginSpeakRequestXml(string action, ArrayList deviceIds, bool exclusive)
        {
            MemoryStream xmlStream = new MemoryStream();
            // write start elements
            XmlTextWriter xmlWriter = GenerateXmlStart(xmlStream);
            //Write Children
            xmlWriter.WriteElementString("action", action);
            xmlWriter.WriteStartElement("devices");
            // The ArrayList must contain only Guid values. Any other element type throws
            // InvalidCastException during the unboxing cast.
            foreach (Guid deviceId in deviceIds)
            {
                xmlWriter.WriteStartElement("device");
                xmlWriter.WriteElementString("id", deviceId.ToString());
                // The exclusive flag is repeated on every device element as "yes" or "no" rather
                // than being sent once for the whole request.
                if (exclusive)
                {
                    xmlWriter.WriteElementString("exclusive", OutgoingAudioServerMessages.XmlYes);
                }
                else
                {
                    xmlWriter.WriteElementString("exclusive", OutgoingAudioServerMessages.XmlNo);
                }

                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            // write end elements
            return GenerateXmlEnd(xmlStream, xmlWriter);
        }

        /// <summary>
        /// GenerateXmlStart
        /// </summary>
        /// <param name="memoryStream">memoryStream</param>
        /// <returns>xmltextwriter</returns>
        private static XmlTextWriter GenerateXmlStart(MemoryStream memoryStream)
        {
            // The writer and the stream are left open here. GenerateXmlEnd closes the root element
            // and reads the content back.
            XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
            // WriteStartDocument(true) emits standalone="yes" in the XML declaration.
            xmlWriter.WriteStartDocument(true);
            xmlWriter.WriteStartElement("methodcall");

            return xmlWriter;
        }

        /// <summary>
        /// GenerateXmlEnd
        /// </summary>
        /// <param name="memoryStream">memoryStream</param>
        /// <returns>xmltextwriter</returns>
        private static XmlDocument GenerateXmlEnd(MemoryStream memoryStream, XmlTextWriter xmlTextWriter)
        {
            // This closes the "methodcall" element opened in GenerateXmlStart. Every child element
            // must already be closed at this point, or the wrong element is ended.
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteEndDocument();
            // Flush is needed before rewinding, because without it the buffered text may not have
            // reached the stream when Load reads it.
            xmlTextWriter.Flush();

            // get xmlcontent
            memoryStream.Position = 0;
            XmlDocument createdDocument = new XmlDocument();
            createdDocument.Load(memoryStream);

            return createdDocument;
        }

        /// <summary>
        /// GenerateGenericByteDataHeader
        /// </summary>
        /// <param name="seqNumber">seqNumber</param>
        /// <param name="data">data</param>
        /// <param name="sampleCount">sampleCount</param>
        /// <param name="channelCount">channelCount</param>
        /// <param name="BitsPerSample">BitsPerSample</param>
        /// <param name="sampleFrequency">sampleFrequency</param>
        /// <returns>GenerateGenericByteDataHeader</returns>
        private static byte[] GenerateGenericByteDataHeader(int seqNumber, byte[] data, int sampleCount, int channelCount, int BitsPerSample, int sampleFrequency)
        {
            // New arrays are already zero-filled, so the loop below only makes that explicit.
            // Bytes 10-11 and 30-41 are never written and stay zero.
            byte[] genericByteDataHeader = new byte[GenericByteDataHeaderSize];
            // set to zero
            for (int i = 0; i < GenericByteDataHeaderSize; i++)
            {
                genericByteDataHeader[i] = 0;
            }

            // dataheader
            PositiveNumericValueToByteArray(genericByteDataHeader, 0, OutgoingAudioServerMessages.GenericByteDataHeaderDataType, ShortSizeInBytes, false);

            // packet size
            PositiveNumericValueToByteArray(genericByteDataHeader, 2, OutgoingAudioServerMessages.GenericByteDataHeaderSize + data.Length, IntSizeInBytes, false);

            // codec type (pcm)
            PositiveNumericValueToByteArray(genericByteDataHeader, 6, OutgoingAudioServerMessages.GenericByteDataHeaderCodecType, ShortSizeInBytes, false);

            // seq nr
            PositiveNumericValueToByteArray(genericByteDataHeader, 8, seqNumber, ShortSizeInBytes, false);

            //  time in ms since 1970 (now)
            long timestamp = (long)TimeConverter.ToDouble(DateTime.Now);
            // Offsets in big-endian: 0 type(2), 2 size(4), 6 codec(2), 8 seq(2), 12 timestamp(8),
            // 20 samples(4), 24 channels(1), 25 bits(1), 26 frequency(4).
            PositiveNumericValueToByteArray(genericByteDataHeader, 12, timestamp, LongSizeInBytes, false);

            // no of samples 
            PositiveNumericValueToByteArray(genericByteDataHeader, 20, sampleCount, IntSizeInBytes, false);            

            // no of channels
            PositiveNumericValueToByteArray(genericByteDataHeader, 24, channelCount, ByteSizeInBytes, false);

            // bits per sample
            PositiveNumericValueToByteArray(genericByteDataHeader, 25, BitsPerSample, ByteSizeInBytes, false);

            // sample frequency 
            PositiveNumericValueToByteArray(genericByteDataHeader, 26, sampleFrequency, IntSizeInBytes, false);

            // Any field whose value is zero or negative stays zero, because the writer skips it.
            // For example, sequence number 0 is sent as 0x0000.
            return genericByteDataHeader;
        }        

        /// <summary>
        /// PositiveNumericValueToByteArray
        /// </summary>
        /// <param name="genericByteDataHeader">genericByteDataHeader</param>
        /// <param name="position">position</param>
        /// <param name="numValue">numValue</param>
        /// <param name="byteLength">byteLength</param>
        /// <param name="littleIndian">littleIndian</param>
        private static void PositiveNumericValueToByteArray(byte[] genericByteDataHeader, int position, long numValue, int byteLength, bool littleIndian)
        {
            // The value is written most-significant byte first unless littleIndian is true. Every
            // caller passes false, so the header is big-endian.
            int base8 = 8;
            // Only the low byteLength bytes are kept. Higher bits are dropped silently, so a
            // sequence number of 65537 is written as 1.
            short mask = 0xff;

            //can only process positive numeric values
            if (numValue > 0)
            {
                //only supports 1, 2, 4 and 8 bytes, based on the sizes of the builtin types
                if (byteLength == ByteSizeInBytes || byteLength == ShortSizeInBytes || byteLength == IntSizeInBytes || byteLength == LongSizeInBytes)
                {
                    //if there is room available in the array
                    if (genericByteDataHeader.Length >= position + byteLength)
                    {
                        byte[] bytes = new byte[byteLength];
                        // Big-endian example: 0x1F40 (8000) in 4 bytes gives 00 00 1F 40.
                        for (int i = 0, j; i < byteLength; i++)
                        {
                            j = littleIndian ? i : byteLength - i - 1;
                            bytes[j] = (byte)(numValue & mask);
                            numValue >>= base8;
                        }

                        for (int i = 0; i < byteLength; i++)
                        {
                            genericByteDataHeader[position + i] = bytes[i];
                        }
                    }
                }
            }
        }
    }
}
