using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Central.ClientControl.Audio
{
    /// <summary>
    /// Builds HTTP-style request byte arrays for the image server talk-back methods and parses the
    /// per-device results they return.
    /// </summary>
    public class OutgoingAudioServerMessages
    {
        // Constants Header
        private const string HeaderVersion = "HTTP/1.1";
        private const string HeaderContentSeparator = ": ";
        private const string HeaderContentTypeKey = "Content-Type";
        private const string HeaderContentTypeXml = "text/xml";
        private const string HeaderContentTypeGenericByteData = "application/x-genericbytedata-octet-stream";
        private const string HeaderContentLengthKey = "Content-Length";
        private const string HeaderRequestIdKey = "X-RequestId";
        private const string HeaderMethodNameKey = "X-MethodName";
        private const string HeaderNewline = "\r\n";

        // Constants Requests
        private const string RequestHeaderPost = "POST ";
        private const string RequestHeaderMethodCallConnect = "/imageserver?methodcall=connect ";
        private const string RequestHeaderMethodCallInitialize = "/imageserver?methodcall=initialize ";
        private const string RequestHeaderMethodCallUninitialize = "/imageserver?methodcall=uninitialize ";
        private const string RequestHeaderMethodCallBeginspeak = "/imageserver?methodcall=beginspeak ";
        private const string RequestHeaderMethodCallEndspeak = "/imageserver?methodcall=endspeak ";
        private const string RequestHeaderMethodCallSpeak = "/imageserver?methodcall=speak ";

        // Constants Response
        private const string ResponseHeaderOk = "200 OK";
        private const string ResponseHeaderConflict = "409 Conflict";
        public const int ResponseReturnCodeOk = 200;
        public const int ResponseReturnCodeConflict = 409;

        // Constants Body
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

        // Constants Generic Byted Data Header
        private const int GenericByteDataHeaderSize = 42;

        private const int GenericByteDataHeaderDataType = 32;
        private const int GenericByteDataHeaderCodecType = 1;

        // Constants DataTypeSize
        private const int ByteSizeInBytes = 1;
        private const int ShortSizeInBytes = 2;
        private const int IntSizeInBytes = 4;
        private const int LongSizeInBytes = 8;

        /// <summary>
        /// Hide constructor
        /// </summary>
        private OutgoingAudioServerMessages()
        {
        }

        /// <summary>
        /// Build connect request bytes
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="securityToken"></param>
        /// <returns></returns>
        public static byte[] BuildConnectRequest(int requestId, string securityToken)
        {
            var xmlDoc = GenerateConnectRequestXml(securityToken);

            // Content-Length is the character count of the XML, but the body is sent as UTF-8.
            // This only matches the byte count when all characters are ASCII, so a token with
            // non-ASCII characters would give a length shorter than the body.
            var bytes = GenerateRequestHeader(RequestHeaderMethodCallConnect, HeaderContentTypeXml, xmlDoc.InnerXml.Length, requestId);
            bytes += xmlDoc.InnerXml;
            var headerBytes = Encoding.UTF8.GetBytes(bytes);
            return headerBytes;
        }

        /// <summary>
        /// Build initialize request bytes
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="action"></param>
        /// <param name="deviceIds"></param>
        /// <returns></returns>
        public static byte[] BuildInitializeRequest(int requestId, string action, List<System.Guid> deviceIds)
        {
            var xmlDoc = GenerateInitializeRequestXml(action, deviceIds);

            var bytes = GenerateRequestHeader(RequestHeaderMethodCallInitialize, HeaderContentTypeXml, xmlDoc.InnerXml.Length, requestId);
            bytes += xmlDoc.InnerXml;
            var headerBytes = Encoding.UTF8.GetBytes(bytes);
            return headerBytes;
        }

        /// <summary>
        /// Build uninitialize request bytes
        /// </summary>
        /// <param name="requestId"></param>
        /// <returns></returns>
        public static byte[] BuildUninitializeRequest(int requestId)
        {
            // An empty content type leaves out the Content-Type header, but Content-Length: 0 is
            // still sent.
            var bytes = GenerateRequestHeader(RequestHeaderMethodCallUninitialize, string.Empty, 0, requestId);
            var headerBytes = Encoding.UTF8.GetBytes(bytes);
            return headerBytes;
        }

        /// <summary>
        /// Build beginspeak request bytes
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="action"></param>
        /// <param name="deviceIds"></param>
        /// <param name="exclusive"></param>
        /// <returns></returns>
        public static byte[] BuildBeginSpeakRequest(int requestId, string action, ArrayList deviceIds, bool exclusive)
        {
            var xmlDoc = GenerateBeginSpeakRequestXml(action, deviceIds, exclusive);

            var bytes = GenerateRequestHeader(RequestHeaderMethodCallBeginspeak, HeaderContentTypeXml, xmlDoc.InnerXml.Length, requestId);
            bytes += xmlDoc.InnerXml;
            var headerBytes = Encoding.UTF8.GetBytes(bytes);
            return headerBytes;
        }

        /// <summary>
        /// Build endspeak request bytes
        /// </summary>
        /// <param name="requestId"></param>
        /// <returns></returns>
        public static byte[] BuildEndSpeakRequest(int requestId)
        {
            var bytes = GenerateRequestHeader(RequestHeaderMethodCallEndspeak, string.Empty, 0, requestId);
            var headerBytes = Encoding.UTF8.GetBytes(bytes);
            return headerBytes;
        }

        /// <summary>
        /// Build speak request bytes
        /// </summary>
        /// <param name="requestId"></param>
        /// <param name="seqNumber"></param>
        /// <param name="data"></param>
        /// <param name="channelCount"></param>
        /// <param name="BitsPerSample"></param>
        /// <param name="sampleFrequency"></param>
        /// <returns></returns>
        public static byte[] BuildSpeakRequest(int requestId, int seqNumber, byte[] data, int channelCount, int BitsPerSample, int sampleFrequency)
        {
            // Content-Length covers the 42-byte audio header plus the samples, and matches the
            // byte count of the body built below.
            var bytes = GenerateRequestHeader(RequestHeaderMethodCallSpeak, HeaderContentTypeGenericByteData, GenericByteDataHeaderSize + data.Length, requestId);
            var requestHeaderBytes = Encoding.UTF8.GetBytes(bytes);

            // One sample spans every channel. For example, 16-bit stereo uses 4 bytes per sample,
            // so 3200 bytes give 800 samples. This divides by zero if channelCount is 0 or
            // BitsPerSample is below 8.
            var sampleCount = data.Length / (((BitsPerSample / 8) * channelCount));
            var genericByteDataHeader = GenerateGenericByteDataHeader(seqNumber, data, sampleCount, channelCount, BitsPerSample, sampleFrequency);

            // The layout is HTTP header text, then the 42-byte binary header, then the raw audio,
            // copied in that order.
            var complete = new byte[requestHeaderBytes.Length + genericByteDataHeader.Length + data.Length];  //Request with Header and Frame bytes

            var index = 0;
            System.Buffer.BlockCopy(requestHeaderBytes, 0, complete, index, requestHeaderBytes.Length);  //Request with Header bytes
            index += requestHeaderBytes.Length;
            System.Buffer.BlockCopy(genericByteDataHeader, 0, complete, index, genericByteDataHeader.Length);   //Audio ByteData Header
            index += genericByteDataHeader.Length;
            System.Buffer.BlockCopy(data, 0, complete, index, data.Length);   //Audio Data
            return complete;
        }

        /// <summary>
        /// Read response xml
        /// </summary>
        /// <param name="response"></param>
        /// <param name="deviceIds"></param>
        public static void ReadResponseXml(string response, out ArrayList deviceIds)
        {
            // Returns null rather than an empty list when the XML is malformed or no device
            // failed, so callers must check for null.
            deviceIds = null;

            var xmlDoc = new XmlDocument();
            // Disables resolution of external entities and DTDs while parsing the server response.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(response);
            }
            catch (System.Xml.XmlException)
            {
                return;
            }

            var xmlNodeList = xmlDoc.SelectNodes("/methodresponse/devices/device");

            if (xmlNodeList != null)
            {
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    // Only devices whose success element is exactly "no" and that have an id are
                    // collected. The Guid constructor throws on an id that is not a GUID.
                    if (xmlNode["success"] != null && xmlNode["success"].InnerText.ToString() == XmlNo &&
                        xmlNode["id"] != null)
                    {
                        if (deviceIds == null)
                        {
                            deviceIds = new ArrayList();
                        }
                        var deviceId = new System.Guid(xmlNode["id"].InnerText.ToString());
                        deviceIds.Add(deviceId);
                    }
                }
            }
        }

        /// <summary>
        /// Generate a request header with some parameters
        /// </summary>
        /// <param name="methodCall"></param>
        /// <param name="contentType"></param>
        /// <param name="contentLength"></param>
        /// <param name="RequestId"></param>
        /// <returns></returns>
        private static string GenerateRequestHeader(string methodCall, string contentType, int contentLength, int RequestId)
        {
            var builder = new StringBuilder(RequestHeaderPost + methodCall + HeaderVersion);
            builder.Append(HeaderNewline);
            if (contentType != string.Empty)
            {
                builder.Append(HeaderContentTypeKey);
                builder.Append(HeaderContentSeparator);
                builder.Append(contentType);
                builder.Append(HeaderNewline);
            }
            builder.Append(HeaderContentLengthKey);
            builder.Append(HeaderContentSeparator);
            builder.Append(contentLength);
            builder.Append(HeaderNewline);
            builder.Append(HeaderRequestIdKey);
            builder.Append(HeaderContentSeparator);
            builder.Append(RequestId.ToString());
            builder.Append(HeaderNewline);
            // The blank line ends the header block, and the body follows directly.
            builder.Append(HeaderNewline);
            return builder.ToString();
        }

        /// <summary>
        /// Generate a connect request body as an xml document
        /// </summary>
        /// <param name="securityToken"></param>
        /// <returns></returns>
        private static XmlDocument GenerateConnectRequestXml(string securityToken)
        {
            var memoryStream = new MemoryStream();
            var xmlText = GenerateXmlStart(memoryStream);

            xmlText.WriteElementString("token", securityToken);

            return GenerateXmlEnd(memoryStream, xmlText);
        }

        /// <summary>
        /// Generate an initialize request body as an xml document
        /// </summary>
        /// <param name="action"></param>
        /// <param name="deviceIds"></param>
        /// <returns></returns>
        private static XmlDocument GenerateInitializeRequestXml(string action, List<System.Guid> deviceIds)
        {
            var memoryStream = new MemoryStream();
            var xmlText = GenerateXmlStart(memoryStream);

            xmlText.WriteElementString("action", action);

            xmlText.WriteStartElement("devices");
            foreach (var id in deviceIds)
            {
                xmlText.WriteStartElement("device");
                xmlText.WriteElementString("id", id.ToString());
                xmlText.WriteEndElement();
            }
            xmlText.WriteEndElement();

            return GenerateXmlEnd(memoryStream, xmlText);
        }

        /// <summary>
        /// Generate a beginspeak request body as an xml document
        /// </summary>
        /// <param name="action"></param>
        /// <param name="deviceIds"></param>
        /// <param name="exclusive"></param>
        /// <returns></returns>
        private static XmlDocument GenerateBeginSpeakRequestXml(string action, ArrayList deviceIds, bool exclusive)
        {
            var memoryStream = new MemoryStream();
            var xmlText = GenerateXmlStart(memoryStream);

            xmlText.WriteElementString("action", action);

            xmlText.WriteStartElement("devices");
            foreach (System.Guid id in deviceIds)
            {
                xmlText.WriteStartElement("device");
                xmlText.WriteElementString("id", id.ToString());
                if (exclusive)
                {
                    xmlText.WriteElementString("exclusive", XmlYes);
                }
                else
                {
                    xmlText.WriteElementString("exclusive", XmlNo);
                }
                xmlText.WriteEndElement();
            }
            xmlText.WriteEndElement();

            return GenerateXmlEnd(memoryStream, xmlText);
        }

        /// <summary>
        /// Generate the start of the xml document factored out as a function
        /// </summary>
        /// <param name="memoryStream"></param>
        /// <returns></returns>
        private static XmlTextWriter GenerateXmlStart(MemoryStream memoryStream)
        {
            var xmlText = new XmlTextWriter(memoryStream, Encoding.UTF8);

            // Writes the declaration with standalone="yes". Every body has a methodcall root
            // element, which GenerateXmlEnd closes.
            xmlText.WriteStartDocument(true);
            xmlText.WriteStartElement("methodcall");
            return xmlText;
        }

        /// <summary>
        /// Generate the end of the xml document factored out as a function
        /// </summary>
        /// <param name="memoryStream"></param>
        /// <param name="xmlTextWriter"></param>
        /// <returns></returns>
        private static XmlDocument GenerateXmlEnd(MemoryStream memoryStream, XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteEndElement();
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Flush();

            // The stream is rewound so XmlDocument reads the document just written. Callers then
            // use InnerXml, which re-serialises the loaded document.
            memoryStream.Position = 0;

            var xmlDoc = new XmlDocument();
            xmlDoc.Load(memoryStream);

            return xmlDoc;
        }

        /// <summary>
        /// Generate header bytes for a speak request
        /// </summary>
        /// <param name="seqNumber"></param>
        /// <param name="data"></param>
        /// <param name="sampleCount"></param>
        /// <param name="channelCount"></param>
        /// <param name="BitsPerSample"></param>
        /// <param name="sampleFrequency"></param>
        /// <returns></returns>
        private static byte[] GenerateGenericByteDataHeader(int seqNumber, byte[] data, int sampleCount, int channelCount, int BitsPerSample, int sampleFrequency)
        {
            var genericByteDataHeader = new byte[GenericByteDataHeaderSize];

            int i;
            // A new byte array is already zeroed. Offsets that are not written below, from 30 to
            // 41, stay 0.
            for (i = 0; i < GenericByteDataHeaderSize; i++) //clean the header
            {
                genericByteDataHeader[i] = 0;
            }

            //1. A short value for type. Always 32 for WAV/RAW audio streaming.
            PositiveNumericValueToByteArray(genericByteDataHeader, 0, GenericByteDataHeaderDataType, ShortSizeInBytes, false);

            //2. An int value for byte length. (Header + Streaming data)
            PositiveNumericValueToByteArray(genericByteDataHeader, 2, (GenericByteDataHeaderSize + data.Length), IntSizeInBytes, false);

            //3. A short value for codec type. Always 1 for WAV/RAW audio streaming.
            PositiveNumericValueToByteArray(genericByteDataHeader, 6, GenericByteDataHeaderCodecType, ShortSizeInBytes, false);

            //4. A short value for sequential number. Streaming order in the session.
            PositiveNumericValueToByteArray(genericByteDataHeader, 8, seqNumber, ShortSizeInBytes, false);

            // Use system time
            var now = System.DateTime.Now;
            // The timestamp comes from TimeConverter applied to local time, and its fraction is
            // truncated to a long.
            long timestamp = (long)TimeConverter.ToDouble(now);
            //5. A long value for timestamp. Normally this is the current system time UTC time.
            //Variation is ok, but is not recommended because it will increase the
            //difficulty of the machine learning mechanism in SenderBuffer.
            PositiveNumericValueToByteArray(genericByteDataHeader, 12, timestamp, LongSizeInBytes, false);

            //6. An int value for sample count.
            PositiveNumericValueToByteArray(genericByteDataHeader, 20, sampleCount, IntSizeInBytes, false);

            //7. A byte value for channel count. Always 1 for WAV/RAW audio streaming.
            PositiveNumericValueToByteArray(genericByteDataHeader, 24, channelCount, ByteSizeInBytes, false);

            //8. A byte value for bits per sample. Always 16 for WAV/RAW audio streaming.
            PositiveNumericValueToByteArray(genericByteDataHeader, 25, BitsPerSample, ByteSizeInBytes, false);

            //9. An int value for sample frequency. The sample count in each second.
            PositiveNumericValueToByteArray(genericByteDataHeader, 26, sampleFrequency, IntSizeInBytes, false);

            return genericByteDataHeader;
        }

        /// <summary>
        /// Generate header bytes for a positive number
        /// </summary>
        /// <param name="genericByteDataHeader"></param>
        /// <param name="position"></param>
        /// <param name="numValue"></param>
        /// <param name="byteLength"></param>
        /// <param name="littleIndian"></param>
        private static void PositiveNumericValueToByteArray(byte[] genericByteDataHeader, int position, long numValue, int byteLength, bool littleIndian)
        {
            const int bitsInByte = 8;
            const ushort numFF = 255;

            // Zero or negative values are skipped and leave the zeroed bytes in place. A sequence
            // number of 0 therefore still writes as 0, but a negative one also writes as 0.
            if (numValue > 0) //only support positive value
            {
                if ((byteLength == ByteSizeInBytes) || (byteLength == ShortSizeInBytes) || (byteLength == IntSizeInBytes) || (byteLength == LongSizeInBytes)) //only support byte, short, int and long
                {
                    // A field that would run past the end of the array is silently not written.
                    if (genericByteDataHeader.Length >= (position + byteLength))
                    {
                        var byteValue = new byte[byteLength];
                        for (int i = 0; i < byteLength; i++)
                        {
                            // Low bytes are filled first. In big-endian order they go to the last
                            // position, so 0x0102 in 2 bytes becomes 01 02.
                            var k = littleIndian ? i : (byteLength - i - 1);
                            byteValue[k] = (byte)(numValue & numFF);
                            numValue >>= bitsInByte;
                        }
                        for (int i = 0; i < byteLength; i++)
                        {
                            genericByteDataHeader[position + i] = byteValue[i];
                        }
                    }
                }
            }
        }
    }
}
