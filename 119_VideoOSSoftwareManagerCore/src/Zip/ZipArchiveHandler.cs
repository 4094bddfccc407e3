/*
 * Opens an archive file and, only if a fixed tag sits at a fixed byte offset, wraps it through the
 * supplied factory so that its entries can be searched, extracted into a directory and later
 * removed again. Construction does not throw for a missing, unreadable or untagged file; it leaves
 * IsValid false, and the find, extract and undo methods then throw InvalidOperationException. The
 * file stream stays open for the handler's lifetime and is shared with the archive, so Dispose
 * releases both. Each extracted or deleted path is checked against the destination directory
 * before use.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Zip
{
    /// <summary>
    /// Winzip client
    /// </summary>
    internal class ZipArchiveHandler : IDisposable
    {
        private static readonly byte[] _winzipTag = Encoding.ASCII.GetBytes("_winzip_");
        /// <summary>
        /// This is the byte position of the tag, counted from the start of the file. ContainsTag
        /// shows how it is tested.
        /// </summary>
        private const long _winzipTagOffset = 608;

        private Stream _stream;
        private IZipArchive _zipArchive;

        public bool IsValid
        {
            get { return _zipArchive != null; }
        }

        /// <summary>
        /// ArgumentNullException derives from ArgumentException, so a null factory for a tagged
        /// file is caught below and leaves the handler invalid instead of escaping. A missing file
        /// raises FileNotFoundException, which is an IOException and is swallowed the same way.
        /// </summary>
        public ZipArchiveHandler(string archivePath, IZipArchiveFactory zipArchiveFactory)
        {
            try
            {
                _stream = new FileStream(archivePath, FileMode.Open, FileAccess.Read);
                if (ContainsTag(_stream, _winzipTag, _winzipTagOffset))
                {
                    if (zipArchiveFactory == null)
                    {
                        throw new ArgumentNullException("zipArchiveFactory");
                    }
                    _zipArchive = zipArchiveFactory.Create(_stream);
                }
            }
            catch (ArgumentException)
            {
            }
            catch (IOException)
            {
            }
            catch (InvalidDataException)
            {
            }
        }

        public string FindFile(string filename)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException("Specified archive is not valid");
            }

            // This matches on the entry's file name only, ignoring case and folder, and returns
            // the full in-archive path of the first match: "SETUP.EXE" finds "bin/setup.exe" and
            // returns "bin/setup.exe". It returns null when nothing matches.
            var file = _zipArchive.Entries.FirstOrDefault(f => f.Name.Equals(filename, StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                return null;
            }
            return file.FullName;
        }

        public string FindFileWithPartialName(string partialFileName)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException("Specified archive is not valid");
            }

            // Unlike FindFile, this substring test is case-sensitive, and when several names
            // contain the text the first entry in archive order wins.
            var file = _zipArchive.Entries.FirstOrDefault(f => f.Name.Contains(partialFileName));
            if (file == null)
            {
                return null;
            }
            return file.FullName;
        }

        public void ExtractToDirectory(string destinationDir)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException("Specified archive is not valid");
            }

            foreach (var entry in _zipArchive.Entries)
            {
                // Resolving to a full path collapses ".." segments, so an entry such as "../x.dll"
                // lands outside destinationDir and is rejected. Entries already written stay on
                // disk when this throws.
                var destPath = Path.GetFullPath(Path.Combine(destinationDir, entry.FullName));
                if (!IsInsideDirectory(destinationDir, destPath))
                {
                    throw new InvalidDataException(string.Format("Archive entry '{0}' lies outside the destination directory", entry.FullName));
                }

                // Directory entries have an empty Name and a FullName that ends in a separator.
                // For "bin/", GetDirectoryName of the resolved path therefore yields the bin
                // folder itself.
                if (string.IsNullOrEmpty(entry.Name))
                {
                    // this is a dir
                    Directory.CreateDirectory(Path.GetDirectoryName(destPath));
                }
                else
                {
                    // for some reason zip doesn't always put files before checking for dirs...
                    var dir = Path.GetDirectoryName(destPath);
                    if(!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    var destinationFile = new FileInfo(destPath);
                    // Clearing read-only on an existing file lets the overwrite succeed. For a
                    // path with no file yet, RemoveReadOnly simply returns false.
                    destinationFile.RemoveReadOnly();
                    entry.ExtractToFile(destPath, true);
                }
            }
        }

        public void UndoExtract(string destinationDir)
        {
            if (!IsValid)
            {
                throw new InvalidOperationException("Specified archive is not valid");
            }

            // files first
            foreach (var entry in _zipArchive.Entries.Where(e => !string.IsNullOrEmpty(e.Name)))
            {
                try
                {
                    var destPath = Path.GetFullPath(Path.Combine(destinationDir, entry.FullName));
                    if (!IsInsideDirectory(destinationDir, destPath))
                    {
                        // Entries that would resolve outside the destination are skipped, so they
                        // do not fail the whole undo.
                        continue;
                    }
                    File.Delete(destPath);
                }
                catch (IOException)
                { }
                catch (UnauthorizedAccessException)
                { }
            }

            // then dirs 
            // (longest dir names first to make sure we don't try to di elete a folder with contents)
            foreach (var entry in _zipArchive.Entries.Where(e => string.IsNullOrEmpty(e.Name)).OrderByDescending(e => e.FullName.Length))
            {
                try
                {
                    var destPath = Path.GetFullPath(Path.Combine(destinationDir, entry.FullName));
                    if (!IsInsideDirectory(destinationDir, destPath))
                    {
                        continue;
                    }
                    // Directory.Delete without recursion fails with IOException on a folder that
                    // still has contents, and that exception is swallowed, so folders holding
                    // files not from the archive survive. Folders that were created only as
                    // parents of files, without an entry of their own, are not removed.
                    Directory.Delete(destPath);
                }
                catch (IOException)
                { }
                catch (UnauthorizedAccessException)
                { }
            }
        }
        
        private static bool IsInsideDirectory(string baseDir, string fullPath)
        {
            // An empty base means the current directory. The trailing separator stops a sibling
            // folder from matching: with base C:\out, C:\out\a.txt passes but C:\outer\a.txt does
            // not. The second test accepts the base folder itself, because C:\out plus a separator
            // equals C:\out\.
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)
                || string.Equals(fullPath + Path.DirectorySeparatorChar, basePath, StringComparison.OrdinalIgnoreCase);
        }

        private static bool ContainsTag(Stream stream, byte[] tag, long offset)
        {
            var buffer = new byte[tag.Length];
            try
            {
                // Seek returns the new position, and a short read gives fewer bytes than the tag,
                // so a file too small to hold the tag yields false instead of throwing.
                return stream.Seek(offset, SeekOrigin.Begin) == offset
                   && stream.Read(buffer, 0, buffer.Length) == buffer.Length
                   && buffer.SequenceEqual(tag);
            }
            finally
            {
                // The stream is always rewound, even after a mismatch or an exception, so the
                // factory reads the archive from its first byte.
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Fields are set to null after disposing, so a second Dispose does nothing and
                // IsValid reads false afterwards.
                if (_zipArchive != null)
                {
                    _zipArchive.Dispose();
                    _zipArchive = null;
                }

                if (_stream != null)
                {
                    _stream.Dispose();
                    _stream = null;
                }
            }
        }

        #endregion
    }
}
