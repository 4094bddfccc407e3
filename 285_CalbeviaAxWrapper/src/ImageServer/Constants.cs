/*
 * Shared protocol constants: CRLF framing, where a blank line (two CRLFs) ends a message, yes/no
 * text for booleans, the Unix epoch, a five-second live timeout, and the names used in image
 * response headers, content types, compression levels and status item ids.
 */
using System;
using System.Text;

namespace Calbevia.AxWrapper.ImageServer
{
    public static class Constants
    {
        public const string Indent = "  ";
        public const string NewLine = "\r\n";
        public const string EndOfMessageString = "\r\n\r\n";

        public const string Yes = "yes";
        public const string No = "no";

        /// <summary>
        /// The unicode character 0xFFFD, meaning the replacement character.
        /// </summary>
        public const char UnicodeReplacementChar = (char)0xfffd;

        /// <summary>
        /// The unicode character 0xFFFD, meaning the replacement character.
        /// </summary>
        public const string UnicodeReplacementCharString = "\ufffd";

        /// <summary>
        /// Returns the same array instance every time, so a caller that writes into it changes it
        /// for all other users.
        /// </summary>
        public static char[] EndOfMessageChars
        {
            get { return _EndOfMessageChars; }
        }

        /// <summary>
        /// ASCII bytes of the two CRLF pairs, 13 10 13 10. This is also one shared instance.
        /// </summary>
        public static byte[] EndOfMessageBytes
        {
            get { return _EndOfMessageBytes; }
        }

        /// <summary>
        /// The Unix epoch, 1970-01-01 00:00:00 marked as UTC.
        /// </summary>
        public static DateTime Epoch
        {
            get { return _epoch; }
        }

        public static TimeSpan LivePackageTimeout
        {
            get { return _livePackageTimeout; }
        }

        /// <summary>
        /// Static initializers run in textual order, so this line must stay above
        /// _EndOfMessageBytes. If it moved below, the encoder would be handed a null array. The
        /// call copies all four characters.
        /// </summary>
        private static readonly char[] _EndOfMessageChars = EndOfMessageString.ToCharArray(0, 4);
        private static readonly byte[] _EndOfMessageBytes = Encoding.ASCII.GetBytes(_EndOfMessageChars);
        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly TimeSpan _livePackageTimeout = TimeSpan.FromSeconds(5);

        public static class CompressionRate
        {
            /// <summary>
            /// The values run from 100 to 104: FullQuality is 100 and each named level above it
            /// adds one.
            /// </summary>
            public const int FullQuality = 100;
            public const int SuperHighQuality = 101;
            public const int HighQuality = 102;
            public const int MediumQuality = 103;
            public const int LowQuality = 104;
        }

        public static class ContentTypes
        {
            public const string GenericByteData = "application/x-genericbytedata-octet-stream";
            public const string JpegImage = "image/jpeg";
            public const string Multipart = "multipart/related";
            public const string XmlText = "text/xml";
        }

        /// <summary>
        /// ImageResponse matches these strings case-sensitively when it switches on header keys, so
        /// "Content-length" has to arrive with exactly this casing.
        /// </summary>
        public static class HeaderNames
        {
            public const string ImageResponse = "ImageResponse";
            public const string RequestId = "RequestId";
            public const string PrivacyMask = "PrivacyMask";
            public const string Restriction = "Restriction";
            public const string Prev = "Prev";
            public const string Current = "Current";
            public const string Next = "Next";
            public const string SequenceNumber = "SequenceNumber";
            public const string MotionLevel = "MotionLevel";
            public const string HasMotion = "HasMotion";
            public const string ContentLength = "Content-length";
            public const string ContentType = "Content-type";
        }

        public static class StatusItemId
        {
            public const int CameraLiveFeedStarted = 1;
            public const int LiveFeedMotion = 2;
            public const int LiveFeedRecording = 3;
            public const int LiveFeedEventNotification = 4;
            public const int CameraConnectionLost = 5;
            public const int DatabaseAccessFailure = 6;
            public const int ServerIsRunningOutOfDiskSpace = 7;
            public const int CameraLiveFeedStopped = 100;
        }
    }
}
