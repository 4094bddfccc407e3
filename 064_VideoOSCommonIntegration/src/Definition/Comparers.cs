using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Comparer for DeviceHwid sorting based on the standard device sorting
    /// </summary>
    public class DeviceHwidComparer : IComparer<DeviceHwid>, IComparer<string>
    {
        /// <summary>
        /// Compares two instances of DeviceHwid.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>Integer less that 0 if x is less than y, 0 if x is equal to y or an integer great that 0 if x is greater than y</returns>
        public int Compare(DeviceHwid x, DeviceHwid y)
        {
            // Nulls sort first: two nulls are equal, and a null is less than any instance.
            if (x == null && y == null) return 0;
            if (y == null) return 1;
            if (x == null) return -1;

            // The sort uses the fixed position from DeviceTypeToSortOrder, not the numeric enum
            // value. A type outside that mapping makes the comparison throw ArgumentException.
            int xTypeSort = DeviceTypeComparer.DeviceTypeToSortOrder(x.Type);
            int yTypeSort = DeviceTypeComparer.DeviceTypeToSortOrder(y.Type);
            int compTypeSort = xTypeSort.CompareTo(yTypeSort);
            // Devices of the same type are ordered by ascending index. For example, Camera 2 sorts
            // before Camera 10, and any Camera sorts before AudioInput 0.
            if (compTypeSort == 0)
                compTypeSort = x.Index.CompareTo(y.Index);

            return compTypeSort;
        }

        /// <summary>
        /// Compares two instances of DeviceHwid with a string representation.
        /// </summary>
        /// <param name="x">String representation of a DeviceHwid.</param>
        /// <param name="y">String representation of a DeviceHwid.</param>
        /// <returns>Integer less that 0 if x is less than y, 0 if x is equal to y or an integer great that 0 if x is greater than y</returns>
        /// <remarks>
        /// If the string representation of one of the parameters are in a invalid format, then all exceptions thrown by the DeviceHwid object is 
        /// propagated to the calling code. Use this method carefully.
        /// </remarks>
        public int Compare(string x, string y)
        {
            // Each string is parsed in full before comparing. A null string throws
            // ArgumentNullException, and a malformed string throws the parsing exceptions, so this
            // overload is not null-tolerant the way the DeviceHwid overload is.
            var xHwid = new DeviceHwid(x);
            var yHwid = new DeviceHwid(y);
            return Compare(xHwid, yHwid);
        }
    }

    /// <summary>
    /// Comparer for DeviceTypeEnum sorting based on the standard device sorting
    /// </summary>
    public class DeviceTypeComparer : IComparer<DeviceTypeEnum>
    {
        /// <summary>
        /// Compares two instances of DeviceTypeEnum.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>Integer less that 0 if x is less than y, 0 if x is equal to y or an integer great that 0 if x is greater than y</returns>
        public int Compare(DeviceTypeEnum x, DeviceTypeEnum y)
        {
            int xTypeSort = DeviceTypeToSortOrder(x);
            int yTypeSort = DeviceTypeToSortOrder(y);
            return xTypeSort.CompareTo(yTypeSort);
        }

        /// <summary>
        /// Maps a device type to its position in the standard sort order, which is used instead of the enum value.
        /// Throws an ArgumentException for device types that have no sort order.
        /// </summary>
        internal static int DeviceTypeToSortOrder(DeviceTypeEnum deviceTypeEnum)
        {
            // The order runs Camera, AudioInput, AudioOutput, Metadata, Input, Output. Adding a
            // device type means adding a case here, or both comparers will throw for it.
            switch (deviceTypeEnum)
            {
                case DeviceTypeEnum.Camera: return 0;
                case DeviceTypeEnum.AudioInput: return 1;
                case DeviceTypeEnum.AudioOutput: return 2;
                case DeviceTypeEnum.Metadata: return 3;
                case DeviceTypeEnum.Input: return 4;
                case DeviceTypeEnum.Output: return 5;
            }
            // Any unmapped type, including values cast from unknown integers, ends up here.
            throw new ArgumentException("DeviceTypeToSortOrder", "deviceTypeEnum");
        }
    }
}
