namespace VideoOS.Management.Server.ConfigurationApi
{
    // The upload request and response members that FileUploadPropertyDefinition names its properties after
    // (the platform's UploadFileChunk sends them under these names).

    internal sealed class FileUploadChunk
    {
        public string ChunkData { get; set; }
        public int Offset { get; set; }
    }

    internal sealed class FileUploadBeginTransferStatusResponse
    {
        public long Size { get; set; }
    }

    internal sealed class FileUploadCompleteStatusResponse
    {
        public string StorageId { get; set; }
    }
}
