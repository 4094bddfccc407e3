/*
 * Parses the HTTP-style header block of an image response into typed properties. Raw bytes are
 * decoded to text in ReadResponseHeader, and ParseResponseHeader then feeds each key/value pair
 * from ValueHelper to ParseHeaderValuePair. Setting the content type also updates IsMultipart,
 * MultipartBoundary and, for multipart content, ContentLength, so the order in which headers
 * arrive affects the result.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    [DataContract]
    public class ImageResponse : IExtensibleDataObject
    {
        private const string CLASS_LOGPREFIX = "[ImageServer.ImageResponse] ";

        public ImageResponse()
        {
            // set defaults to values that may not normally happen so parsing can be validated
            RequestId = -1;
            // Stays at -1 when the Content-length header is missing or yields no value, and is
            // forced to -1 for multipart content.
            ContentLength = -1;
        }

        [DataMember(Order = 0)]
        public int RequestId { get; set; }

        [DataMember(Order = 1, EmitDefaultValue = false)]
        public String PrivacyMask { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public String Restriction { get; set; }

        [DataMember(Order = 3)]
        public Int64 Prev { get; set; }

        [DataMember(Order = 4)]
        public Int64 Current { get; set; }

        [DataMember(Order = 5)]
        public Int64 Next { get; set; }

        [DataMember(Order = 6, EmitDefaultValue = false)]
        public Int32? SequenceNumber { get; set; }

        [DataMember(Order = 7, EmitDefaultValue = false)]
        public Int32? MotionLevel { get; set; }

        [DataMember(Order = 8, EmitDefaultValue = false)]
        public Boolean? HasMotion { get; set; }

        [DataMember(Order = 9)]
        public Int32 ContentLength { get; set; }

        /// <summary>
        /// The setter goes through SetContentType so that IsMultipart and MultipartBoundary always
        /// match the stored type.
        /// </summary>
        [DataMember(Order = 10)]
        public String ContentType 
        {
            get { return _contentType; }
            set { SetContentType(value); }
        }
        private String _contentType;

        /// <summary>
        /// Header parsing never sets Content.
        /// </summary>
        [DataMember(Order = 11, EmitDefaultValue = false)]
        public Object Content { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        [IgnoreDataMember]
        public Boolean IsMultipart { get; set; }
        [IgnoreDataMember]
        public String MultipartBoundary { get; protected set; }

        /// <summary>
        /// ASCII bytes of "ImageResponse", returned as one shared array.
        /// </summary>
        public static Byte[] HeaderStartBytes
        {
            get { return _HeaderStartBytes; }
        }

        public static ImageResponse CreateFromHeader(String header)
        {
            ImageResponse result = new ImageResponse();
            result.ParseResponseHeader(header);
            return result;
        }

        public void ReadResponseHeader(byte[] buffer, int offset, int count)
        {
            // With no encoding given, the bytes are decoded as UTF-8.
            ReadResponseHeader(buffer, offset, count, Encoding.UTF8);
        }

        public void ReadResponseHeader(byte[] buffer, int offset, int count, Encoding encoding)
        {
            if (Log.Verbose) Log.WriteLine(CLASS_LOGPREFIX + "ReadResponseHeader: [Buffer={0}, Offset={1}, Count={2}, Encoding={3}]",
                buffer, offset, count, encoding);
            String header = encoding.GetString(buffer, offset, count);
            ParseResponseHeader(header);
        }

        public void ParseResponseHeader(String header)
        {
            if (Log.Verbose) Log.WriteLine(CLASS_LOGPREFIX + "ParseResponseHeader: {0}", header);
            // Applies pairs in the order they come, so a key that appears twice keeps its last
            // value.
            foreach (var item in ValueHelper.EnumerateHttpStyleHeaders(header))
            {
                ParseHeaderValuePair(item.Key, item.Value);
            }
        }

        private void ParseHeaderValuePair(string key, string value)
        {
            // Empty keys are skipped. Any non-empty key without a case below throws
            // InvalidOperationException, so every new header name needs its own case here.
            if (String.IsNullOrEmpty(key))
                return;

            switch (key)
            {
                case Constants.HeaderNames.ImageResponse:
                    // The ImageResponse key only marks the header and has nothing to store.
                    break;

                case Constants.HeaderNames.RequestId:
                    RequestId = ValueHelper.ParseOptionalInt32(value) ?? -1;
                    break;

                case Constants.HeaderNames.PrivacyMask:
                    PrivacyMask = value;
                    break;

                case Constants.HeaderNames.Restriction:
                    Restriction = value;
                    break;

                case Constants.HeaderNames.Prev:
                    // Prev, Current and Next fall back to 0 when no value is parsed, unlike
                    // RequestId and ContentLength, which fall back to -1.
                    Prev = ValueHelper.ParseOptionalInt64(value) ?? 0L;
                    break;

                case Constants.HeaderNames.Current:
                    Current = ValueHelper.ParseOptionalInt64(value) ?? 0L;
                    break;

                case Constants.HeaderNames.Next:
                    Next = ValueHelper.ParseOptionalInt64(value) ?? 0L;
                    break;

                case Constants.HeaderNames.SequenceNumber:
                    SequenceNumber = ValueHelper.ParseOptionalInt32(value);
                    break;

                case Constants.HeaderNames.MotionLevel:
                    MotionLevel = ValueHelper.ParseOptionalInt32(value);
                    break;

                case Constants.HeaderNames.HasMotion:
                    HasMotion = ValueHelper.ParseOptionalBool(value);
                    break;

                case Constants.HeaderNames.ContentLength:
                    ContentLength = ValueHelper.ParseOptionalInt32(value) ?? -1;
                    break;

                case Constants.HeaderNames.ContentType:
                    // Calls the helper directly, which has the same effect as the ContentType
                    // setter.
                    SetContentType(value);
                    break;

                default:
                    throw new InvalidOperationException();
            }
        }

        private void SetContentType(String value)
        {
            String boundary;
            Boolean multipart = ValueHelper.TryParseMultipartBoundary(value, out boundary);
            _contentType = value;
            if (multipart)
                ContentLength = -1;
            IsMultipart = multipart;
            // Assigned whether or not the parse succeeded, so a non-multipart type sets the
            // boundary to whatever the helper put in its out value.
            MultipartBoundary = boundary;
        }

        private static readonly byte[] _HeaderStartBytes = Encoding.ASCII.GetBytes(Constants.HeaderNames.ImageResponse);
    }
}
