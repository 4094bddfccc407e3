namespace VideoOS.RemoteClient.Application.Data.Export.Extensions {
    using System;
    using System.IO;

    internal static class DirectoryInfoExtensions {
        /// <summary>
        /// Gets the disk size of the given directory.
        /// </summary>
        /// <param name="directory">The root directory.</param>
        /// <param name="includeSubDirs">True to include subdirectories.</param>
        /// <returns>A value larger than or equal to zero on success, otherwise negative (typically -1). Example reasons for failure could be that access to the directory was denied due to lack off credentials or that the user does not have sufficient rights to access the directory or a part of the tree.</returns>
        public static long GetDirectorySize(this DirectoryInfo directory, bool includeSubDirs = true) {
            // Returns -1 for a folder that is missing or offline.
            if (!directory.Exists || (directory.Attributes.HasFlag(FileAttributes.Offline))) {
                // Not available, can be a network disk that is dismounted, or something similar.
                return -1;
            }

            bool hadError = false;

            long size = 0;

            // Any file or subfolder that cannot be read makes the whole result -1, never a partial
            // size.
            try {
                foreach (var file in directory.GetFiles()) {
                    size += SafeFileLength(file, out hadError);
                    if (hadError) {
                        return -1;
                    }
                }

                if (includeSubDirs && !hadError) {
                    foreach (var subDirectory in directory.GetDirectories()) {
                        // The recursive call uses the default argument, so subfolders are always
                        // measured in full.
                        var subDirectorySize = GetDirectorySize(subDirectory);
                        if (subDirectorySize < 0) {
                            return -1;
                        }

                        size += subDirectorySize;
                    }
                }
            } catch (Exception) {
                // Access denied, etc..
                return -1;
            }

            return hadError ? -1 : size;
        }

        private static long SafeFileLength(this FileInfo file, out bool hadError) {
            hadError = false;
            try {
                // Offline files count as errors, so a folder holding any of them reports -1.
                if (file.Attributes.HasFlag(FileAttributes.Offline)) {
                    // Cloud storage?
                    hadError = true;
                    return 0;
                }
                return file.Length;
            } catch (Exception) {
                hadError = true;
                return 0;
            }
        }
    }
}
