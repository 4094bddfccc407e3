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

        public delegate byte[] Writer<T>(T tObject, int sizeOfT, Inverter<T> inverter, bool invert);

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
        /// Reads a struct of sizeOfT bytes that starts at startIndex; returns the number of bytes
        /// read, so the caller can move on to the next part of the frame header.
        /// </summary>
        public int ByteArrToStructure<T>(byte[] buffer, int startIndex, ref T obj, int sizeOfT)
        {
            var bytes = new byte[sizeOfT];
            Array.Copy(buffer, startIndex, bytes, 0, sizeOfT);
            obj = ReadStruct<T>(bytes);
            return sizeOfT;
        }

        /// <summary>
        /// Reads a native string extension (State, Length, then Length bytes of data), the layout
        /// that BinaryFrameGenerator.ToByteArr writes; returns the number of bytes read.
        /// </summary>
        public static int ExtractFromByteArrCount(byte[] buffer, int startIndex, ref HeaderExtensionNativeString obj, bool networkByteOrder)
        {
            obj.State = BitConverter.ToUInt32(buffer, startIndex);
            obj.Length = BitConverter.ToUInt32(buffer, startIndex + 4);
            if (networkByteOrder)
                BinaryFrameInvertor.Invert(ref obj);
            obj.Data = new byte[obj.Length];
            Array.Copy(buffer, startIndex + 8, obj.Data, 0, (int)obj.Length);
            return 8 + (int)obj.Length;
        }

        /// <summary>
        /// Bits of MainHeader.HeaderExtensionFlags: which extensions follow the main header.
        /// </summary>
        [Flags]
        public enum HeaderExtensionFlags : ushort
        {
            SIZE = 0x01,
            LIVEEVT = 0x02,
            PLAYEVT = 0x04,
            NATIVE = 0x08,
            PLAYINFO = 0x20,
            STREAM = 0x40,
            CAROUSEL = 0x80,
            LOCATION = 0x100,
            DYNAMIC = 0x200,
        }

        /// <summary>
        /// Bits of HeaderExtensionNative.NativeDataExtensionFlags: which native parts follow it.
        /// </summary>
        [Flags]
        public enum NativeHeaderExtensionFlags : uint
        {
            PLAYBACK_SYNC = 0x01,
            MOTIONSEQ = 0x02,
            PRIVACYMSK = 0x04,
            GOV_SIGNATURE = 0x08,
        }

        /// <summary>
        /// Value of HeaderExtensionDynamicInfo.DataType.
        /// </summary>
        public enum DynamicTypes : uint
        {
            Location = 1,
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
