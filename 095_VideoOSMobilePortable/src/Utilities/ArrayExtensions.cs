using System;

namespace VideoOS.Mobile.Portable.Utilities
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// A copy of length elements starting at index.
        /// </summary>
        public static T[] SubArray<T>(this T[] data, int index, int length)
        {
            var result = new T[length];
            Array.Copy(data, index, result, 0, length);
            return result;
        }
    }
}
