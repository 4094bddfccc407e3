/*
 * Converts between raw byte buffers and marshalled structs for a binary video frame header, and
 * describes that header's layout. ReadStruct pins the buffer and marshals it into a struct.
 * ByteArrToStructure and ByteArrToStructureR do the same from a start index inside a larger
 * buffer. WriteStruct marshals a struct back into a new byte array, optionally running a
 * caller-supplied Inverter on it first. The nested enums hold flag bits and byte offsets, where
 * each member is the previous one plus that field's width, so each TotalSize is the block's byte
 * length.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.VideoChannel
{
    public class BinaryFrameHeaderHelper
    {
        public enum HeaderExtensionFlags
        {
            OnlyHeader = 0x00,
            Sizes = 0x01,
            LiveEvents = 0x02,
            PlaybackEvents = 0x04,
            NativeData = 0x08,
            MotionData = 0x10,
            

            /// <summary>
            /// This is 0x0F, so MotionData (0x10) is not part of All.
            /// </summary>
            All = Sizes | LiveEvents | PlaybackEvents | NativeData,
        }

        public enum NativeHeaderExtensionFlags
        {
            OnlyHeader = 0x00,
            NativePlaybackSync = 0x01,
            NativePlaybackSeq = 0x02,
            PrivacyMask = 0x04,
            Signature = 0x08,

            All = NativePlaybackSync | NativePlaybackSeq | PrivacyMask | Signature,
        }

        /// <summary>
        /// Only this enum carries [Flags], although the other flag enums also use single-bit values
        /// combined with |.
        /// </summary>
        [Flags]
        public enum ExtStringStateFlags
        {
            None = 0x00,
            Changed = 0x01,
            Empty   = 0x02,
        }

        // read struct
        public static T ReadStruct<T>(byte[] buffer)
        {
            // A short buffer is logged and gives default(T) instead of throwing, so callers get a
            // zeroed value they cannot tell from real data.
            if (buffer.Count() < Marshal.SizeOf(typeof(T)))
            {
                Log.Log.Error("BinaryFrameHeaderHelper.ReadStruct<T>", "smaller size of the input array");
                return default(T);
            }

            // Pinning stops the garbage collector from moving the array while its raw address is
            // passed to the marshaller.
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            T result = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return result;

        }

        public delegate void Inverter<T>(ref T item);
        public delegate byte[] Writer<T>(T tObject, Inverter<T> inverter, bool invert);

        // write struct
        public static byte[] WriteStruct<T>(T tObject)
        {
            byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];

            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            Marshal.StructureToPtr(tObject, handle.AddrOfPinnedObject(), true/*fDeleteOld*/);
            handle.Free();

            return buffer;
        }

        // write struct with inverter
        public static byte[] WriteStruct<T>(T tObject, Inverter<T> inverter, bool invert = false)
        {
            // The inverter runs only when invert is true and changes the parameter tObject in
            // place before it is serialized.
            if (invert)
                inverter(ref tObject);

            return WriteStruct<T>(tObject);
        }

        // struct from byte array
        public static int ByteArrToStructure<T>(byte[] buffer, int startIndex, ref T obj) where T : struct
        {
            // The length is not checked here, so Marshal.Copy throws if fewer than rawsize bytes
            // follow startIndex. Returning rawsize lets a caller move its read offset past the
            // struct.
            int rawsize = Marshal.SizeOf(obj);
            IntPtr rawdatas = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(buffer, startIndex, rawdatas, rawsize);
            obj = (T)Marshal.PtrToStructure(rawdatas, obj.GetType());
            Marshal.FreeHGlobal(rawdatas);
            return rawsize;
        }

        public static void ByteArrToStructureR<T>(byte[] buffer, int startIndex, ref T obj) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            // On a short buffer this logs under the ReadStruct tag and returns with obj left
            // unchanged.
            if (buffer.Count() - startIndex < size)
            {
                Log.Log.Error("BinaryFrameHeaderHelper.ReadStruct<T>", "smaller size of the input array");
                return;
            }

            // The slice is copied into its own array so that ReadStruct can pin and read it from
            // offset zero.
            byte[] rgbusbuffer = new byte[size];
            Array.Copy(buffer, startIndex, rgbusbuffer, 0, size);
            obj = ReadStruct<T>(rgbusbuffer);
        }

        /// <summary>
        /// The header fields are 16, 8, 4, 4, 2 and 2 bytes wide, so TotalSize is 36.
        /// </summary>
        public enum HeaderBytesOffset
        {
            VideoID = 0,
            TimeStamp = VideoID + 16,
            FrameCount = TimeStamp + 8,
            FrameSize = FrameCount + 4,
            HeaderSize = FrameSize + 4,
            HdrExtFlags = HeaderSize + 2,
            TotalSize = HdrExtFlags + 2,
        }

        /// <summary>
        /// Twelve 4-byte fields make TotalSize 48.
        /// </summary>
        public enum HeaderExtSizesBytesOffset
        {
            SrcStrideX = 0,
            SrcStrideY = SrcStrideX + 4,
            SrcLeft = SrcStrideY + 4,
            SrcTop = SrcLeft + 4,
            SrcRight = SrcTop + 4,
            SrcBottom = SrcRight + 4,
            DestStrideX = SrcBottom + 4,
            DestStrideY = DestStrideX + 4,
            ResamplingTag = DestStrideY + 4,
            Reserved0 = ResamplingTag + 4,
            Reserved1 = Reserved0 + 4,
            Reserved2 = Reserved1 + 4,
            TotalSize = Reserved2 + 4,
        }

        /// <summary>
        /// Two 4-byte flag words make TotalSize 8.
        /// </summary>
        public enum HeaderExtLiveEventsBytesOffset
        {
            CurrentFlags = 0,
            ChangedFlags = CurrentFlags+4,
            TotalSize = ChangedFlags + 4,
        }

        public enum HeaderExtPlaybackEventsBytesOffset
        {
            CurrentFlags = 0,
            ChangedFlags = CurrentFlags + 4,
            TotalSize = ChangedFlags + 4,
        }

        public enum HeaderExtNativeOffset
        {
            HeaderSize = 0,
            ExtensionFlags = HeaderSize + 4,
            TotalSize = ExtensionFlags + 4,
        }

        public enum HeaderExtMotionOffset
        {
            HeaderSize = 0,
            MotionAmmount = HeaderSize + 4,
            TotalSize = MotionAmmount + 4,
        }

        /// <summary>
        /// This enum has no TotalSize, and Data starts at byte 8, after the 4-byte State and 4-byte
        /// Length.
        /// </summary>
        public enum NativeStringBytesOffset
        {
            State  = 0,
            Length = State + 4,
            Data   = Length + 4,
        }

        /// <summary>
        /// Two 8-byte timestamps make TotalSize 16.
        /// </summary>
        public enum NativePlaybackSyncBytesOffset
        {
            PreviousSyncTimeStamp = 0,
            NextSyncTimeStamp     = PreviousSyncTimeStamp + 8,
            TotalSize             = NextSyncTimeStamp + 8,
        }

        /// <summary>
        /// An 8-byte SequenceId plus a 2-byte NasMotion make TotalSize 10.
        /// </summary>
        public enum NativePlaybackSeqBytesOffset
        {
            SequenceId = 0,
            NasMotion = SequenceId + 8,
            TotalSize = NasMotion + 2,
        }
    }
}
