using System;
using System.IO;
using System.Collections;

namespace VideoOS.Recorder.DriverEvent.SMTP
{
    // http://blogs.msdn.com/dotnetinterop/archive/2008/02/07/effficient-reading-from-a-network-stream-using-c.aspx
    // see http://www.dotnetperls.com/buffereedstream

    // You should really consider your network streams.  
    // The language is meant to be programmed to a generic stream class that can wrap a variety of different streams (e.g. network, crypto, files). 
    // Therefore any time you extract something significantly less than the full stream, consider whether your stream is faster or slower than the network. 
    // By only reading a little bit at a time, you may hurt performance. 
    // One option is to read as much as you can and then save the parts you don't need for subsequent read requests. 
    // Another option is to simply buffer as written above. You could derive from a stream and internally buffer or you can wrap the stream in a BufferedStream. 
    // Either way is fine and somewhat easy to do.
    internal sealed class StreamLineReader
    {
        private Stream _streamSource;

        public StreamLineReader(Stream streamSource)
        {
            this._streamSource = streamSource;
        }

        /// <summary>
        /// Returns one line without its CRLF. A lone LF does not end a line. At end of stream the
        /// remaining bytes are returned, or null if there are none.
        /// </summary>
        public byte[] ReadLine()
        {
            ArrayList buffer = new ArrayList();
            byte prevChar = 0;
            int currentChar = _streamSource.ReadByte();
            while (currentChar > -1)
            {
                buffer.Add((byte)currentChar);

                // breakout if we hit a new line
                if (prevChar == 13 && (byte)currentChar == 10)
                {
                    byte[] retVal = new byte[buffer.Count - 2];
                    buffer.CopyTo(0, retVal, 0, buffer.Count - 2);
                    return retVal;
                }
                prevChar = (byte)currentChar;
                currentChar = _streamSource.ReadByte();
            }

            // we are EOF, checked if there is any thing in the buffer, otherwise return null
            if (buffer.Count > 0)
            {
                byte[] retVal = new byte[buffer.Count];
                buffer.CopyTo(0, retVal, 0, buffer.Count);
                return retVal;
            }

            return null;
        }
    }
}
