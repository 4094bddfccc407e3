/*
 * Builds the ordered list of folder mappings used to copy a viewer build. The viewer folder is
 * required and is mapped twice. The Intel MFX plug-in, help image, application, runtime and
 * resource folders are each added only when they exist on disk.
 */
namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder;

using Common.Plugin;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

internal class ApplicationMappingsBuilder
{
    /// <summary>
    /// Destination paths are used exactly as passed in. The order of the result follows the checks
    /// below: the viewer twice, then the plug-in, help images, application, runtimes and resources.
    /// </summary>
    internal static List<ViewerMapping> GetMappings(DirectoryInfo viewerFolderDir, DirectoryInfo applicationDir, DirectoryInfo intelMfxPluginDir, DirectoryInfo helpImagesFolderDir, DirectoryInfo runtimesFolderDir, DirectoryInfo resourcesFolderDir, string relativeDestinationPath, string relativeDestinationMainFolder,
        string relativeViewerDestinationPath, string relativeApplicationDestinationPath, string relativeIntelMfxPluginDestinationPath, string relativeHelpImagesFolderDestinationPath, string relativeRuntimesFolderDestinationPath, string relativeResourcesFolderDestinationPath, string[] excludeFilePatterns)
    {
        List<ViewerMapping> mappings = [];

        // The first mapping copies the whole viewer tree to relativeDestinationPath; the second
        // copies only its top-level files to relativeViewerDestinationPath.
        if (viewerFolderDir.Exists)
        {
            mappings.Add(new ViewerFolderMapping
            {
                IncludeSubFolders = true,
                SourcePath = viewerFolderDir.FullName,
                DestinationPath = relativeDestinationPath
            });
            mappings.Add(new ViewerFolderMapping
            {
                IncludeSubFolders = false,
                SourcePath = viewerFolderDir.FullName,
                DestinationPath = relativeViewerDestinationPath,
            });
        }
        else
        {
            // A missing viewer folder stops the build with DirectoryNotFoundException, while any
            // other missing folder is just skipped.
            throw new DirectoryNotFoundException(string.Format(CultureInfo.InvariantCulture, "Player source folder doesn't exist. {0}", viewerFolderDir));
        }

        if (intelMfxPluginDir.Exists)
        {
            mappings.Add(new ViewerFolderMapping
            {
                IncludeSubFolders = true,
                SourcePath = intelMfxPluginDir.FullName,
                DestinationPath = relativeIntelMfxPluginDestinationPath
            });
        }

        if (helpImagesFolderDir.Exists)
        {
            mappings.Add(new ViewerFolderMapping
            {
                IncludeSubFolders = true,
                SourcePath = helpImagesFolderDir.FullName,
                DestinationPath = relativeHelpImagesFolderDestinationPath
            });
        }

        // The application folder contributes only its top-level files, filtered by the caller's
        // exclude patterns.
        if (applicationDir.Exists)
        {
            var applicationMapping = new ViewerFolderMapping
            {
                IncludeSubFolders = false,
                SourcePath = applicationDir.FullName,
                DestinationPath = relativeApplicationDestinationPath
            };
            applicationMapping.ExcludePatterns.AddRange(excludeFilePatterns);
            mappings.Add(applicationMapping);
        }

        if (runtimesFolderDir.Exists)
        {
            mappings.Add(new ViewerFolderMapping
            {
                IncludeSubFolders = true,
                SourcePath = runtimesFolderDir.FullName,
                DestinationPath = relativeRuntimesFolderDestinationPath
            });
        }

        if (resourcesFolderDir.Exists)
        {
            mappings.Add(new ViewerFolderMapping
            {
                IncludeSubFolders = true,
                SourcePath = resourcesFolderDir.FullName,
                DestinationPath = relativeResourcesFolderDestinationPath
            });
        }

        return mappings;
    }
}
