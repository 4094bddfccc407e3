namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Extensions.Logging;
    using VideoOS.Mobile.Portable;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

    /// <summary>
    /// Export of files, devoid of export maker operating in background.
    /// These are either disk-export components or the bulk export. 
    /// </summary>
    internal class FileExport : IExportSubEntry
    {
        private int _state;
        private readonly IExportEntry _entry;

        public FileExport(IExportEntry entry)
        {
            _entry = entry;
        }

        public void Process(IEnumerable<CameraRelatedItems> camera, ISizeLimitation sizeLimitation, IExportOperations exportOperations)
        {
            // Presently not existing in use.
        }

        public void Close()
        {
        }
        
        public int State => _state;
        
        public string ExportName => _entry.Params.ExportName;

        /// <summary>
        /// Handle a chunk of an incoming download file
        /// </summary>
        /// <param name="data">Data to write</param>
        /// <param name="totalBytesReceived">For a file being downloaded: Total bytes received. -1 For other exports</param>
        /// <param name="fileTotalBytes">For a file being downloaded: Total file of bytes expected. -1 for other exports</param>
        /// <param name="exportOperations">Allow access to deleting exports</param>
        public void Process(byte[] data, long totalBytesReceived, long fileTotalBytes, IExportOperations exportOperations)
        {
            try
            {
                // Each chunk is appended to the file. Chunks must therefore arrive in order and
                // only once.
                WriteDataToFile(data, _entry.Params.ExportName);
            
                // We're done when we receive the entire file
                if (totalBytesReceived >= fileTotalBytes)
                {
                    _state = (int)ServerState.Completed;
                }
                else
                {
                    // This is a percentage of the bytes received: 512 of 2048 gives 25.
                    _state = (int)(totalBytesReceived / (double)fileTotalBytes * 100);
                }
            }
            catch (Exception ex)
            {
                // Errors with data transfer can mean: No disk space.
                exportOperations.Deleter.Invoke(_entry.Params.ExportId, _entry.Params.InvestigationId, null);
                
                Log.Instance.LogError(ex, $"{nameof(FileExport)}.{nameof(Process)}");
                _state = -1;
            }            
        }

        private void WriteDataToFile(byte[] data, string fileName)
        {
            using (var destStream = new FileStream(_entry.FilePath + "\\" + fileName, FileMode.Append, FileAccess.Write))
            {
                destStream.Write(data, 0, data.Length);
            }
        }
    }
}
