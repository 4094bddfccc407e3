/*
 * Splits a byte stream into messages ended by a fixed byte separator. Buffer<T> tracks a readable
 * window from offset to offset+lenWritten inside a fixed array. ByteBuffer adds appending after
 * that window and Compact, which slides the window to index 0. MessageSeparator scans the window
 * and raises MessageEvent for each non-empty span before a separator. It then moves offset past
 * the last separator, leaving any partial message in place. Callers append with AddData, then call
 * ProcessBuffer, then call CompactBuffer to regain free space at the end.
 */
using System;

namespace VideoOS.Mobile.MetaChannel
{
    public class Buffer<T>
    {
        public T[] data;
        public int offset;          // offset in data array, where data is available 
        public int lenWritten;      // length of data, which is available

        public int begin
        {
            get { return offset; }
        }

        public int end
        {
            get { return offset + lenWritten; }
        }

        public int rest
        {
            // Free space after the written data, which bounds what AddData can take. A 100-byte
            // array with offset 10 and lenWritten 30 leaves 60.
            get { return data.Length - end; }
        }

        public Buffer(int buffSize)
        {
            data = new T[buffSize];
            Clear();
        }

        /// <summary>
        /// Wraps the caller's array without copying, so changes made through this buffer reach that
        /// array.
        /// </summary>
        public Buffer(T[] Outer, int Offset, int Len)
        {
            data = Outer;
            offset = Offset;
            lenWritten = Len;
        }

        public void Clear()
        {
            offset = lenWritten = 0;
        }


        public int MoveOffset(int delta)
        {
            // A delta larger than the written length is ignored, leaving the buffer unchanged.
            // With offset 4 and lenWritten 6, a delta of 3 gives offset 7 and lenWritten 3.
            if (delta <= lenWritten)
            {
                offset += delta;
                lenWritten -= delta;
            }
            return offset;
        }


    }

    /// <summary>
    /// Fast data buffer
    /// </summary>
    public class ByteBuffer : Buffer<byte>
    {
        public ByteBuffer(int buffSize) : base(buffSize){}

        public ByteBuffer(byte[] Outer, int Offset, int Len) : base(Outer, Offset, Len){}


        public void Compact()
        {
            // Buffer.BlockCopy copies overlapping ranges within one array correctly, so the data
            // can slide left in place. At offset 0 there is nothing to move.
            if (offset > 0)
            {
                if (lenWritten > 0)
                    System.Buffer.BlockCopy(data, offset, data, 0, lenWritten);
                offset = 0;
            }
        }

        // this must be called after end method of Metadata
        public void AddData(byte[] Outer, int Offset, int Len)
        {
            // Writes at end, not at index 0, so unread bytes stay ahead of the new ones.
            System.Buffer.BlockCopy(Outer, Offset, data, end, Len);
            lenWritten += Len;
        }

        public void AddData(ByteBuffer buffer)
        {
            AddData(buffer.data, buffer.offset, buffer.lenWritten);
        }
    }

    public class MessageSeparator
    {
        public delegate void OnMessage(byte[] data, int offset, int length);
        public delegate bool IsSeparator(byte[] data, int offset);

        public OnMessage MessageEvent { get; set; }

        private IsSeparator _isSeparator;
        private int _separatorLen;

        public MessageSeparator(IsSeparator IsSeparatorFunc, int SeparatorLen)
        {
            _isSeparator = IsSeparatorFunc;
            _separatorLen = SeparatorLen;
        }

        public void ProcessBuffer(byte[] data, ref int offset, ref int length)
        {
            int startMessage = 0;
            // The bound keeps every separator check inside the window. With CR LF CR LF, the 7
            // bytes "A", separator, "BC" raise one message of length 1. startMessage then becomes
            // 5, so offset grows by 5 and length drops to 2, keeping "BC".
            for (int i = 0; i <= length-_separatorLen; ++i)
            {
                if (_isSeparator(data, offset + i))
                {
                    int dataLen = i - startMessage;
                    // Back-to-back separators produce a zero length and raise no event.
                    if (dataLen > 0)
                    {
                        MessageEvent(data, offset + startMessage, dataLen);
                    }
                    startMessage = i + _separatorLen;
                    // Jumps past the rest of the separator so that its bytes cannot start another
                    // match.
                    i += _separatorLen-1;
                }
            }
            offset += startMessage;
            length -= startMessage;
        }

        public void ProcessBuffer(ByteBuffer tBuffer)
        {
            // Passing the fields by ref lets the scan advance the ByteBuffer's own offset and
            // length.
            ProcessBuffer(tBuffer.data, ref tBuffer.offset, ref tBuffer.lenWritten);
        }

        public void CompactBuffer(ByteBuffer tBuffer)
        {
            tBuffer.Compact();
        }

        public void CompactBuffer(byte[] data, ref int offset, ref int length)
        {
            // Works on a temporary ByteBuffer over the same array, then copies its new offset and
            // length back to the caller's variables.
            ByteBuffer buff = new ByteBuffer(data, offset, length);
            CompactBuffer(buff);
            offset = buff.offset;
            length = buff.lenWritten;
        }
    }

    /// <summary>
    /// This separator splits input buffer on messages separated by pair CR LF
    /// </summary>
    public class MessageSeparatorRN : MessageSeparator
    {
        private static readonly int _separatorLen = 2;
        private static readonly byte _separatorR = 13;
        private static readonly byte _separatorN = 10;
            
        /// <summary>
        /// Reads data[offset] and data[offset+1]; the loop bound in ProcessBuffer keeps both inside
        /// the window.
        /// </summary>
        private static bool CheckSeparator(byte[] data, int offset) 
        {
            return data[offset] == _separatorR && data[offset+1] == _separatorN;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSeparatorRN"/> class.
        /// </summary>
        public MessageSeparatorRN() : base(CheckSeparator, _separatorLen)
        {
        }
    }

    /// <summary>
    /// This separator splits input buffer on messages separated by quadr CR LF CR LF
    /// </summary>
    public class MessageSeparatorRNRN : MessageSeparator
    {
        private static readonly int _separatorLen = 4;
        private static readonly byte _separatorR = 13;
        private static readonly byte _separatorN = 10;

        /// <summary>
        /// Reads offset through offset+3, which the loop bound in ProcessBuffer keeps inside the
        /// window.
        /// </summary>
        private static bool CheckSeparator(byte[] data, int offset) 
        {
            return data[offset] == _separatorR && data[offset + 1] == _separatorN && data[offset + 2] == _separatorR && data[offset + 3] == _separatorN;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageSeparatorRNRN"/> class.
        /// </summary>
        public MessageSeparatorRNRN() : base(CheckSeparator, _separatorLen)
        {
        }

    }
}
