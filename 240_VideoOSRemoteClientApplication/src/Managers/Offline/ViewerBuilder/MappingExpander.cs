/*
 * Flattens a list of folder and file mappings into file mappings with rooted source and
 * destination paths. ExpandToFileMappings checks each entry's runtime type: folder mappings go to
 * ExpandMapping, which lists their files and drops those matching exclude patterns, while file
 * mappings get relative paths rooted against the given bases. Entries of any other type are
 * dropped. Output follows input order, and the files of one folder mapping stay together.
 */
using System;
using System.Collections.Generic;
using System.IO;

using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    internal class MappingExpander
    {
        internal List<ViewerFileMapping> ExpandToFileMappings(DirectoryInfo sourceBaseDir, DirectoryInfo destinationBaseDir, List<ViewerMapping> inputMappings)
        {
            List<ViewerFileMapping> viewerFileMappings = new List<ViewerFileMapping>();

            foreach (ViewerMapping inputMapping in inputMappings)
            {
                ViewerFolderMapping folderMapping = inputMapping as ViewerFolderMapping;
                if(folderMapping != null)
                {
                    List<ViewerFileMapping> fileMappings = ExpandMapping(sourceBaseDir, destinationBaseDir, folderMapping);
                    viewerFileMappings.AddRange(fileMappings);
                    continue;
                }

                ViewerFileMapping fileMapping = inputMapping as ViewerFileMapping;
                if(fileMapping != null)
                {
                    // The incoming file mapping object is changed in place, so the caller's
                    // instance ends up with rooted paths too.
                    if(!Path.IsPathRooted(fileMapping.SourcePath))
                    {
                        fileMapping.SourcePath = Path.Combine(sourceBaseDir.FullName, fileMapping.SourcePath);
                    }
                    if (!Path.IsPathRooted(fileMapping.DestinationPath))
                    {
                        fileMapping.DestinationPath = Path.Combine(destinationBaseDir.FullName, fileMapping.DestinationPath);
                    }
                    viewerFileMappings.Add(fileMapping);
                    continue;
                }
            }
            return viewerFileMappings;
        }

        private List<ViewerFileMapping> ExpandMapping(DirectoryInfo sourceBaseDir, DirectoryInfo destinationBaseDir, ViewerFolderMapping inputFolderMapping)
        {
            List<ViewerFileMapping> fileMappingsForFolder = new List<ViewerFileMapping>();

            string sourcePath;
            // A rooted source is used as is; a relative one is taken from the source base folder.
            if(Path.IsPathRooted(inputFolderMapping.SourcePath))
            {
                sourcePath = inputFolderMapping.SourcePath;
            }
            else
            {
                sourcePath = Path.Combine(sourceBaseDir.FullName, inputFolderMapping.SourcePath);
            }

            DirectoryInfo sourceDir = new DirectoryInfo(sourcePath);
            // A missing source folder gives no mappings and raises no error.
            if (!sourceDir.Exists)
            {
                return fileMappingsForFolder;
            }
            List<DirectoryInfo> foldersToSearch = new List<DirectoryInfo>();
            foldersToSearch.Add(sourceDir);
            if (inputFolderMapping.IncludeSubFolders)
            {
                // Every descendant is added up front, so the loop below reads each folder at its
                // top level only and no file is listed twice.
                foldersToSearch.AddRange(sourceDir.GetDirectories("*", SearchOption.AllDirectories));
            }

            PathHelper pathHelper = new PathHelper();
            foreach (DirectoryInfo currentSearchDir in foldersToSearch)
            {
                List<FileInfo> excludedFiles = new List<FileInfo>();
                // Patterns are applied to each searched folder on its own, so with subfolders
                // included a pattern such as "*.pdb" drops matching files at every level;
                // ExcludePatterns must not be null.
                foreach (string pattern in inputFolderMapping.ExcludePatterns)
                {
                    excludedFiles.AddRange(currentSearchDir.GetFiles(pattern, SearchOption.TopDirectoryOnly));
                }
                List<string> excludedPaths = new List<string>();
                foreach (FileInfo excludedFile in excludedFiles)
                {
                    excludedPaths.Add(excludedFile.FullName.ToLower(System.Globalization.CultureInfo.InvariantCulture));
                }

                // A file is kept when its lowercased full path is not among the excluded paths.
                FileInfo[] includedFiles = currentSearchDir.GetFiles();
                foreach (FileInfo includedFile in includedFiles)
                {
                    if (!excludedPaths.Contains(includedFile.FullName.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
                    {
                        // Keeps the subfolder structure: source "C:\App\Plugins\Foo" and file
                        // "C:\App\Plugins\Foo\sub\a.dll" give "sub\a.dll", which lands at
                        // destination base, mapping destination, then "sub\a.dll".
                        string relativePath = pathHelper.GetRelativePath(sourcePath, includedFile.FullName);
                        ViewerFileMapping mapping = new ViewerFileMapping()
                        {
                            SourcePath = includedFile.FullName,
                            DestinationPath = Path.Combine(destinationBaseDir.FullName, inputFolderMapping.DestinationPath, relativePath)
                        };
                        fileMappingsForFolder.Add(mapping);
                    }
                }
            }

            return fileMappingsForFolder;
        }
    }
}
