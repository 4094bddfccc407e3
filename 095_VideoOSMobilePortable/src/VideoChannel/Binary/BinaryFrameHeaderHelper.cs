using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    /// <summary>
    /// Reads and writes the binary frame header structs through a platform implementer, and names
    /// the bits of the location and stream-info extensions.
    /// </summary>
    public class BinaryFrameHeaderHelper
    {
        /// <summary>
        /// Single shared instance; the private constructor stops others from being created.
        /// </summary>
        public static BinaryFrameHeaderHelper Instance { get; } = new BinaryFrameHeaderHelper();

        private BinaryFrameHeaderHelper()
        {
            Implementer = BinaryFrameHeaderImplementer.Instance;
        }

        /// <summary>
        /// The platform code that converts between structs and bytes; a platform may set its own.
        /// </summary>
        public IBinaryStructHelper Implementer { private get; set; }

        public delegate void Inverter<T>(ref T item);

        public T ReadStruct<T>(byte[] buffer)
        {
            return Implementer.ReadStruct<T>(buffer);
        }

        /// <summary>
        /// With invert set, a copy of the struct is turned to the other byte order before it is
        /// written; the caller's struct is left as it was.
        /// </summary>
        public byte[] WriteStruct<T>(T tObject, int sizeOfT, Inverter<T> inverter, bool invert = false)
        {
            if (invert)
                inverter(ref tObject);
            return Implementer.WriteStruct(tObject, sizeOfT);
        }

        /// <summary>
        /// Bits of HeaderExtensionLocationInfo.Fields, one per value field in the struct's order.
        /// </summary>
        [Flags]
        public enum LocationMembersFlags : uint
        {
            Longitude = 0x01,
            Latitude = 0x02,
            Altitude = 0x04,
            HorizontalAccuracy = 0x08,
            VerticalAccuracy = 0x10,
            Speed = 0x20,
            Azimuth = 0x40,
        }

        /// <summary>
        /// Value of HeaderExtensionLocationInfo.Source.
        /// </summary>
        public enum LocationSourceFlags : uint
        {
            Unknown = 0,
        }

        /// <summary>
        /// Bits of HeaderExtensionStreamInfo.Fields, one per value field in the struct's order.
        /// </summary>
        [Flags]
        public enum StreamInfoFieldsFlags : uint
        {
            TimeBetweenFrames = 0x01,
            DataType = 0x02,
            Flags = 0x04,
            Profile = 0x08,
            Level = 0x10,
            FramesCount = 0x80,
        }
    }
}
