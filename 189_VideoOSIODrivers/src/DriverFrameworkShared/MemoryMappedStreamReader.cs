using System.IO.MemoryMappedFiles;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers.DriverFrameworkShared
{
    /// <summary>
    /// Reads a frame that the driver framework process left in a named memory-mapped file.
    /// </summary>
    public interface IMemoryStreamReader
    {
        ReadOnlySharedBuffer Read(string memoryMappedFileId, long length);
    }

    public class MemoryMappedStreamReader : IMemoryStreamReader
    {
        public ReadOnlySharedBuffer Read(string memoryMappedFileId, long length)
        {
            var data = new byte[length];
            using (var file = MemoryMappedFile.OpenExisting(memoryMappedFileId, MemoryMappedFileRights.Read))
            using (var view = file.CreateViewAccessor(0, length, MemoryMappedFileAccess.Read))
            {
                view.ReadArray(0, data, 0, data.Length);
            }
            return new ReadOnlySharedBuffer(data);
        }
    }
}
