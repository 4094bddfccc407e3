/*
 * Finds folders under a source base whose names match culture names, and turns each into a folder
 * mapping that copies the whole folder to the same relative place under a destination base.
 * GetMappings drives the work: FindLanguageFolderDirs walks the tree breadth-first and skips
 * excluded directories along with everything below them. GetIncludedCultures picks cultures from
 * the language mode, and GetLanguageFolderNames turns them into lowercase folder names to match.
 * Names and excluded paths are lowercased with the invariant culture, so matching ignores case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    internal class LanguageFolderMappingsBuilder
    {
        /// <summary>
        /// Chooses which cultures count as language folders: only the selected language, the
        /// default plus the selected, or every culture the runtime knows.
        /// </summary>
        public enum LanguageMode
        {
            SelectedLanguage,
            DefaultAndSelectedLanguage,
            All
        }

        internal List<ViewerMapping> GetMappings(DirectoryInfo sourceBaseDir, string destinationBasePath, DirectoryInfo[] excludeDirs, LanguageMode languageMode)
        {
            List<ViewerMapping> mappings = new List<ViewerMapping>();

            PathHelper pathHelper = new PathHelper();

            var languageFolderDirs = FindLanguageFolderDirs(sourceBaseDir, excludeDirs, languageMode);
            foreach (DirectoryInfo dir in languageFolderDirs)
            {
                // Keeps the found folder's place in the tree, e.g. base "C:\App" and folder
                // "C:\App\Player\da-DK" give "Player\da-DK" under the destination base.
                string relativeFolderPath = pathHelper.GetRelativePath(sourceBaseDir.FullName, dir.FullName);
                ViewerFolderMapping mapping = new ViewerFolderMapping()
                {
                    SourcePath = dir.FullName,
                    DestinationPath = Path.Combine(destinationBasePath, relativeFolderPath),
                    IncludeSubFolders = true,
                };
                mappings.Add(mapping);
            }

            return mappings;
        }

        private List<DirectoryInfo> FindLanguageFolderDirs(DirectoryInfo baseDir, DirectoryInfo[] excludeDirectories, LanguageMode languageMode)
        {
            List<DirectoryInfo> languageFolderDirs = new List<DirectoryInfo>();

            // A missing base yields an empty list instead of letting GetDirectories throw.
            if(!baseDir.Exists)
            {
                return languageFolderDirs;
            }

            // The array itself must not be null, but null entries in it are skipped; full names
            // are lowercased so later comparisons ignore case.
            string[] excludes = excludeDirectories
                .Where(excluded => excluded != null)
                .Select(excluded => excluded.FullName.ToLower(CultureInfo.InvariantCulture))
                .ToArray();

            CultureInfo[] languagesToInclude = GetIncludedCultures(languageMode);
            string[] includedLanguageFolderNames = GetLanguageFolderNames(languagesToInclude);

            List<DirectoryInfo> dirsToSearch = new List<DirectoryInfo>();
            dirsToSearch.Add(baseDir);
            // Works as a queue: the first entry is taken and its children go to the back, so
            // folders are visited level by level.
            while (dirsToSearch.Count > 0)
            {
                DirectoryInfo currentDir = dirsToSearch.ElementAt(0);
                dirsToSearch.RemoveAt(0);
                // An excluded folder is neither expanded nor matched, so its whole subtree is left
                // out.
                if (!excludes.Contains(currentDir.FullName.ToLower(CultureInfo.InvariantCulture)))
                {
                    // Children are queued before the name check, so a matching language folder is
                    // still searched and a nested match below it is added as well.
                    dirsToSearch.AddRange(currentDir.GetDirectories());
                    if (includedLanguageFolderNames.Contains(currentDir.Name.ToLower(CultureInfo.InvariantCulture)))
                    {
                        languageFolderDirs.Add(currentDir);
                    }
                }
            }
            return languageFolderDirs;
        }

        private CultureInfo[] GetIncludedCultures(LanguageMode languageMode)
        {
            CultureInfo[] cultures;
            switch (languageMode)
            {
                case LanguageMode.SelectedLanguage:
                    cultures = new CultureInfo[] { LanguageControl.SelectedLanguage };
                    break;

                case LanguageMode.DefaultAndSelectedLanguage:
                    cultures = new CultureInfo[] { LanguageControl.DefaultLanguage, LanguageControl.SelectedLanguage };
                    break;

                case LanguageMode.All:
                    cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
                    break;

                // Any value not listed above falls back to the same set as
                // DefaultAndSelectedLanguage.
                default:
                    cultures = new CultureInfo[] { LanguageControl.DefaultLanguage, LanguageControl.SelectedLanguage };
                    break;
            }

            return cultures;
        }

        private string[] GetLanguageFolderNames(CultureInfo[] languagesToInclude)
        {
            // Joins the runtime culture list with the wanted cultures on Name, so only names that
            // exist in both survive; when default and selected are the same culture the name
            // appears twice, which does not change the Contains check.
            string[] includedLanguageFolderNames = CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Join(languagesToInclude, ci => ci.Name, included => included.Name, (ci, included) => ci.Name.ToLower(CultureInfo.InvariantCulture))
                .ToArray();

            return includedLanguageFolderNames;
        }
    }
}
