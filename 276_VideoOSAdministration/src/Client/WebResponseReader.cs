using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Provide methods to read a web response from a server
    /// </summary>
    public class WebResponseReader
    {
        private HttpWebResponseReader _reader;
        private string _requestLine;
        /// <summary>
        /// Reused for every header block: ReadMessageHeaders clears it first, so it holds only the
        /// latest block. StringDictionary keys are case-insensitive, so "content-type" and
        /// "Content-Type" address one entry.
        /// </summary>
        private StringDictionary _messageHeaders = new StringDictionary();
        /// <summary>
        /// Null until SetBoundaryFromHeaders runs; ReadBoundary compares against it, so calling
        /// ReadBoundary first always throws.
        /// </summary>
        private string _boundary;

        /// <summary>
        /// Creates an instance of the web response reader
        /// </summary>
        /// <param name="networkStream"></param>
        public WebResponseReader(Stream networkStream)
        {
            _reader = new HttpWebResponseReader(networkStream);
        }

        /// <summary>
        /// Signal to stop reading and closing the stream
        /// </summary>
        public void SignalStreamClosing()
        {
            _reader.SignalStreamClosing();
        }

        /// <summary>
        /// The request line
        /// </summary>
        public string RequestLine
        {
            get { return _requestLine; }
        }

        /// <summary>
        /// The message headers
        /// </summary>
        public StringDictionary MessageHeaders
        {
            get { return _messageHeaders; }
        }

        /// <summary>
        /// Reads text lines and raw bytes from one stream through one byte buffer, so a switch from
        /// header lines to body bytes resumes exactly after the last line returned.
        /// </summary>
        private class HttpWebResponseReader 
        {
            private enum ReaderMode { Byte, Text }

            // Synchronization flag, accessed from multithreads
            private volatile bool streamClosing;

            private Stream stream;

            // Stuff related to reading bytes.
            private byte[] byteBuffer;
            private int bytePos;
            private int byteLen;

            // Stuff related to reading characters.
            private Encoding currentEncoding;
            private bool detectEncodingFromPreample;
            private Decoder decoder;
            /// <summary>
            /// Bytes fetched per fill at most; a longer line is built up across several fills in
            /// ReadLine.
            /// </summary>
            public const int DefaultBufferSize = 16;
            private char[] charBuffer;
            private int charPos;
            private int charLen;

            // Reading state
            private ReaderMode mode;

            #region Constructors
            /// <summary>
            /// Creates a WebResponseReader
            /// </summary>
            /// <param name="stream"></param>
            public HttpWebResponseReader(Stream stream) : 
                this(stream, Encoding.UTF8, true, DefaultBufferSize)
            {
            }

            /// <summary>
            /// Creates a WebResponseReader
            /// </summary>
            /// <param name="stream"></param>
            /// <param name="encoding"></param>
            /// <param name="detectEncodingFromPreample"></param>
            /// <param name="bufferSize"></param>
            private HttpWebResponseReader(Stream stream,
                Encoding encoding, bool detectEncodingFromPreample,
                int bufferSize)
            {
                streamClosing = false;
                this.stream = stream;
                currentEncoding = encoding;
                this.detectEncodingFromPreample = detectEncodingFromPreample;
                byteBuffer = new byte[bufferSize];
                bytePos = 0;
                byteLen = 0;

                decoder = currentEncoding.GetDecoder();
                // Sized so decoding a full byte buffer always fits; for UTF-8 and 16 bytes this is
                // 17 chars.
                charBuffer = new char[currentEncoding.GetMaxCharCount(byteBuffer.Length)];
                charPos = 0;
                charLen = 0;

                mode = ReaderMode.Byte;
            }
            #endregion

            #region Public interface
            /// <summary>
            /// Signal that the stream should stop reading
            /// </summary>
            public void SignalStreamClosing()
            {
                streamClosing = true;
            }

            /// <summary>
            /// Turns a close signal and any non-IO read failure into IOException, so callers such
            /// as ReadRequestLine need catch only that type.
            /// </summary>
            private int ReadFromStream(byte[] buffer, int offset, int count)
            {
                // Checked before each read only; a Read already blocked on the stream is not
                // interrupted by the flag.
                if (streamClosing)
                    throw new IOException("Network stream is closing");

                // this method of reading from the stream deals with certain conditionst
                // That the standard Stream.Read doesn't deal with:
                // - if stream.Close is called when Read is in progress
                try
                {
                    return stream.Read(buffer, offset, count);
                }
                catch (IOException)
                {
                    throw;
                }
                catch (Exception readFailure)
                {
                    throw new IOException("Error reading from stream", readFailure);
                }
            }

            // compress the data, removing the consumed characters
            private void CompressByteBuffer(int n)
            {
                if (n <= 0)
                {
                    return;
                }
                // Moves the unconsumed bytes to the front. Example: byteLen 16 and n 10 move bytes
                // 10..15 to 0..5, leaving byteLen 6 and bytePos lowered by 10.
                Buffer.BlockCopy((Array)byteBuffer, n, (Array)byteBuffer, 0, byteLen - n);
                byteLen -= n;
                bytePos -= n;
            }

            /// <summary>
            /// Reads more data into the byte buffer from the underlying stream to fill the buffer.
            /// </summary>
            /// <returns></returns>
            private int FillByteBuffer()
            {
                // Fills only the free tail after byteLen. A result of 0 means end of stream or an
                // already full buffer; FillCharBuffer tells them apart with IsByteBufferEmpty.
                int n = ReadFromStream(byteBuffer, byteLen, byteBuffer.Length - byteLen);
                byteLen += n;
                return n;
            }

            private bool IsByteBufferEmpty()
            {
                return ((byteLen == 0) || (bytePos == byteLen));
            }

            // Reads from the byte buffer - but never goes over to the stream
            // Return number of bytes read
            private int TryReadFromByteBuffer(byte[] buffer, int index, int count)
            {
                if (IsByteBufferEmpty())
                {
                    return 0;
                }
                int n = Math.Min(count, byteLen - bytePos);
                Buffer.BlockCopy((Array)byteBuffer, bytePos, (Array)buffer, index, n);
                bytePos += n;
                return n;
            }

            // Reads the given number of bytes (called when reading multipart sections)
            public int ReadBytes(byte[] buffer, int index, int count)
            {
                // Skip unread chars in char buffer (if any)
                decoder.Reset();
                // Dropping decoded chars loses nothing: bytePos only moved past the bytes of chars
                // ReadLine returned, so the rest still sit in byteBuffer and are copied out below
                // as raw bytes.
                charPos = 0;
                charLen = 0;
                mode = ReaderMode.Byte;

                // first read from internal byte buffer
                int left = count;
                int bytesRead = TryReadFromByteBuffer(buffer, index, left);
                if (bytesRead == count)
                {
                    return bytesRead;
                }
                // then read from input stream
                left = count - bytesRead;
                // At most one stream read, so the total can be below count; callers must loop, and
                // only 0 marks end of stream.
                int bytesFromStream = ReadFromStream(buffer, index + bytesRead, left);
                return bytesRead+bytesFromStream;
            }

            // compress the char buffer, removing the consumed characters
            private void CompressCharBuffer(int n)
            {
                if (n <= 0)
                {
                    return;
                }
                Buffer.BlockCopy((Array)charBuffer, n, (Array)charBuffer, 0, charLen - n);
                charLen -= n;
                charPos -= n;
            }

            /// <summary>
            /// Reads more data into the char buffer from the byte buffer to fill the buffer.
            /// </summary>
            /// <returns></returns>
            private int FillCharBuffer()
            {
                // Drop consumed bytes first so the stream read gets the largest free tail.
                CompressByteBuffer(bytePos);

                // Read more data into byte buffer
                if (FillByteBuffer() == 0 && IsByteBufferEmpty())
                {
                    return 0;
                }

                // Only reached once every decoded char is consumed, so charLen and charPos become
                // 0 and decoding writes from index 0.
                CompressCharBuffer(charPos);

                // Decode the data
                decoder.Reset();
                // Counted without flushing, so a multibyte sequence cut off at the end of
                // byteBuffer adds nothing to charLen; its bytes stay past bytePos and are decoded
                // again once more data arrives.
                int charsRead = decoder.GetCharCount(byteBuffer, bytePos, byteLen - bytePos, false);
                decoder.GetChars(byteBuffer, bytePos, byteLen - bytePos, charBuffer, charPos, true);
                
                // We count the bytes with the correct encoding.
                // The byte buffer itself is NOT updated with bypePos
                // Done at end of ReadLine
                charLen += charsRead;
                return charsRead;
            }

            private bool IsCharBufferEmpty()
            {
                return ((charLen == 0) || (charPos == charLen));
            }

            // Returns the next valid line, or null at end of stream
            public string ReadLine()
            {
                // Fill if needed...
                // Our byte buffer should be large enough to handle most cases
                if (IsCharBufferEmpty() && FillCharBuffer() == 0)
                    return null;

                // Stays null unless a line spans several fills; at end of stream the saved partial
                // line is returned without a terminator.
                StringBuilder sb = null;
                // we need to check char buffer and attempt to find terminators etc...
                do
                {
                    int i = charPos;
                    do
                    {
                        char ch = charBuffer[i];
                        // Note the following common line feed chars:
                        // \n - UNIX   \r\n - DOS   \r - Mac
                        if (ch == '\r' || ch == '\n')
                        {
                            // Found one, append to any existing string builder
                            string s;

                            // From here consumed bytes are measured by re-encoding the line plus
                            // its terminator; "OK\r" in UTF-8 moves bytePos by 3.
                            if (sb != null)
                            {
                                sb.Append(charBuffer, charPos, i - charPos);
                                s = sb.ToString();
                            }
                            else
                            {
                                s = new string(charBuffer, charPos, i - charPos);
                            }

                            // Now as we reached a character in the char buffer we can
                            // start updating the byte buffer
                            bytePos += currentEncoding.GetByteCount(charBuffer, charPos, i + 1 - charPos);

                            // Found end of line; move past line feed chars in buffer
                            charPos = i + 1;
                            // A '\r' followed by '\n' is one terminator: "a\r\nb" gives "a" then
                            // "b", while "a\n\rb" gives "a", an empty line, then "b".
                            if (ch == '\r')
                            {
                                // When '\r' is the last decoded char, the buffer is refilled just
                                // to look at the next char; this can block on the stream.
                                if (charPos < charLen || FillCharBuffer() > 0)
                                {
                                    if (charBuffer[charPos] == '\n')
                                    {
                                        bytePos += currentEncoding.GetByteCount(charBuffer, charPos, 1);
                                        charPos++;
                                    }
                                }
                            }

                            return s;
                        }
                        i++;
                    } while (i < charLen);

                    // We didn't get a line in the char buffer, save what we got, fill buffer and continue
                     // Attach what we found to an existing string builder
                    int count = charLen - charPos;
                    // No terminator in the buffer: keep the chars and count their bytes as
                    // consumed so the next fill discards them.
                    if (sb == null)
                    {
                        sb = new StringBuilder(count + 80);
                    }
                    sb.Append(charBuffer, charPos, count);
                    bytePos += currentEncoding.GetByteCount(charBuffer, charPos, count);
                    charPos += count;
                } while (FillCharBuffer() > 0);

                // The last line in the stream
                return sb.ToString();
            }
            #endregion
        }

        /// <summary>
        /// Read the request line
        /// </summary>
        /// <returns></returns>
        public bool ReadRequestLine()
        {
            // Skips one leading empty line only; two empty lines leave RequestLine empty and still
            // return true. An IOException, including a close signal, gives false.
            try
            {
                _requestLine = _reader.ReadLine();
                if (_requestLine == null)
                    return false; // end of stream
                if (_requestLine.Equals(string.Empty))
                {
                    _requestLine = _reader.ReadLine();
                }
                if (_requestLine == null)
                    return false; // end of stream
            }
            catch (IOException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read the message headers
        /// </summary>
        public void ReadMessageHeaders()
        {
            // Reads up to an empty line. A line starting with whitespace continues the previous
            // header with that whitespace kept: "X: a" then " b" gives "a b". A repeated name
            // keeps the last value.
            _messageHeaders.Clear();
            string line;
            string lastHeader = null;
            while ((line = _reader.ReadLine()) != null && line.Length > 0)
            {
                if ((lastHeader != null) && Char.IsWhiteSpace(line[0]))
                {
                    _messageHeaders[lastHeader] += line;
                }
                else
                {
                    //find split between name and value
                    int colon = line.IndexOf(":", StringComparison.Ordinal);
                    if (colon != -1)
                    {
                        lastHeader = line.Substring(0, colon);
                        string value = line.Substring(colon + 1).Trim();
                        _messageHeaders[lastHeader] = value;
                    }
                    else
                    {
                        // A line without a colon fails the whole block, including a leading line
                        // that starts with whitespace.
                        throw new ResponseReaderException("Bad header: " + line);
                    }
                }
            }
            // End of stream before the closing empty line means the block is incomplete.
            if (line == null)
                throw new ResponseReaderException("Invalid message header format");
        }

        /// <summary>
        /// Reads the boundary
        /// </summary>
        public void ReadBoundary()
        {
            // The line must equal the stored boundary exactly, ordinal; end of stream or a read
            // failure throws the same exception.
            if (!ReadRequestLine() || RequestLine != _boundary)
            {
                throw new ResponseReaderException("'Boundary' not found");
            }
        }

        /// <summary>
        /// extract the boundary marker from the headers
        /// </summary>
        public void SetBoundaryFromHeaders()
        {
            _boundary = string.Empty;
            string contentType = MessageHeaders["Content-Type"];
            // "multipart" and "boundary" are matched case-sensitively. Example:
            // "multipart/mixed;boundary=--abc" gives "--abc".
            if (!string.IsNullOrEmpty(contentType) && contentType.StartsWith("multipart", StringComparison.Ordinal))
            {
                string[] options = contentType.Split(new[] {';'});
                foreach (string o in options)
                {
                    if (o.TrimStart().StartsWith("boundary", StringComparison.Ordinal))
                    {
                        string[] b = o.Split(new[] {'='});
                        // An option with more than one '=' is ignored; if several options qualify,
                        // the last one wins.
                        if (b.Length == 2)
                        {
                            _boundary = b[1].Trim();
                        }
                    }
                }
            }
            // Throws for a non-multipart type too, so a normal return guarantees a non-empty
            // boundary.
            if (string.IsNullOrEmpty(_boundary))
            {
                throw new ResponseReaderException("Bad header, no 'boundary' defined");
            }
        }

        /// <summary>
        /// Gets the bytes read
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="index"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public int ReadBytes(byte[] buffer, int index, int count)
        {
            // May return fewer bytes than requested; callers loop until they have what they need.
            return _reader.ReadBytes(buffer, index, count);
        }
    }
}
