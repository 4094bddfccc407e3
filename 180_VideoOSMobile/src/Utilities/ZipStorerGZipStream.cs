using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// GZip version of the zipstorer functionality.
    /// </summary>
    public class ZipStorerGZipStream : IDisposable
    {
        private FileStream _zipFile;
        private bool _disposed;

        #region Public methods
        // Static constructor. Create a file, storing the reference to the file stream
        public static ZipStorerGZipStream Create(string fileName)
        {
            ZipStorerGZipStream zip = new ZipStorerGZipStream();
            // File.Create truncates an existing file.
            zip._zipFile = File.Create(fileName);
            return zip;
        }

        // Static constructor. Open an existing file for writing
        public static ZipStorerGZipStream Open(string fileName)
        {
            ZipStorerGZipStream zip = new ZipStorerGZipStream();
            // FileMode.Create truncates an existing file, so no old bytes remain after the new data.
            zip._zipFile = File.Open(fileName, FileMode.Create, FileAccess.Write);
            return zip;
        }

 
        // Add full contents of a file into the Zip storage
        public void AddFile(string pathName)
        {
            using (FileStream fs = File.OpenRead(pathName))
            {
                // This GZipStream is opened with leaveOpen, so disposing it keeps
                // _zipFile open for later calls.
                using (GZipStream gStream = new GZipStream(this._zipFile, CompressionMode.Compress, true))
                {
                    fs.CopyTo(gStream);
                }
            }
        }



        /// <summary>
        /// Close and file stream as needed
        /// </summary>
        public void Close()
        {
            if (_zipFile != null)
            {
                _zipFile.Close();
            }
        }
        #endregion

        #region IDisposable Members
        // IDispose
        public void Dispose()
        {
            Dispose(true);
        }

        ~ZipStorerGZipStream()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    Close();

                    VideoOS.Mobile.Portable.Utilities.Disposing.DisposeMember(ref _zipFile);
                }
            }
            catch (Exception ex)
            {
                Log.Log.Error("ZipStorerPackaging.Dispose(bool)", ex.Message);
            }
            // Set even if cleanup throws, so a later Dispose does not try again.
            _disposed = true;
        }
        #endregion


    }
}
