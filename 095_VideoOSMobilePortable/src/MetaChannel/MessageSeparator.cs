using System;

namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Used for processing string/packet stream and separating messages from itp stream
    /// separator size is fixed, not dependent from data, for a faster processing
    /// </summary>
    public class MessageSeparator
    {

        public int MessagesCount { get; private set; }

        public delegate bool IsSeparator(byte[] data, int offset);

        public delegate ErrorCodes OnMessage(byte[] data, int offset, int length);


        public OnMessage MessageEvent { get; set; }
        private readonly IsSeparator _isSeparator;
        /// <summary>
        /// Fixed length, so a separator cannot span a variable number of bytes.
        /// </summary>
        private readonly int _separatorLen;


        public MessageSeparator(IsSeparator isSeparatorFunc, int separatorLen)
        {
            _isSeparator = isSeparatorFunc;
            _separatorLen = separatorLen;
        }

        /// <summary>
        /// Calls MessageEvent for each non-empty message that ends in a separator. On return,
        /// offset and length point at the bytes not yet consumed. Only the last callback's result
        /// code is returned.
        /// </summary>
        public ErrorCodes ProcessBuffer(byte[] data, ref int offset, ref int length, bool isEndOfStream)
        {
            ErrorCodes resultCode = ErrorCodes.Ok;
            int prevOffset = 0;
            if (!isEndOfStream)
            {
                // Stops _separatorLen bytes before the end, so a separator that is only partly
                // received stays in the tail. For example, with a length of 5 and a 2-byte
                // separator, i runs from 0 to 3.
                for (int i = 0; i <= length - _separatorLen; i++) // not all bytes, just one packet is enough
                {
                    if (_isSeparator(data, offset + i))
                    {
                        int messageLength = i - prevOffset;

                        // Back-to-back separators would give empty messages, which are skipped.
                        if (messageLength > 0)
                        {
                            // Throws if MessageEvent has not been set.
                            resultCode = MessageEvent(data, offset + prevOffset, messageLength);

                            MessagesCount++;
                        }

                        prevOffset = i + _separatorLen;

                        // to not be called twice for intermix of separators
                        i += _separatorLen - 1;
                    }
                }
            }
            else if (0 < length)
            {
                // last notification that should contain all data available
                resultCode = MessageEvent(data, offset + prevOffset, length);

                MessagesCount++;
            }
            
            // move to new position and new length (remaining separator length that has not been received yet)
            offset = offset + prevOffset;
            length = length - prevOffset;

            return resultCode;
        }

        public ErrorCodes ProcessBuffer(ByteBuffer tBuffer, bool isEndOfStream)
        {
            // Updates the buffer's offset and written length in place.
            return ProcessBuffer(tBuffer.data, ref tBuffer.offset, ref tBuffer.lenWritten, isEndOfStream);
        }

        public void CompactBuffer(ByteBuffer tBuffer)
        {
            tBuffer.Compact();
        }

        public void CompactBuffer(byte[] data, ref int offset, ref int length)
        {
            ByteBuffer buff = new ByteBuffer(data, offset, length);
            CompactBuffer(buff);
            // Compact resets offset to 0 and keeps the length, so the caller's array now starts
            // with the unconsumed data.
            offset = buff.offset;
            length = buff.lenWritten;
        }

    }

    /// <summary>
    /// String R N
    /// </summary>
    public class MessageSeparatorRN : MessageSeparator
    {
        static bool CheckSeparator(byte[] data, int offset)
        {
            return (data[offset] == _separatorR) && (data[offset + 1] == _separatorN);
        }

        // moved inside the class - needs to be initialized first, because is used in the parrent ctr
        static private readonly int _separatorLen = 2;
        static private readonly byte _separatorR = Convert.ToByte('\r');
        static private readonly byte _separatorN = Convert.ToByte('\n');

        public MessageSeparatorRN()
            : base(CheckSeparator, _separatorLen)
        {
        }
    }

    /// <summary>
    /// String R N R N
    /// </summary>
    public class MessageSeparatorRNRN : MessageSeparator
    {
        /// <summary>
        /// Reads up to offset + 3. ProcessBuffer's loop bound keeps this within the received
        /// length.
        /// </summary>
        static bool CheckSeparator(byte[] data, int offset) 
        {
            return (data[offset] == _separatorR) && (data[offset + 1] == _separatorN) &&
                (data[offset + 2] == _separatorR) && (data[offset + 3] == _separatorN);
        }

        // moved inside the class - needs to be initialized first, because is used in the parrent ctr
        static private readonly int _separatorLen = 4; 
        static private readonly byte _separatorR = Convert.ToByte('\r');
        static private readonly byte _separatorN = Convert.ToByte('\n');

        public MessageSeparatorRNRN()
            : base(CheckSeparator, _separatorLen)
        {
        }
    }

}
