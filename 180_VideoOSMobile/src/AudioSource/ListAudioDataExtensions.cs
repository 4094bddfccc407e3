/*
 * Treats a List<AudioData> as a queue of bytes. TotalCount adds up the content lengths of all
 * chunks. ExtractBytes removes a given number of bytes from the front of the list and splits the
 * first chunk whose bytes are only partly taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.AudioSource
{
    public static class ListAudioDataExtensions
    {
        /// <summary>
        /// A null list counts as zero bytes.
        /// </summary>
        public static int TotalCount(this List<AudioData> datas)
        {
            if (datas == null)
            {
                return 0;
            }

            int result = 0;

            foreach (var item in datas)
            {
                result+= item.Content.Length;
            }

            return result;
        }

        public static byte[] ExtractBytes(this List<AudioData> datas, int dataLen)
        {
            // A length of zero or less gives null, not an empty array.
            if (dataLen <= 0)
            {
                return null;
            }

            byte[] result = new byte[dataLen];
            int copiedBytesLen = 0;

            // If the list runs out before dataLen bytes are copied, the rest of result stays zero.
            while (copiedBytesLen < dataLen && datas.Any())
            {
                var item = datas[0];
                datas.RemoveAt(0);

                int waitingToCopy = dataLen - copiedBytesLen;
                int avaiableUncopiedLen = item.Content.Length;

                int minLenToCopy = Math.Min(waitingToCopy, avaiableUncopiedLen);

                Buffer.BlockCopy(item.Content, 0, result, copiedBytesLen, minLenToCopy);

                copiedBytesLen += minLenToCopy;

                int remainsLen = avaiableUncopiedLen - minLenToCopy;

                // Example: dataLen 10 with chunks of 6 and 8 bytes. The 6-byte chunk is used up, 4
                // bytes come from the second chunk, and that chunk's last 4 bytes are put back at
                // the front as the same AudioData with trimmed Content, which ends the loop.
                if (remainsLen > 0)
                {
                    byte[] newItem= new byte[remainsLen];

                    Buffer.BlockCopy(item.Content, item.Content.Length - remainsLen, newItem, 0, remainsLen);

                    item.Content = newItem;

                    datas.Insert(0, item);

                    break;
                }
            }
            
            return result;
        }
    }
}
