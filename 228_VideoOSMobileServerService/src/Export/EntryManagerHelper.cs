using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// The file structure that the entry managers share: each entry in a folder named after its id
    /// (Root\&lt;id&gt;) below the work folder, holding its entry file.
    /// </summary>
    internal static class EntryManagerHelper
    {
        /// <summary>
        /// Reads every entry below the work folder, leaving out the folders of the given names (another
        /// manager's); an entry that cannot be read is logged and skipped.
        /// </summary>
        public static Dictionary<Guid, T> LoadFromFileStructure<T>(string workPath, Func<Guid, string, T> creator,
            IEnumerable<string> excludedFolders)
        {
            var entries = new Dictionary<Guid, T>();
            if (Directory.Exists(workPath))
            {
                LoadFromFolder(workPath, creator, excludedFolders.ToList(), entries);
            }

            return entries;
        }

        private static void LoadFromFolder<T>(string folder, Func<Guid, string, T> creator,
            List<string> excludedFolders, Dictionary<Guid, T> entries)
        {
            foreach (var subFolder in Directory.GetDirectories(folder))
            {
                var name = Path.GetFileName(subFolder);
                if (Guid.TryParse(name, out var id))
                {
                    try
                    {
                        entries[id] = creator(id, subFolder);
                    }
                    catch (Exception e)
                    {
                        Log.Instance.LogError(e, "EntryManagerHelper.LoadFromFileStructure, entry {Path} skipped", subFolder);
                    }
                }
                else if (!excludedFolders.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    LoadFromFolder(subFolder, creator, excludedFolders, entries);
                }
            }
        }

        /// <summary>
        /// Marks the entry files of the entries (files of that extension in their folders) so that they
        /// are never offered for download.
        /// </summary>
        public static void CheckCreateNoDownloadFile(IEnumerable<IExportEntry> entries, string fileExtension)
        {
            CheckCreateNoDownloadFile(entries.Select(entry => entry.FilePath), fileExtension);
        }

        public static void CheckCreateNoDownloadFile(IEnumerable<IInvestigationEntryExt> entries, string fileExtension)
        {
            CheckCreateNoDownloadFile(entries.Select(entry => entry.FilePath), fileExtension);
        }

        private static void CheckCreateNoDownloadFile(IEnumerable<string> folders, string fileExtension)
        {
            foreach (var entryFile in folders.Where(Directory.Exists)
                         .SelectMany(folder => Directory.GetFiles(folder, "*" + fileExtension)))
            {
                if (!File.Exists(entryFile + ".noDownload"))
                {
                    using (File.Create(entryFile + ".noDownload"))
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Moves an entry's folder from the old work folder to the same place below the new one.
        /// </summary>
        public static void MoveEntry(string entryPath, string oldLocation, string newLocation)
        {
            var relativePath = entryPath.Substring(oldLocation.Length).TrimStart('\\', '/');
            var newPath = Path.Combine(newLocation, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(newPath));
            Directory.Move(entryPath, newPath);
        }
    }
}
