/*
 * Lets callers reverse the byte order of integers and Guids with value.Invert() syntax. Every
 * overload forwards to the matching EndiansInvertor.Invert overload and adds no logic of its own.
 * Its result, including the byte layout used for a Guid, is whatever that method returns.
 */
using System;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// The byte order inversions of EndiansInvertor (095) as extension methods (BinaryFrameInvertor).
    /// </summary>
    public static class EndiansInvertorExtensions
    {
        public static Int64 Invert(this Int64 value) => EndiansInvertor.Invert(value);

        public static UInt64 Invert(this UInt64 value) => EndiansInvertor.Invert(value);

        public static int Invert(this int value) => EndiansInvertor.Invert(value);

        public static UInt32 Invert(this UInt32 value) => EndiansInvertor.Invert(value);

        public static Int16 Invert(this Int16 value) => EndiansInvertor.Invert(value);

        public static UInt16 Invert(this UInt16 value) => EndiansInvertor.Invert(value);

        public static Guid Invert(this Guid value) => EndiansInvertor.Invert(value);
    }
}
