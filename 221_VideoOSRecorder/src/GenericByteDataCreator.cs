/*
 * Wraps a raw audio package in a 42-byte header and returns the header followed by the data.
 * Fields are written big-endian at fixed offsets: data type at 0 (2 bytes), total length at 2 (4),
 * codec type at 6 (2), sequence number at 8 (2) and Unix-epoch milliseconds at 12 (8). Sample
 * count follows at 20 (4), channels at 24 (1), bits per sample at 25 (1) and sample frequency at
 * 26 (4). Bytes 10 to 11 and 30 to 41 stay zero. A value of zero or less, or an unsupported width,
 * writes nothing and leaves the bytes at zero.
 */
using System;

namespace VideoOS.Recorder
{
    internal static class GenericByteDataCreator
    {
        /// <summary>
        /// Literal Epoch
        /// </summary>
        private static readonly DateTime _dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        /// <summary>
        /// Size of header
        /// </summary>
        internal const int GenericByteDataHeaderSize = 42;
        // Header info 
        private const int GenericByteDataHeaderDataType = 32;
        private const int GenericByteDataHeaderCodecType = 1;
        private const int ByteSizeInBytes = 1;
        private const int ShortSizeInBytes = 2;
        private const int IntSizeInBytes = 4;
        private const int LongSizeInBytes = 8;

        internal static byte[] GenerateGenericByteData(int seqNumber, byte[] data, int sampleCount, int channelCount, int BitsPerSample, int sampleFrequency)
        {
            byte[] result = new byte[GenericByteDataHeaderSize];
            for (int i = 0; i < GenericByteDataHeaderSize; i++)
            {
                result[i] = 0;
            }

            PositiveNumericValueToByteArray(result, 0, GenericByteDataHeaderDataType, ShortSizeInBytes, false);
            // The total length counts the header as well, so an 8820-byte package is written as
            // 8862.
            PositiveNumericValueToByteArray(result, 2, GenericByteDataHeaderSize + data.Length, IntSizeInBytes, false);
            PositiveNumericValueToByteArray(result, 6, GenericByteDataHeaderCodecType, ShortSizeInBytes, false);
            // Only the low 16 bits fit, so the sequence number wraps; 65537 (0x10001) is stored as
            // 00 01.
            PositiveNumericValueToByteArray(result, 8, seqNumber, ShortSizeInBytes, false);
            InsertUtcNowAsEpoch(result);
            PositiveNumericValueToByteArray(result, 20, sampleCount, IntSizeInBytes, false);
            PositiveNumericValueToByteArray(result, 24, channelCount, ByteSizeInBytes, false);
            PositiveNumericValueToByteArray(result, 25, BitsPerSample, ByteSizeInBytes, false);
            PositiveNumericValueToByteArray(result, 26, sampleFrequency, IntSizeInBytes, false);
            // 30-42 RESERVED FOR LATER USE

            byte[] genericByteData = new byte[result.Length + data.Length];
            int position = 0;
            Buffer.BlockCopy(result, 0, genericByteData, position, result.Length);
            position += result.Length;
            Buffer.BlockCopy(data, 0, genericByteData, position, data.Length);

            return genericByteData;
        }

        internal static void InsertUtcNowAsEpoch(byte[] genericByteDataOrHeader)
        {
            // Milliseconds since 1970-01-01 UTC, taken when each package is built.
            long epoch = (DateTime.UtcNow - _dt1970).Ticks / TimeSpan.TicksPerMillisecond;
            PositiveNumericValueToByteArray(genericByteDataOrHeader, 12, epoch, LongSizeInBytes, false);
        }

        private static void PositiveNumericValueToByteArray(byte[] genericByteDataHeader, int position, long numValue, int byteLength, bool littleIndian)
        {
            const int bitsPerByte = 8;
            const short highByte = 255;
            // Zero or negative values are skipped, so their bytes keep the zero from
            // initialisation.
            if (numValue > 0)
            {
                // The width must be 1, 2, 4 or 8 bytes and must fit inside the array; otherwise
                // nothing is written.
                if ((byteLength == ByteSizeInBytes || byteLength == ShortSizeInBytes || byteLength == IntSizeInBytes || byteLength == LongSizeInBytes)
                    && (genericByteDataHeader.Length >= position + byteLength)
                    )
                {
                    byte[] localHeaderByteArray = new byte[byteLength];
                    int arrayPointer;
                    for (int pos = 0; pos < byteLength; pos++)
                    {
                        // With littleIndian false, the array fills from the last index backward,
                        // so the most significant byte comes first: 8862 as 4 bytes becomes 00 00
                        // 22 9E.
                        arrayPointer = (littleIndian) ? pos : byteLength - pos - 1;
                        // Takes the low byte each time, then shifts the next byte down.
                        localHeaderByteArray[arrayPointer] = (byte)(numValue & highByte);
                        numValue = numValue >> bitsPerByte;
                    }
                    for (int pos = 0; pos < byteLength; pos++)
                    {
                        genericByteDataHeader[position + pos] = localHeaderByteArray[pos];
                    }
                }
            }
        }
    }
}
