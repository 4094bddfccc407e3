using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A interface that defines the ability to synchronize uploading of large files.
    /// </summary>
    public interface IFileUploadSynchronizer : IDisposable
    {
        /// <summary>
        /// Upload a file to the failover server if needed. Calls a delegate if upload is needed.
        /// </summary>
        /// <param name="recorderId">The RecorderId.</param>
        /// <param name="fileId">The file Id.</param>
        /// <param name="timeout">The max time to wait for file to exist after timeout</param>
        /// <param name="existsFunc">A function that keeps the info needed to check if file exists on far end.</param>
        /// <param name="uploadFunc">A function that keeps the info needed to upload the file.</param>
        /// <returns>True if the file will exist on the far end.</returns>
        bool Upload(Guid recorderId, string fileId, TimeSpan timeout, FileExistsFunction existsFunc, FileUploadFunction uploadFunc);
    }
}
