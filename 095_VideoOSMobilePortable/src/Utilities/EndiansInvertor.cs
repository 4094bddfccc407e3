/*
 * Reverses the byte order of 16-, 32- and 64-bit integers and of a Guid's first three fields; each
 * integer overload moves every byte to its mirrored position with shifts and masks.
 */
using System;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class EndiansInvertor
    {
        public static Int64 Invert(Int64 value)
        {
#pragma warning disable 675
            // Shift binds tighter than & and & tighter than |, so each term is the shifted value
            // masked to one byte: 0x0102030405060708 becomes 0x0807060504030201. The top byte is
            // shifted as UInt64 so no sign bits fill in, and the last term needs no mask because
            // the left shift drops the rest; the UInt64 overload below is the same without casts.
            return (Int64) ((UInt64) value >> 8 * 7) |
                   value >> 8 * 5 & 0x000000000000FF00 |
                   value >> 8 * 3 & 0x0000000000FF0000 |
                   value >> 8 * 1 & 0x00000000FF000000 |
                   value << 8 * 1 & 0x000000FF00000000 |
                   value << 8 * 3 & 0x0000FF0000000000 |
                   value << 8 * 5 & 0x00FF000000000000 |
                   value << 8 * 7;
#pragma warning restore 675
        }

        public static UInt64 Invert(UInt64 value)
        {
#pragma warning disable 675
            return value >> 8 * 7 |
                   value >> 8 * 5 & 0x000000000000FF00 |
                   value >> 8 * 3 & 0x0000000000FF0000 |
                   value >> 8 * 1 & 0x00000000FF000000 |
                   value << 8 * 1 & 0x000000FF00000000 |
                   value << 8 * 3 & 0x0000FF0000000000 |
                   value << 8 * 5 & 0x00FF000000000000 |
                   value << 8 * 7;
#pragma warning restore 675
        }

        public static int Invert(int value)
        {
#pragma warning disable 675
            // Same pattern over four bytes: 0x11223344 becomes 0x44332211; the unsigned cast keeps
            // a negative value's sign bits out of the low byte.
            return (int) ((UInt32) value >> 8 * 3) |
                   value >> 8 * 1 & 0x0000FF00 |
                   value << 8 * 1 & 0x00FF0000 |
                   value << 8 * 3;
#pragma warning restore 675
        }

        public static UInt32 Invert(UInt32 value)
        {
#pragma warning disable 675
            return value >> 8 * 3 |
                   value >> 8 * 1 & 0x0000FF00 |
                   value << 8 * 1 & 0x00FF0000 |
                   value << 8 * 3;
#pragma warning restore 675
        }

        public static Int16 Invert(Int16 value)
        {
#pragma warning disable 675
            // The operand is promoted to int; the 0x00FF mask strips sign bits from the right
            // shift and the cast drops bits above 16, so 0x1234 becomes 0x3412.
            return (Int16) (value >> 8 * 1 & 0x00FF |
                            value << 8 * 1);
#pragma warning restore 675
        }

        public static UInt16 Invert(UInt16 value)
        {
#pragma warning disable 675
            return (UInt16) (value >> 8 * 1 |
                             value << 8 * 1);
#pragma warning restore 675
        }

        public static Guid Invert(Guid value)
        {
            // Guid.ToByteArray stores the first 4-, 2- and 2-byte fields little-endian; swapping
            // bytes 0-3, 4-5 and 6-7 reverses those fields while bytes 8-15 keep their order.
            var ret = value.ToByteArray();
            var temp = ret[0];
            ret[0] = ret[3];
            ret[3] = temp;
            temp = ret[1];
            ret[1] = ret[2];
            ret[2] = temp;
            temp = ret[4];
            ret[4] = ret[5];
            ret[5] = temp;
            temp = ret[6];
            ret[6] = ret[7];
            ret[7] = temp;
            return new Guid(ret);
        }
    }
}
