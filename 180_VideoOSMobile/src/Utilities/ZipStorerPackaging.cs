using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// .Net packaging version of the zipstorer functionality.
    /// </summary>
    public class ZipStorerPackaging : IDisposable
    {
        private Package _zipPackage;
        private bool _disposed;

        #region Public methods
        // Static constructor. Create or open a Zip package, storing the reference to it
        public static ZipStorerPackaging Create(string fileName)
        {
            // If the file is opened via FileMode.Create it will truncate existing
            // files. Open the file with OpenOrCreate;
            FileMode _FileMode = FileMode.OpenOrCreate;

            ZipStorerPackaging zip = new ZipStorerPackaging();
            zip._zipPackage = Package.Open(fileName, _FileMode);
            return zip;
        }

        // Static constructor. Open an existing Zip package for adding
        public static ZipStorerPackaging Open(string fileName)
        {
            ZipStorerPackaging zip = new ZipStorerPackaging();
            // FileMode.Open throws if the file does not exist.
            zip._zipPackage = Package.Open(fileName, FileMode.Open);
            return zip;
        }

        // Add full contents of a file into the Zip storage
        public void AddFile(CompressionOption method, string pathName, bool flush = false)
        {
            // clean up the path as used in the zip file
            string filenameInZip = @".\" + Path.GetFileName(pathName);
            // Only the file name is kept. Files with the same name from different folders map to
            // the same part, and the later one replaces the earlier.
            AddFile(method, pathName, filenameInZip, flush);
        }

        // Add full contents of a file into the Zip storage
        public void AddFile(CompressionOption method, string pathName, string filenameInZip, bool flush = false)
        {
            // Create URI part path
            Uri uri = PackUriHelper.CreatePartUri(new Uri(filenameInZip, UriKind.Relative));

            // CreatePart throws if the part URI already exists, so the existing part is removed
            // first and then replaced.
            if (_zipPackage.PartExists(uri))
                _zipPackage.DeletePart(uri);

            // The part is created with an empty content type.
            PackagePart packagePart = _zipPackage.CreatePart(uri, string.Empty, method);

            // Copy bytes to package output stream
            using (FileStream fileStream = new System.IO.FileStream(pathName, FileMode.Open, FileAccess.Read))
            {
                using (Stream stream = packagePart.GetStream())
                {
                    int bufferSize = BufferSizeDeterminer.GetBufferSize(fileStream.Length);

                    fileStream.CopyTo(stream, bufferSize);
                }
            }
            // Without flush, the written parts reach the file only when the package is flushed or
            // closed.
            if (flush)
                _zipPackage.Flush();
        }


        /// <summary>
        /// Close and file stream as needed
        /// </summary>
        public void Close()
        {
            if (_zipPackage != null)
            {
                _zipPackage.Close();
            }
            // Setting the field to null makes a repeated Close or Dispose do nothing.
            _zipPackage = null;
        }
        #endregion

        #region IDisposable Members
        // IDispose
        public void Dispose()
        {
            Dispose(true);
        }

        ~ZipStorerPackaging()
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
                }
            }
            catch (Exception ex)
            {
                Log.Log.Error("ZipStorerPackaging.Dispose(bool)", ex.Message);
            }
            // Set even when Close throws, so disposal is attempted only once.
            _disposed = true;
        }
        #endregion

    }
}
