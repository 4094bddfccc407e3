using System;
using System.Collections.Generic;
using System.IO;
using VideoOS.DatabaseUtility.MM025;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Static helpers for offline MM025 databases: detecting encryption and reading time-slice
    /// bounds from index files.
    /// </summary>
    class MM025Helper
    {
        /// <summary>
        /// Indicates if any of the provided files is encrypted.
        /// It must be provided index files only. If not, this methos will not return a meaningful answer
        /// as the algorithm just checks the file name extension.
        /// Bug 69695: Manage encryption flags.
        /// </summary>
        /// <param name="indexFiles">List of index files that should be checked</param>
        /// <returns>True if any of the databases are encrypted.</returns>
        public static bool IsEncrypted(List<string> indexFiles)
        {
            // A null or empty list is treated as unencrypted and returns false without creating a
            // decryption object.
            if (indexFiles != null && indexFiles.Count > 0)
            {
                MM025Decryption decryption = new MM025Decryption(indexFiles);
                var encryption = decryption.GetEncryptionType();

                // Both encrypted kinds (with and without compression) count as encrypted; any other
                // encryption type returns false.
                if (encryption == MM025Decryption.EncryptionType.Encrypted || encryption == MM025Decryption.EncryptionType.EncryptedAndCompressed)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Get the start and end time for a single time slice index file.
        /// NB! Only to be used for single (time slice) indexfiles - same as FileStartAndEndTime in PlaybackIndex2 class.
        /// </summary>
        /// <param name="indexFile">The index file name</param>
        internal static bool GetTimeSliceInformation(string indexFile, out DateTime beginTime, out DateTime endTime)
        {
            if (indexFile != null)
            {
                // The decryption check takes a list, so the single index file is wrapped in a
                // one-element list.
                IList<string> indexFiles = new List<string>();
                indexFiles.Add(indexFile);
                var decryption = new MM025Decryption(indexFiles);
                var encryption = decryption.GetEncryptionType();

                // Time bounds are read only from unencrypted databases; any other encryption type
                // falls through to the failure result.
                if (encryption == MM025Decryption.EncryptionType.NotEncrypted)
                {
                    return MM025Database.GetDatabaseTimeSlice(indexFile, out beginTime, out endTime);
                }
            }

            // On failure both outputs are DateTime.MinValue and the method returns false, so
            // callers must test the return value before using the times.
            beginTime = DateTime.MinValue;
            endTime = DateTime.MinValue;
            return false;
        }

        /// <summary>
        /// Throws MM025UtilityException with MissingIndexFile on a null array, any null or missing
        /// file, or an empty array.
        /// </summary>
        internal static void CheckFilesExists(string[] files)
        {
            if (files == null)
                throw new MM025UtilityException("Colud not find the source files", MM025UtilityException.ErrorCode.MissingIndexFile);

            foreach (var file in files)
            {
                if ((file == null) || (!File.Exists(file)))
                    throw new MM025UtilityException("File does not exists", MM025UtilityException.ErrorCode.MissingIndexFile);
            }

            // The empty check runs after the loop; on an empty array the loop does nothing, so
            // this line still catches it.
            if (files.Length == 0)
                throw new MM025UtilityException("No source files specified", MM025UtilityException.ErrorCode.MissingIndexFile);
        }
    }
}
