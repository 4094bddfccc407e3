using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;
using System.Linq;

namespace VideoOS.Mobile.Portable.VideoChannel
{
    /// <summary>
    /// Class containing the implementation of the structure operations shared between two modules
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1620:ElementDocumentationMustMeetDocumentationRequirements", Justification = "Do not need to document internal structures.")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1629:DocumentationTextMustEndWithAPeriod", Justification = "Do not need to document internal structures.")]
    public class BinaryFrameHeaderImplementer : IBinaryStructHelper
    {
        /// <summary>
        /// Private constructor
        /// </summary>
        private BinaryFrameHeaderImplementer()
        {
        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static BinaryFrameHeaderImplementer Instance { get; } = new BinaryFrameHeaderImplementer();

        /// <summary>
        /// Reads a structure from the given buffer
        /// </summary>
        /// <typeparam name="T">Structure type</typeparam>
        /// <param name="buffer">Source buffer</param>
        /// <returns>The structure read</returns>
        public T ReadStruct<T>(byte[] buffer)
        {
            // A header on the wire can be shorter than the marshalled structure, which is padded
            // to its alignment (MainHeader: 36 bytes, 40 marshalled); the missing tail reads as zero.
            if (buffer.Count() < Marshal.SizeOf(typeof(T)))
            {
                System.Array.Resize(ref buffer, Marshal.SizeOf(typeof(T)));
            }
            // The buffer is pinned so that the garbage collector cannot move it while the
            // unmanaged copy reads from its address.
            var handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            var stuff = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            // The handle is freed without try/finally, so an exception from PtrToStructure leaves
            // the buffer pinned.
            handle.Free();
            return stuff;
        }

        /// <summary>
        /// Writes a structure into a new byte array
        /// </summary>
        /// <typeparam name="T">Structure type</typeparam>
        /// <param name="tObject">Structure to write</param>
        /// <param name="sizeOfT">Size of the structure</param>
        /// <returns>The bytes of the structure</returns>
        public byte[] WriteStruct<T>(T tObject, int sizeOfT)
        {
            // The buffer is sized from the marshalled size of T, then cut to sizeOfT below.
            var buff = new byte[Marshal.SizeOf(typeof(T))];

            // The buffer was just allocated at this exact size, so this check never fails.
            if (buff.Count() != Marshal.SizeOf(typeof(T)))
            {
                Logger.Instance.Log(LogContent.Error, "BinaryFrameHeaderImplementer.WriteStruct<T>", "Different size of the output array", null);
            }

            var handle = GCHandle.Alloc(buff, GCHandleType.Pinned);
            // Passing true for fDeleteOld frees any old unmanaged contents at the target first. On
            // a freshly zeroed array this only matters for marshalled reference fields.
            Marshal.StructureToPtr(tObject, handle.AddrOfPinnedObject(), true);
            handle.Free();
            // The wire size drops the alignment padding at the end of the marshalled structure.
            if (sizeOfT > 0 && sizeOfT < buff.Length)
            {
                System.Array.Resize(ref buff, sizeOfT);
            }
            return buff;
        }
    }
}
