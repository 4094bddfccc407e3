/*
 * Converts paths to and from a form relative to a data directory. GetRelativePathIfPossible strips
 * the directory prefix, and GetAbsolutePath joins a relative path back onto the directory while
 * leaving URIs and rooted paths unchanged.
 */
using System;
using System.IO;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// OfflineUtil Class.
    /// </summary>
    public static class OfflineUtil
    {

        /// <summary>
        /// Gets the relative path if possible.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="dataDirectory">The data directory.</param>
        public static string GetRelativePathIfPossible(string source, string dataDirectory)
        {
            // The prefix test ignores case and uses the current culture; a source outside the
            // directory is returned unchanged.
            if (!String.IsNullOrWhiteSpace(dataDirectory)
                && source.StartsWith(dataDirectory, true, null))
            {
                return source.Substring(GetPathLength(dataDirectory));
            }
            return source;
        }

        /// <summary>
        /// Gets the absolute path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="dataDirectory">The data directory.</param>
        public static string GetAbsolutePath(string path, string dataDirectory)
        {
            if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(dataDirectory))
                return path;

            // Check if this is for a URI first.
            try
            {
                // A relative path makes the Uri constructor throw, and any scheme other than the
                // four listed reaches the throw below. The empty catch sends both cases on to the
                // file-system checks.
                var localUri = new UriBuilder(new Uri(path, UriKind.Absolute));
                if (localUri.Scheme == "http")
                    return path;
                if (localUri.Scheme == "file")
                    return path;
                if (localUri.Scheme == "ftp")
                    return path;
                if (localUri.Scheme == "about")
                    return path;

                throw new NotImplementedException("GetAbsolutePath only supports http, file and ftp");
            }
            catch { }

            if (Path.IsPathRooted(path))
                return path;

            return Path.Combine(dataDirectory, path);
        }

        /// <summary>
        /// Counts the separator after the directory. For C:\Data the length is 8, so C:\Data\a.avi
        /// becomes a.avi; C:\Data\ already ends with the separator and also gives 8.
        /// </summary>
        private static int GetPathLength(string basePath)
        {
            int targetIndex;
            if (basePath.EndsWith("\\"))
            {
                targetIndex = basePath.Length;
            }
            else
            {
                targetIndex = basePath.Length + 1;
            }
            return targetIndex;

        }
    }
}
