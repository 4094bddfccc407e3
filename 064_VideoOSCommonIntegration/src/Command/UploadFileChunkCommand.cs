/*
 * Carries one chunk of a file upload as a serializable command: the transfer id, the chunk bytes,
 * the chunk's byte offset, the file's total size and a whole-file checksum. Receivers handle it
 * through a visitor, either synchronously or asynchronously.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public class UploadFileChunkCommand : CommonCommandBase
    {
        [DataMember] public Guid TransferId { get; private set; }

        [DataMember] private byte[] _chunkBuffer;

        /// <summary>
        /// Wraps the array passed to the constructor as a read-only view; a null array throws here
        /// when read.
        /// </summary>
        public ReadOnlyCollection<byte> ChunkBuffer => new ReadOnlyCollection<byte>(_chunkBuffer);

        [DataMember] private byte[] _fileChecksum;

        /// <summary>
        /// Comes from the whole-file checksum, so every chunk of the same file gives the same id.
        /// </summary>
        public string PermanentId => UploadCommandsCommon.GetPermanentIdFromHash(_fileChecksum);

        [DataMember] public int OffsetInBytes { get; private set; }

        [DataMember] public long TotalSizeInBytes { get; private set; }

        public ReadOnlyCollection<byte> FileChecksum => new ReadOnlyCollection<byte>(_fileChecksum);

        public UploadFileChunkCommand(Guid transferId, byte[] chunkBuffer, int offsetInBytes, long totalSizeInBytes,
            byte[] fileChecksum)
        {
            TransferId = transferId;
            _chunkBuffer = chunkBuffer;
            OffsetInBytes = offsetInBytes;
            TotalSizeInBytes = totalSizeInBytes;
            _fileChecksum = fileChecksum;
        }

        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));

            // Calls the visitor's overload for this command type.
            visitor.Visit(this);
        }

        public override async System.Threading.Tasks.Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));

            await visitor.Visit(this);
        }
    }
}
