namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the property names used for file chunk upload.
    /// </summary>
    public static class FileChunkUploadPropertyName
    {
        /// <summary>
        /// A binary chunk of a file
        /// </summary>
        public const string ChunkData = "ChunkData";

        /// <summary>
        /// The offset in bytes of the chunk within the file
        /// </summary>
        public const string Offset = "Offset";
        
        /// <summary>
        /// The size in bytes of the chunk beeing added
        /// </summary>
        public const string Size = "Size";
        
        /// <summary>
        /// A md5 hash of the chunk beeing added
        /// </summary>
        public const string Checksum = "Checksum";

        /// <summary>
        /// The first time the StorageId is returned by the server call until its commited (as it will change by that operation)
        /// </summary>
        public const string StorageId = "StorageId";

        /// <summary>
        /// The file transfer id for the file transfer
        /// </summary>
        public const string TransferId = "TransferId";
    }
}
