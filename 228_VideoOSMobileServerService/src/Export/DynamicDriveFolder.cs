using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.Mobile.Http.FileSystem;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// A folder of the HTTP server that reads a folder on disk as it is when asked, so that exports
    /// written after it was made are found; the disk folder can be moved with SetNamePath.
    /// </summary>
    internal class DynamicDriveFolder : IFolder
    {
        private string _path;

        public DynamicDriveFolder(string name, string path)
        {
            SetNamePath(name, path);
        }

        public void SetNamePath(string name, string path)
        {
            Name = name;
            _path = path;
        }

        public void AddItem(IResource item)
        {
            throw new NotImplementedException();
        }

        public void RemoveItem(IResource item)
        {
            throw new NotImplementedException();
        }

        public IResource this[string name]
        {
            get
            {
                // Only names inside this folder are resolved, so "..\" cannot leave it.
                if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name == "..")
                    return null;

                var path = Path.Combine(_path, name);
                if (Directory.Exists(path))
                    return new DynamicDriveFolder(name, path);
                if (File.Exists(path))
                    return new DriveFile(name, path);
                return null;
            }
        }

        public IEnumerable<IResource> Items
        {
            get { throw new NotImplementedException(); }
        }

        public IEnumerable<IResource> GetItems(Types types)
        {
            throw new NotImplementedException();
        }

        public IFile Index
        {
            get { return null; }
        }

        public Types Type
        {
            get { return Types.Folder; }
        }

        public string Name { get; private set; }

        public void Dispose()
        {
        }

        /// <summary>
        /// A file on disk; a "&lt;file&gt;.noDownload" marker beside it keeps it from being downloaded
        /// (the marker that export entry files get).
        /// </summary>
        private class DriveFile : IFile
        {
            private readonly string _path;
            private Stream _stream;

            public DriveFile(string name, string path)
            {
                Name = name;
                _path = path;
            }

            public Stream Stream
            {
                get { return _stream ?? (_stream = File.OpenRead(_path)); }
            }

            public bool Download
            {
                get { return true; }
            }

            public bool NoDownload
            {
                get { return File.Exists(_path + ".noDownload"); }
            }

            public bool AllowXframe
            {
                get { return false; }
            }

            public Types Type
            {
                get { return Types.File; }
            }

            public string Name { get; }

            public void Dispose()
            {
                _stream?.Dispose();
            }
        }
    }
}
