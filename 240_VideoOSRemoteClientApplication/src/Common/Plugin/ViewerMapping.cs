using System.Collections.Generic;
using System.IO;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// Paths default to empty strings so that ToString and callers never see null.
    /// </summary>
    public abstract class ViewerMapping
    {
        /// <summary>
        /// Construct
        /// </summary>
        public ViewerMapping()
        {
            SourcePath = string.Empty;
            DestinationPath = string.Empty;
        }

        /// <summary>
        /// Source path. Source to be used to find files to include in the map.
        /// </summary>
        public string SourcePath { get; set; }

        /// <summary>
        /// Destination path. New destination place for the file or files.
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// Description of the object.
        /// </summary>
        /// <returns>object description.</returns>
        public override string ToString()
        {
            return "[" + GetSourceToDestinationString() + "]";
        }

        /// <summary>
        /// Generate a string with the source and destination paths
        /// </summary>
        /// <returns>String description of the object</returns>
        protected string GetSourceToDestinationString()
        {
            return SourcePath + " -> " + DestinationPath;
        }
    }

    public class ViewerFolderMapping : ViewerMapping
    {
        /// <summary>
        /// Construct
        /// </summary>
        public ViewerFolderMapping()
        {
            IncludeSubFolders = false;
            // Starts empty so that string.Join in ToString always has a list to join.
            ExcludePatterns = new List<string>();
        }

        /// <summary>
        /// Include sub folders. Search pattern determines impact on included folders.
        /// </summary>
        public bool IncludeSubFolders { get; set; }

        /// <summary>
        /// Excluded file patterns for this mapping.
        /// </summary>
        public List<string> ExcludePatterns { get; set; }

        /// <summary>
        /// Description of the node.
        /// </summary>
        /// <returns>node description.</returns>
        public override string ToString()
        {
            // Example output: "[a -> b, IncludeSubFolders=True, ExcludePatterns={*.tmp, *.log}]".
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("[");

            stringBuilder.Append(GetSourceToDestinationString());

            stringBuilder.Append(", IncludeSubFolders=");
            stringBuilder.Append(IncludeSubFolders);

            stringBuilder.Append(", ExcludePatterns={");
            stringBuilder.Append(string.Join(", ", ExcludePatterns));
            stringBuilder.Append("}]");

            return stringBuilder.ToString();
        }
    }

    public class ViewerFileMapping : ViewerMapping
    {

        /// <summary>
        /// Construct
        /// </summary>
        public ViewerFileMapping()
        {
        }
    }

    public class ViewerMappingHelper
    {
        /// <summary>
        /// Create mapping for full content of the sourceBasePath
        /// </summary>
        /// <param name="sourceBasePath">Source path. Exclude patterns and destination not copied.</param>
        /// <returns>Resulting mappings, list may be empty</returns>
        public static List<ViewerMapping> GetFullContentMapping(DirectoryInfo sourceBasePath)
        {
            // The sourceBasePath argument is not read; the result is always a single folder
            // mapping.
            var mappings = new List<ViewerMapping>();

            // Empty source and destination paths with subfolders included copy the whole tree into
            // the destination root.
            var fileMapping = new ViewerFolderMapping
            {
                // No source -> destination mapping, just get the contents into the destination folder
                SourcePath = "",
                DestinationPath = "",
                IncludeSubFolders = true
            };
            mappings.Add(fileMapping);

            return mappings;
        }
    }
}
