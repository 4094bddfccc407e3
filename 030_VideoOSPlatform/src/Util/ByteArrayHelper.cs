/*
 * Concatenates byte arrays and converts between byte arrays and int arrays, using one or two bytes
 * per int. The overloads that take both arrays validate available space with
 * CheckByteToIntInputParameters before writing. The allocating overloads size a fresh target and
 * delegate to them. Two-byte values go through BitConverter in machine byte order as Int16, and
 * any other width throws NotImplementedException after validation.
 */
using System;
using System.Linq;

namespace VideoOS.Platform.Util
{
    /// <summary/>
    public static class ByteArrayHelper
    {
        /// <summary/>
        public static byte[] Combine(params byte[][] arrays)
        {
            // Sizes the result exactly; with no arguments it is empty. Example: {1,2} and {3} give
            // length 3, and the second array is copied at offset 2.
            byte[] rv = new byte[arrays.Sum(x => x.Length)];
            int offset = 0;
            foreach (byte[] array in arrays)
            {
                Buffer.BlockCopy(array, 0, rv, offset, array.Length);
                offset += array.Length;
            }

            return rv;
        }

        /// <summary/>
        public static void ByteArrayToIntArray(byte[] byteArray, int startIndexByteArray, int[] intArray, int startIndexIntArray, int intCounts, int bytesPerInt)
        {
            // Validation comes first, so too small an array throws before anything in the target
            // is written.
            CheckByteToIntInputParameters(byteArray, startIndexByteArray, intArray, startIndexIntArray, intCounts, bytesPerInt);
            if (bytesPerInt == 1)
            {
                for (int i = 0; i < intCounts; i++)
                {
                    // Single bytes widen unsigned, so 0xFF becomes 255.
                    intArray[startIndexIntArray + i] = byteArray[startIndexByteArray + i];
                }
            }
            else if (bytesPerInt == 2)
            {
                for (int i = 0; i < intCounts; i++)
                {
                    // Reads in machine byte order and sign-extends; bytes 0xFF,0xFF give -1.
                    intArray[startIndexIntArray + i] = BitConverter.ToInt16(byteArray, startIndexByteArray + (i * 2));
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary/>
        private static void CheckByteToIntInputParameters(byte[] byteArray, int startIndexByteArray, int[] intArray, int startIndexIntArray, int intCounts, int bytesPerInt)
        {
            // The byte side needs intCounts*bytesPerInt bytes from its start. Example: 3 two-byte
            // ints from index 4 need 6 bytes, so a 9-byte array with 5 left throws.
            int expected = intCounts*bytesPerInt;
            int arraySpace = byteArray.Length - startIndexByteArray;
            if (expected > arraySpace)
            {
                throw new InvalidParameterDRARIVELException("Expected byte array size is less than required");
            }
            expected = intCounts;
            arraySpace = intArray.Length - startIndexIntArray;
            if (expected > arraySpace)
            {
                throw new InvalidParameterDRARIVELException("Expected int array size is less than required");
            }
        }

        /// <summary/>
        public static int[] ByteArrayToIntArray(byte[] byteArray, int startIndex, int intCounts, int bytesPerInt)
        {
            // The result holds exactly intCounts, so starting at index 0 always passes the
            // int-side check.
            int[] result = new int[intCounts];
            ByteArrayToIntArray(byteArray, startIndex, result, 0, intCounts, bytesPerInt);
            return result;
        }

        /// <summary/>
        public static void IntArrayToByteArray(int[] intArray, int startIndexIntArray, byte[] byteArray, int startIndexByteArray, int intCounts, int bytesPerInt)
        {
            CheckByteToIntInputParameters(byteArray, startIndexByteArray, intArray, startIndexIntArray, intCounts, bytesPerInt);
            if (bytesPerInt == 1)
            {
                for (int i = 0; i < intCounts; i++)
                {
                    // The cast keeps only the low 8 bits, so 300 is stored as 44.
                    byteArray[startIndexByteArray + i] = (byte)intArray[startIndexIntArray + i];
                }
            }
            else if (bytesPerInt == 2)
            {
                for (int i = 0; i < intCounts; i++)
                {
                    // The Int16 cast keeps the low 16 bits, so 70000 becomes 4464. The byte order
                    // matches ToInt16 on the same machine, so values in Int16 range round-trip.
                    byte[] val = BitConverter.GetBytes((Int16) intArray[startIndexIntArray + i]);
                    byteArray[startIndexByteArray + (i * 2)] = val[0];
                    byteArray[startIndexByteArray + (i * 2) + 1] = val[1];
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary/>
        public static byte[] IntArrayToByteArray(int[] intArray, int startIndexIntArray, int intCounts, int bytesPerInt)
        {
            // Allocates exactly intCounts*bytesPerInt bytes, so the byte-side check always passes.
            byte[] result = new byte[intCounts * bytesPerInt];
            IntArrayToByteArray(intArray, startIndexIntArray, result, 0, intCounts, bytesPerInt);
            return result;
        }
    }
}
