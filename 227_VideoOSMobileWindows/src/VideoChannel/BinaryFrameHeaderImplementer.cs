using System;
using System.Linq;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.Portable.Log;
using System.Runtime.InteropServices;

namespace VideoOS.Mobile.Windows.VideoChannel
{
    public class BinaryFrameHeaderImplementer : IBinaryStructHelper
    {
        public static BinaryFrameHeaderImplementer Instance = new BinaryFrameHeaderImplementer();

        private BinaryFrameHeaderImplementer()
        {
        }
        public T ReadStruct<T>(byte[] buffer)
        {
            // A header on the wire can be shorter than the marshalled structure, which is padded
            // to its alignment; the missing tail reads as zero.
            if (buffer.Count() < Marshal.SizeOf(typeof(T)))
            {
                Array.Resize(ref buffer, Marshal.SizeOf(typeof(T)));
            }

            // The array is pinned so the garbage collector cannot move it while its address is
            // read.
            GCHandle dataHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            T retObject = (T)Marshal.PtrToStructure(dataHandle.AddrOfPinnedObject(), typeof(T));
            dataHandle.Free();
            return retObject;
        }

        public byte[] WriteStruct<T>(T tObject, int sizeOfT)
        {
            // The marshalled size of T, cut to sizeOfT below; this size check never fails.
            byte[] data = new byte[Marshal.SizeOf(typeof(T))];
            if (data.Count() != Marshal.SizeOf(typeof(T)))
            {
                Logger.Instance.Log(LogContent.Error, "BinaryFrameHeaderImplementer.WriteStruct<T>", "Different size of the output array");
            }
            GCHandle dataHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
            // Passing true frees any unmanaged fields already at the target; on a freshly zeroed
            // array those are null.
            Marshal.StructureToPtr(tObject, dataHandle.AddrOfPinnedObject(), true);
            dataHandle.Free();
            // The wire size drops the alignment padding at the end of the marshalled structure.
            if (sizeOfT > 0 && sizeOfT < data.Length)
            {
                Array.Resize(ref data, sizeOfT);
            }
            return data;
        }
    }
}
