/*
 * Reserves a randomly named folder under the system temp path, creates it only when Create is
 * called, and on Dispose removes it together with all its contents. Before deleting, every file in
 * the tree is reset to normal attributes so that read-only files do not block the recursive
 * delete.
 */
using System;
using System.IO;

namespace VideoOS.SoftwareManager.Core.Utils
{
    /// <summary>
    /// Manages creation and cleanup of temporary directory
    /// </summary>
    public class TempDirectoryHandler : IDisposable
    {
        private string _tempDir;
        private bool _created;

        public TempDirectoryHandler()
        {
            // Only the path is chosen here. Path.GetRandomFileName gives a name such as
            // "abcd1234.xyz", and dropping the extension leaves "abcd1234".
            _tempDir = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));
        }

        public string Create()
        {
            Directory.CreateDirectory(_tempDir);
            _created = true;
            return _tempDir;
        }

        private static void SetNormalAttributes(string currentDir)
        {
            if (Directory.Exists(currentDir))
            {
                string[] subDirs = Directory.GetDirectories(currentDir);
                foreach (string dir in subDirs)
                {
                    SetNormalAttributes(dir);
                }

                string[] files = Directory.GetFiles(currentDir);
                foreach (string file in files)
                {
                    // Setting Normal clears the read-only flag, which would otherwise make
                    // Directory.Delete fail on that file. Folder attributes are left unchanged.
                    File.SetAttributes(file, FileAttributes.Normal);
                }
            }
        }

        public void Dispose()
        {
            // Dispose does nothing if Create was never called, so an unused handler never touches
            // the file system.
            if (_created)
            {
                SetNormalAttributes(_tempDir);
                Directory.Delete(_tempDir, true);
            }
        }
    }
}
