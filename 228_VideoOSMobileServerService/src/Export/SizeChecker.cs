/*
 * Throttles folder size checks: the folder is scanned at most once per CheckInterval, and the
 * total is compared with the configured limit.
 */
using System;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.Export
{
    internal class SizeChecker
    {
        public string FolderPath { get; private set; }
        public ISizeLimitation SizeLimitation { get; private set; }
        public TimeSpan CheckInterval { get; private set; }
        public DateTime LastCheckedTime { get; private set; }

        public bool Exceeded { get; private set; }

        /// <summary>
        /// The folder's size at the last check that scanned it.
        /// </summary>
        public long LastFolderSizeBytes { get; private set; }

        public SizeChecker(string folderPath, ISizeLimitation sizeLimitation, TimeSpan checkInterval)
        {
            FolderPath = folderPath;
            SizeLimitation = sizeLimitation;
            CheckInterval = checkInterval;
            // Starting the clock at construction means the first scan waits a full interval.
            LastCheckedTime = DateTime.Now;
        }

        public bool IsSizeExceeded()
        {
            // Reset on every call, so calls between scans return false even if the last scan found
            // the limit exceeded.
            Exceeded = false;

            if (DateTime.Now - LastCheckedTime > CheckInterval)
            {
                // When the limit is disabled, && skips the scan and LastFolderSizeBytes keeps its
                // old value. With a 5 minute interval, a call 3 minutes after the last check
                // returns false without scanning.
                Exceeded = SizeLimitation.Enabled && GetFolderSize() > SizeLimitation.MaxSizeBytes;
                LastCheckedTime = DateTime.Now;
            }

            return Exceeded;
        }

        private long GetFolderSize()
        {
            return LastFolderSizeBytes = DirectoryHelper.GetAllFilesSize(FolderPath);
        }
    }
}
