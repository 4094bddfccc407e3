using System;

namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// A window over an array. Valid data lies from offset to offset + lenWritten, and free space
    /// lies after end.
    /// </summary>
    public class Buffer<T>
    {
        /// <summary>
        /// These fields are public so they can be passed by ref to MessageSeparator.ProcessBuffer.
        /// </summary>
        public T[] data;
        public int offset;
        public int lenWritten;

        public int begin { get { return offset; } } // equal to offset for clarity
        public int end { get { return offset + lenWritten; } }
        public int rest { get { return data.Length - end; } } // available space at end after written data
        public int size { get { return data.Length; } }


        public Buffer(int buffSize)
        {
            data = new T[buffSize];
            Clear();
        }

        /// <summary>
        /// Wraps the caller's array without copying it, so later writes change the caller's data.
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

        // [0bxx.xxx....end(written)....][free space] -> [....bxx(written).end....][free space]
        // moves only whole array units. From begin to begin + delta we lose the data.
        public int MoveOffset(int delta)
        {
            // A delta larger than the written length is ignored, and the offset stays where it
            // was.
            if (delta <= lenWritten)
            {
                offset += delta;
                lenWritten -= delta;
            }
            return offset;
        }

    }

    public class ByteBuffer : Buffer<byte>
    {
        public ByteBuffer(int buffSize)
            : base(buffSize) { }

        public ByteBuffer(byte[] Outer, int Offset, int Len)
            : base(Outer, Offset, Len) { }

        // moves data (byte block) to start of the buffer
        public void Compact()
        {
            if (offset > 0)
            {
                // BlockCopy handles overlapping source and destination correctly within the same
                // array.
                if (lenWritten > 0)
                    Buffer.BlockCopy(data, offset, data, 0, lenWritten);
                offset = 0;
            }
        }

        // adds new data at end of the buffer
        public void AddData(byte[] Outer, int Offset, int Len)
        {
            // There is no room check. If Len is larger than rest, BlockCopy throws. Call Resize
            // first when needed.
            Buffer.BlockCopy(Outer, Offset, data, end, Len);
            lenWritten += Len;
        }

        public void AddData(ByteBuffer buffer)
        {
            AddData(buffer.data, buffer.offset, buffer.lenWritten);
        }

        public void Resize(int newSize)
        {
            if (newSize == size)
                return;
            // Data before offset is also kept, so the limit is end rather than lenWritten.
            if (newSize < end)
                throw new Exception("Impossible to resize the buffer to smaller that current written size");
            byte[] newData = new byte[newSize];
            Buffer.BlockCopy(data, 0, newData, 0, end);
            data = newData;
        }

    }
}
