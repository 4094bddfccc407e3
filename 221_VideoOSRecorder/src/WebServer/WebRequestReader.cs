using System;
using System.Net;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.Win32;

// Designed for use in a Windows Services application
namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Class reads a HTTP web request.
    /// </summary>
    internal sealed class WebRequestReader : IWebRequestReader
    {
        private readonly StringDictionary _messageHeaders = new StringDictionary();

        private readonly HttpWebRequestReader _reader;
        private string _requestLine;
        private WebRequestType _requestType;
        private string _method;
        private string _url;
        private string _protocol;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebRequestReader"/> class.
        /// </summary>
        /// <param name="networkStream">The network stream to read from. Normally a NetworkStream</param>
        /// <param name="maxBytesInRequest">The maximum number of bytes a request can have.</param>
        public WebRequestReader(Stream networkStream, int maxBytesInRequest)
        {
            _reader = new HttpWebRequestReader(networkStream, maxBytesInRequest);
        }

        /// <summary>
        /// Signal the stream is closing. Further read operations on the stream will fail.
        /// Useful if another thread wishes to close the network stream.
        /// </summary>
        public void SignalStreamClosing()
        {
            _reader.SignalStreamClosing();
        }

        #region Properties
        /// <summary>
        /// Gets the type of the request.
        /// </summary>
        /// <value>The type of the request.</value>
        public WebRequestType RequestType
        {
            get { return _requestType; }
        }

        /// <summary>
        /// Gets the URL from the request line.
        /// </summary>
        /// <value>The URL, or <c>null</c> if request text has not been read and parsed.</value>
        public string Url
        {
            get { return _url; }
        }

        /// <summary>
        /// Gets the request line.
        /// </summary>
        /// <value>The request line.</value>
        /// <returns>The request line, or <c>null</c> if request text has not been read and parsed.</returns>
        public string RequestLine
        {
            get { return _requestLine; }
        }

        /// <summary>
        /// Gets the message headers.
        /// </summary>
        /// <value>The message headers.</value>
        public StringDictionary MessageHeaders
        {
            get { return _messageHeaders; }
        }
        #endregion

        ///<summary>
        /// Read the requested number of bytes from the client. To be used sparcely to
        /// read for instance the encoded image in HTTP POST requests.
        ///</summary>
        ///<param name="buffer">Byte buffer to read into</param>
        ///<param name="index">The Offset into the byte buffer</param>
        ///<param name="count">The amount of bytes to read</param>
        ///<returns>The amount of bytes actually read</returns>
        public int ReadBytes(byte[] buffer, int index, int count)
        {
            return _reader.ReadBytes(buffer, index, count);
        }

        /// <summary>
        /// Reads a HTTP request line and resolves the request type from it.
        /// </summary>
        /// <returns><c>false</c> if stream has closed</returns>
        /// <exception cref="WebHttpException">HTTP request is incorrect. Total request will be rejected.</exception>
        /// <exception cref="WebException">Invalid HTTP format.</exception>
        public bool ReadRequestLine()
        {
            // The byte limit applies per request, so the count restarts with each request line; a
            // POST body read afterwards through ReadBytes still counts against it.
            _reader.ResetBytesReadCount();

            try
            {
                _requestLine = _reader.ReadLine();
                if (_requestLine == null)
                    return false;

                // Skip a single empty line left over from a previous request.
                if (String.IsNullOrEmpty(_requestLine))
                    _requestLine = _reader.ReadLine();

                if (_requestLine == null)
                    return false;
            }
            catch (IOException)
            {
                return false;
            }

            if (_requestLine == null)
                throw new WebException("Unable to read request line");
                
            ResolveRequestType();
            return true;
        }

        /// <summary>
        /// Read and parse HTTP headers. When calling ReadRequestLine, this call has to follow very quickly.
        /// </summary>
        public void ReadMessageHeaders()
        {
            // Called right after ReadRequestLine so the header bytes count against the same
            // per-request byte limit.
            String line = _reader.ReadLine();
            String header = null;

            while (line != null && line.Length > 0)
            {
                // A line starting with whitespace after a header is a folded continuation and is
                // appended to that header's value without a separator; a leading whitespace line
                // before any header falls through to the colon check instead.
                if (header != null && Char.IsWhiteSpace(line[0]))
                {
                    // This is a continuation of the previous line
                    _messageHeaders[header] += line;
                }
                else
                {
                    int seppos = line.IndexOf(":", StringComparison.Ordinal);
                    if (seppos != -1)
                    {
                        // Header names are lower-cased with the invariant culture, so lookups must
                        // use lower case, for example "host"; a repeated header overwrites the
                        // earlier value.
                        header = line.Substring(0, seppos).ToLower(CultureInfo.InvariantCulture);
                        string value = line.Substring(seppos + 1).Trim();
                        _messageHeaders[header] = value;
                    }
                    else
                    {
                        throw new WebHttpException(400, "Bad header: " + line);
                    }
                }

                // Get next line
                line = _reader.ReadLine();
            };

            // A null line means the stream ended before the empty line that terminates the
            // headers.
            if (line == null)
                throw new WebException("Invalid message header format");
        }

        /// <summary>
        /// Sets the request type from the request line, or throws WebHttpException with the HTTP
        /// status the client should receive: 400, 404 or 501.
        /// </summary>
        private void ResolveRequestType()
        {
            // Default type
            _requestType = WebRequestType.Unknown;

            // Check if this is the web camera xml request
            if (_requestLine.StartsWith("<?xml", StringComparison.Ordinal))
                _requestType = WebRequestType.ImageServer;
            else
            {
                // This is a HTTP request
                string[] aryRequestParts = _requestLine.Split(' ');

                // Should have 3 parts, must be parts for method, url, and protocol, in that order.
                if (aryRequestParts.Length != 3) 
                    throw new WebHttpException(400, "Bad request");

                // Read the three request line parts
                _method   = aryRequestParts[0];
                // Splitting on single spaces means two adjacent spaces produce an empty part and a
                // part count other than three, so such a request line is rejected with 400.
                _url      = aryRequestParts[1];
                _protocol = aryRequestParts[2];

                // Validate items
                if (_method.Equals("GET") == false && _method.Equals("POST") == false)
                    throw new WebHttpException(501, _method + " not implemented");

                if (_url.StartsWith("/", StringComparison.Ordinal) == false)
                    throw new WebHttpException(400, "Bad URL");

                // Url arg contains URL escapes '%nn' where nn is hexadecimal, '20' for instance is the space character, 
                // and '%20' is the escape for the space character.
                _url = HttpUtility.UrlDecode(_url);

                if (_protocol.StartsWith("HTTP/", StringComparison.Ordinal) == false)
                    throw new WebHttpException(400, "Bad protocol: " + _protocol);

                // From here on the remaining header lines are decoded as ISO-8859-1, which maps
                // every byte to one char, so the byte accounting in ReadLine stays exact.
                _reader.SetEncoding(Encoding.GetEncoding("ISO-8859-1"));

                // HTTP is not case sensitive, convert to lower case for compare.
                string urlLower = _url.ToLower(CultureInfo.InvariantCulture);
                Match m = Regex.Match(urlLower, "^/imageserver");
                if (m.Success)
                {
                    _requestType = WebRequestType.ImageServerHttp;
                }
                else
                {
                    // The WSDL patterns must be tested before the matching plain service patterns,
                    // because the plain patterns are prefixes of them and would match first.
                    m = Regex.Match(urlLower, @"^/recordercommandservice/recordercommandservice.asmx\?wsdl");
                    if (m.Success)
                    {
                        _requestType = WebRequestType.SoapCommandWSDL;
                    }
                    else
                    {
                        m = Regex.Match(urlLower, @"^/recordercommandservice/recordercommandservice.asmx");
                        if (m.Success)
                        {
                            _requestType = WebRequestType.SoapCommand;
                        }
                        else
                        {
                            m = Regex.Match(urlLower, @"^/recorderstatusservice/recorderstatusservice.asmx\?wsdl");
                            if (m.Success)
                            {
                                _requestType = WebRequestType.SoapStatusWSDL;
                            }
                            else
                            {
                                m = Regex.Match(urlLower, @"^/recorderstatusservice/recorderstatusservice.asmx");
                                if (m.Success)
                                {
                                    _requestType = WebRequestType.SoapStatus;
                                }
                                else
                                {
                                    // Because matches are by prefix, a "recorderstatusservice2"
                                    // URL would already have matched the "recorderstatusservice"
                                    // pattern above were it not for the ".asmx" that follows,
                                    // since "e.asmx" differs from "e2.asmx".
                                    m = Regex.Match(urlLower, @"^/recorderstatusservice/recorderstatusservice2.asmx\?wsdl");
                                    if (m.Success)
                                    {
                                        _requestType = WebRequestType.SoapStatus2WSDL;
                                    }
                                    else
                                    {
                                        m = Regex.Match(urlLower, @"^/recorderstatusservice/recorderstatusservice2.asmx");
                                        if (m.Success)
                                        {
                                            _requestType = WebRequestType.SoapStatus2;
                                        }
                                        else
                                        {
                                            // Matches "/diagnostics", "/diagnostics/" and any
                                            // deeper path; when the handler is disabled the
                                            // request gets the same 404 as an unknown URL.
                                            m = Regex.Match(urlLower, @"^/diagnostics(/|/.+)?$");
                                            if (m.Success && IsDiagnosticsHttpHandlerEnabled())
                                            {
                                                _requestType = WebRequestType.DiagnosticsHtml;
                                            }
                                            else
                                            {
                                                throw new WebHttpException(404, "File Not Found");
                                            }
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Reads the registry switch on every diagnostics request, so toggling it needs no restart.
        /// A missing value, a read failure or a non-int value all give false; only
        /// OutOfMemoryException propagates.
        /// </summary>
        internal static bool IsDiagnosticsHttpHandlerEnabled()
        {
            try
            {
                var val = Registry.GetValue(
                    "HKEY_LOCAL_MACHINE\\SOFTWARE\\VideoOS\\Recorder",
                    "DiagnosticsHttpHandlerEnabled",
                    0);

                if (val != null)
                {
                    return ((int)val != 0);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // Ignore
            }

            return false;
        }

        /// <summary>
        /// A reader that parses a HTTP request.
        /// </summary>
        private class HttpWebRequestReader
        {
            private readonly byte[] _byteBuffer;
            /// <summary>
            /// Volatile because SignalStreamClosing is called from another thread while this one is
            /// reading.
            /// </summary>
            private volatile bool _streamClosing;
            private readonly Stream _stream;
            private int _bytePos;
            private int _byteLen;
            private int _bytesReadCount;
            private int _maxBytesInRequest;
            private Encoding _currentEncoding;

            // Text-mode fields.
            private enum ReaderMode { Byte, Text }
            private ReaderMode _mode;
            private Decoder _decoder;
            private readonly char[] _charBuffer;
            private int _charPos;
            private int _charLen;

            /// <summary>
            /// With 16-byte buffers, a line is assembled over many refills; the UTF-8 default
            /// applies only until ResolveRequestType switches the encoding.
            /// </summary>
            public HttpWebRequestReader(Stream stream, int maxBytesInRequest) : this(stream, Encoding.UTF8, 16, maxBytesInRequest)
            {
            }

            HttpWebRequestReader(Stream stream, Encoding encoding, int bufferSize, int maxBytesInRequest)
            {
                _streamClosing = false;
                _stream = stream;
                _currentEncoding = encoding;
                _byteBuffer = new byte[bufferSize];
                _bytePos = 0;
                _byteLen = 0;
                _bytesReadCount = 0;
                _maxBytesInRequest = maxBytesInRequest;

                _decoder = _currentEncoding.GetDecoder();
                _charBuffer = new char[_currentEncoding.GetMaxCharCount(_byteBuffer.Length)];
                _charPos = 0;
                _charLen = 0;

                _mode = ReaderMode.Byte;
            }

            /// <summary>
            /// Some clients, for instance VLC, does not tell actual
            /// encoding at first, so SetEncoding can be called once it is known after the inital read.
            /// </summary>
            /// <param name="encoding"></param>
            public void SetEncoding(Encoding encoding)
            {
                _currentEncoding = encoding;
                _decoder = _currentEncoding.GetDecoder();
            }

            public void SignalStreamClosing()
            {
                _streamClosing = true;
            }

            /// <summary>
            /// All stream reads pass through here so the byte limit is enforced on both header and
            /// body reads; non-IO failures are wrapped as IOException, which ReadRequestLine treats
            /// as a closed stream.
            /// </summary>
            private int ReadFromStream(byte[] buffer, int offset, int count)
            {
                if (_streamClosing)
                    throw new IOException("NetworkStream is closing");

                int numBytesRead;
                try
                {
                    numBytesRead = _stream.Read(buffer, offset, count);
                }
                catch (IOException)
                {
                    throw;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new IOException("Error reading from stream", ex);
                }

                _bytesReadCount += numBytesRead;

                // The check happens after the read, so up to one buffer beyond the limit may
                // already have been consumed when 413 is thrown.
                if (_bytesReadCount > _maxBytesInRequest)
                    throw new WebHttpException(413, "Payload Too Large");

                return numBytesRead;
            }

            public void ResetBytesReadCount()
            {
                _bytesReadCount = 0;
            }

            /// <summary>
            /// Shifts unconsumed bytes to the front. Example: with _byteLen 16 and n 10, bytes 10
            /// to 15 move to 0 to 5 and _byteLen becomes 6.
            /// </summary>
            void CompressByteBuffer(int n)
            {
                if (n <= 0)
                    return;

                Buffer.BlockCopy(_byteBuffer, n, _byteBuffer, 0, _byteLen - n);
                _byteLen -= n;
                _bytePos -= n;
            }

            int FillByteBuffer()
            {
                int n = ReadFromStream(_byteBuffer, _byteLen, _byteBuffer.Length - _byteLen);
                _byteLen += n;
                return n;
            }

            bool IsByteBufferEmpty()
            {
                return _byteLen == 0 || _bytePos == _byteLen;
            }

            // Try read from buffer which is not empty
            int TryReadFromByteBuffer(byte[] buffer, int index, int count)
            {
                if (IsByteBufferEmpty())
                    return 0;

                int n = Math.Min(count, _byteLen - _bytePos);
                Buffer.BlockCopy(_byteBuffer, _bytePos, buffer, index, n);
                _bytePos += n;
                
                return n;
            }

            ///<summary>
            /// Read the requested number of bytes from the client. To be used sparcely to
            /// read for instance the encoded image in HTTP POST requests.
            ///</summary>
            ///<param name="buffer">Byte buffer to read into</param>
            ///<param name="index">The Offset into the byte buffer</param>
            ///<param name="count">The amount of bytes to read</param>
            ///<returns>The amount of bytes actually read</returns>
            ///<remarks>
            /// This method returns 0 to indicate end of available data.
            /// IOException is thrown on error.
            /// </remarks>
            public int ReadBytes(byte[] buffer, int index, int count)
            {
                // Switching to byte mode discards any decoded but unconsumed chars; bytes already
                // buffered but not yet consumed by ReadLine are returned first, so none are lost.
                _decoder.Reset();
                _charPos = 0;
                _charLen = 0;
                _mode = ReaderMode.Byte;

                /* Try reading from buffer (already read data) first */
                int readBuffer = TryReadFromByteBuffer(buffer, index, count);
                // Only one stream read follows, so the result can be fewer than count even before
                // end of stream; callers must loop.
                if (readBuffer == count)
                    return readBuffer;

                /* Read remaining from stream */ 
                return readBuffer + ReadFromStream(buffer, index + readBuffer, count - readBuffer);
            }

            void CompressCharBuffer(int n)
            {
                if (n <= 0)
                    return;

                Buffer.BlockCopy(_charBuffer, n, _charBuffer, 0, _charLen - n);
                _charLen -= n;
                _charPos -= n;
            }

            /// <summary>
            /// Attempt to decode as much as possible from the available bytes in the byte buffer.
            /// </summary>
            /// <returns>Number of characters decoded</returns>
            int FillCharBuffer()
            {
                // Compress byte buffer
                CompressByteBuffer(_bytePos);

                // Returns 0 only when the stream has ended and no unconsumed bytes remain.
                if (FillByteBuffer() == 0 && IsByteBufferEmpty())
                    return 0;

                // Compress char buffer
                CompressCharBuffer(_charPos);

                // It is most important to reset the decoder because some input bytes
                // may be dropped due to encoding issue.
                _decoder.Reset();
                // The whole unconsumed byte range is decoded afresh each time, with chars appended
                // after those not yet consumed; _bytePos advances only when ReadLine consumes
                // chars, by the number of buffered bytes that decode to those chars.
                int n = _decoder.GetCharCount(_byteBuffer, _bytePos, _byteLen - _bytePos, false);
                _decoder.GetChars(_byteBuffer, _bytePos, _byteLen - _bytePos, _charBuffer, _charPos, true);

                _charLen += n;
                return n;
            }

            bool IsCharBufferEmpty()
            {
                return _charLen == 0 || _charPos == _charLen;
            }

            /// <summary>
            /// Number of unconsumed bytes that decode to the given number of chars.
            /// </summary>
            int ByteCountOfChars(int charCount)
            {
                int b = 0;
                while (b < _byteLen - _bytePos && _currentEncoding.GetCharCount(_byteBuffer, _bytePos, b + 1) <= charCount)
                    b++;
                return b;
            }

            public string ReadLine()
            {
                // Null means end of stream with nothing buffered; a final line without a
                // terminator is still returned by the last statement.
                if (IsCharBufferEmpty() && FillCharBuffer() == 0)
                    return null;

                StringBuilder sb = null;

                do
                {
                    int i = _charPos;

                    do
                    {
                        char ch = _charBuffer[i];

                        // Note the following common line feed chars:
                        // \n - UNIX
                        // \r\n - DOS
                        // \r - Mac
                        if (ch == '\r' || ch == '\n')
                        {
                            string str;
                            if (sb != null)
                            {
                                sb.Append(_charBuffer, _charPos, i - _charPos);
                                str = sb.ToString();
                            }
                            else
                            {
                                str = new string(_charBuffer, _charPos, i - _charPos);
                            }
                            
                            // Byte position is advanced by the number of bytes that decode to the
                            // consumed chars, including the terminator.
                            _bytePos += ByteCountOfChars(i + 1 - _charPos);
                            _charPos = i + 1;
                            // After a '\r', a '\n' that immediately follows is consumed too,
                            // refilling the buffer if needed, so "\r\n" yields one line rather
                            // than a line and an empty one.
                            if (ch == '\r' && (_charPos < _charLen || FillCharBuffer() > 0))
                            {
                                if (_charBuffer[_charPos] == '\n')
                                {
                                    _bytePos += ByteCountOfChars(1);
                                    _charPos++;
                                }
                            }
                            return str;
                        }
                        i++;
                    }
                    while (i < _charLen);

                    // No terminator in the buffer: the partial line is saved and consumed, then
                    // the loop refills and keeps scanning.
                    int n = _charLen - _charPos;
                    if (sb == null)
                        sb = new StringBuilder(n + 80);

                    sb.Append(_charBuffer, _charPos, n);
                    _bytePos += ByteCountOfChars(n);
                    _charPos += n;
                } while (FillCharBuffer() > 0);

                return sb.ToString();
            }
        }
    }
}
