/*
 * Copies a single file, or a file together with its same-named companions, into a destination
 * directory using asynchronous stream copies. Both methods create the destination directory first
 * and overwrite any file of the same name already there.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    internal static class FileCopy
    {
        private static readonly IEnumerable<string> _emptyIgnoreList = new string[0];

        internal static async Task<IEnumerable<string>> CopyAllFilesInDirectoryWithSameNameAsync(string primaryFilename, string destinationDirectory, IEnumerable<string> extentionsToIgnore = null)
        {
            if (extentionsToIgnore == null)
            {
                extentionsToIgnore = _emptyIgnoreList;
            }
            // Picks each file in the source directory whose name is the primary name followed by a
            // dot; e.g. C:\data\roads.shp gives roads.shp, roads.dbf and roads.prj. Ignored
            // extensions are compared case-insensitively and include the dot, so entries take the
            // form .prj.
            var files = Directory
                .EnumerateFiles(Path.GetDirectoryName(primaryFilename),
                    $"{Path.GetFileNameWithoutExtension(primaryFilename)}.*")
                .Where(i => extentionsToIgnore.All(extToIgnore => 
                    !string.Equals(Path.GetExtension(i), extToIgnore, System.StringComparison.OrdinalIgnoreCase)))
                .ToList();

            // CreateDirectory does nothing if the directory already exists.
            System.IO.Directory.CreateDirectory(destinationDirectory);

            foreach (var fileName in files)
            {
                using (var SourceStream = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                using (var DestinationStream =
                    System.IO.File.Create(Path.Combine(destinationDirectory, Path.GetFileName(fileName))))
                {
                    await SourceStream.CopyToAsync(DestinationStream);
                }
            }

            // Returns bare file names, not paths, in enumeration order.
            return files.Select(x => Path.GetFileName(x));
        }

        internal static async Task<string> CopyFileAsync(string sourceFileName, string destinationDirectory)
        {
            System.IO.Directory.CreateDirectory(destinationDirectory);

            var destinationFileName = System.IO.Path.Combine(destinationDirectory,
                System.IO.Path.GetFileName(sourceFileName));

            using (var SourceStream = System.IO.File.Open(sourceFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            using (var DestinationStream = System.IO.File.Create(destinationFileName))
            {
                await SourceStream.CopyToAsync(DestinationStream);
            }

            // Returns the full destination path, unlike the name-only list above.
            return destinationFileName;
        }
    }
}
