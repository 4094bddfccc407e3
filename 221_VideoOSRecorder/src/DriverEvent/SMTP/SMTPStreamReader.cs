using System;
using System.Net.Sockets;
using System.Text;
using System.IO;
// based on StreamReader class in .Net framework
// See http://blogs.msdn.com/dotnetinterop/archive/2008/02/07/effficient-reading-from-a-network-stream-using-c.aspx
// You should really consider your network streams.  
// The language is meant to be programmed to a generic stream class that can wrap a variety of different streams (e.g. network, crypto, files). 
// Therefore any time you extract something significantly less than the full stream, consider whether your stream is faster or slower than the network. 
// By only reading a little bit at a time, you may hurt performance. 
// One option is to read as much as you can and then save the parts you don't need for subsequent read requests. 
// Another option is to simply buffer as written above. You could derive from a stream and internally buffer or you can wrap the stream in a BufferedStream. 
// Either way is fine and somewhat easy to do.

// BufferedStream actually has already this optimization build in. And should be thus used preferentially.

namespace VideoOS.Recorder.DriverEvent.SMTP
{
    /// <summary>
    /// A line reader that mixes byte-level and decoded-text reads over one stream. bytePos is moved
    /// forward by the encoded size of every char that is used up, so byte and char positions stay
    /// in step.
    /// </summary>
    internal sealed class SmtpStreamReader
    {
        private Stream stream;
        private byte[] byteBuffer;
        private int bytePos;
        private int byteLen;

        private Encoding currentEncoding;
        private Decoder decoder;
        private char[] charBuffer;
        private int charPos;
        private int charLen;

        private ReaderMode mode;

        private enum ReaderMode
        {
            Byte,
            Text
        }

        public SmtpStreamReader(Stream stream, Encoding encoding, int bufferSize)
        {
            this.stream = stream;
            currentEncoding = encoding;

            byteBuffer = new byte[bufferSize];
            bytePos = 0;
            byteLen = 0;

            decoder = currentEncoding.GetDecoder();
            // Sized so that one full byte buffer always decodes without overflowing the char
            // buffer.
            charBuffer = new char[currentEncoding.GetMaxCharCount(byteBuffer.Length)];
            charPos = 0;
            charLen = 0;

            mode = ReaderMode.Byte;
        }

        /// <summary>
        /// Moves the unread bytes from n onward to the front of the buffer, which keeps room for
        /// the next stream read.
        /// </summary>
        private void CompressByteBuffer(int n)
        {
            if (n <= 0)
            {
                return;
            }
            Buffer.BlockCopy(byteBuffer, n, byteBuffer, 0, byteLen - n);
            byteLen -= n;
            bytePos -= n;
        }

        private int FillByteBuffer()
        {
            try
            {
                // Returns 0 only at end of stream. A socket read timeout comes through as an
                // IOException wrapping a SocketException with the TimedOut error code.
                int bytesWritten = stream.Read(byteBuffer, byteLen, byteBuffer.Length - byteLen);
                byteLen += bytesWritten;
                return bytesWritten;
            }
            catch (IOException ioex)
            {
                SocketException sockEx = ioex.InnerException as SocketException;
                if (sockEx != null && sockEx.SocketErrorCode == SocketError.TimedOut)
                {
                    throw new TimeoutException("The read operation timed out.");
                }

                throw;
            }
        }

        private bool IsByteBufferEmpty()
        {
            return byteLen == 0 || bytePos == byteLen;
        }

        private int TryReadFromByteBuffer(byte[] buffer, int index, int count)
        {
            if (IsByteBufferEmpty())
            {
                return 0;
            }
            int bytesCount = Math.Min(count, byteLen - bytePos);
            Buffer.BlockCopy(byteBuffer, bytePos, buffer, index, bytesCount);
            bytePos += bytesCount;
            return bytesCount;
        }

        public int ReadBytes(byte[] buffer, int index, int count)
        {
            // Throws away decoded text that has not been read, so a ReadLine after raw byte reads
            // starts again from the bytes.
            decoder.Reset();
            charPos = 0;
            charLen = 0;
            mode = ReaderMode.Byte;

            int bytesWritten = TryReadFromByteBuffer(buffer, index, count);

            if (bytesWritten == count)
            {
                return bytesWritten;
            }

            try
            {
                // Reads at most once from the stream, so it may return fewer bytes than count.
                return bytesWritten + stream.Read(buffer, index + bytesWritten, count - bytesWritten);
            }
            catch (IOException ioex)
            {
                SocketException sockEx = ioex.InnerException as SocketException;
                if (sockEx != null && sockEx.SocketErrorCode == SocketError.TimedOut)
                {
                    throw new TimeoutException("The read operation timed out.");
                }

                throw;
            }
        }

        private void CompressCharBuffer(int n)
        {
            if (n <= 0)
            {
                return;
            }

            Buffer.BlockCopy(charBuffer, n, charBuffer, 0, charLen - n);
            charLen -= n;
            charPos -= n;
        }

        private int FillCharBuffer()
        {
            // Drops bytes already used so the buffer has room before the stream read.
            CompressByteBuffer(bytePos);

            if (FillByteBuffer() == 0 && IsByteBufferEmpty())
            {
                return 0;
            }

            CompressCharBuffer(charPos);

            // Decodes every byte not yet used, including bytes whose chars are still unread from
            // an earlier fill, and flushes the decoder each time. For ASCII each byte gives one
            // char.
            int charsWritten = decoder.GetChars(byteBuffer, bytePos, byteLen - bytePos, charBuffer, charPos, true);
            charLen += charsWritten;

            return charsWritten;
        }

        private bool IsCharBufferEmpty()
        {
            return charLen == 0 || charPos == charLen;
        }

        public string ReadLine(int maxLength)
        {
            int chars = 0;

            // null is returned only when the stream ends with no buffered text left.
            if (IsCharBufferEmpty() && FillCharBuffer() == 0)
            {
                return null;
            }

            StringBuilder stringBuilder = null;

            do
            {
                int i = charPos;
                do
                {
                    char currentChar = charBuffer[i];
                    if (currentChar == '\r' || currentChar == '\n')
                    {
                        string line;
                        if (stringBuilder != null)
                        {
                            stringBuilder.Append(charBuffer, charPos, i - charPos);
                            line = stringBuilder.ToString();
                        }
                        else
                        {
                            line = new string(charBuffer, charPos, i - charPos);
                        }
                        // Counts the line and its terminator as used, keeping bytePos aligned with
                        // charPos.
                        bytePos += currentEncoding.GetByteCount(charBuffer, charPos, i + 1 - charPos);
                        charPos = i + 1;
                        if (currentChar == '\r')
                        {
                            // A CR at the end of the buffer may read from the stream, and so may
                            // block until the next byte comes, to see whether an LF follows.
                            if (charPos < charLen || FillCharBuffer() > 0)
                            {
                                if (charBuffer[charPos] == '\n')
                                {
                                    bytePos += currentEncoding.GetByteCount(charBuffer, charPos, 1);
                                    charPos++;
                                }
                            }
                        }

                        return line;
                    }

                    i++;
                    // Counts chars scanned in this call, including ones carried across buffer
                    // refills. For example, maxLength 1024 allows 1024 chars but throws on the
                    // 1025th char that is not a line break.
                    chars++;

                    if (maxLength > 0 && chars > maxLength)
                        throw new ReadLengthException("Line length exceeded");

                } while (i < charLen);

                int charsToWrite = charLen - charPos;
                if (stringBuilder == null)
                {
                    stringBuilder = new StringBuilder(charsToWrite + 80);
                }
                stringBuilder.Append(charBuffer, charPos, charsToWrite);
                bytePos += currentEncoding.GetByteCount(charBuffer, charPos, charsToWrite);
                charPos += charsToWrite;
            }
            while (FillCharBuffer() > 0);

            // The stream ended without a line break, so the partial last line is returned.
            return stringBuilder.ToString();
        }
    }
}
