using System;
using System.Collections.Generic;

namespace VideoOS.Central.Shared.Alarm
{
    /// <summary>
    /// Management information for an alarm, i.e. its bookmarks
    /// </summary>
    [Serializable]
    public class AlarmManagementInfo
    {
        public long AlarmId;
        public List<Bookmark> Bookmarks;

        /// <summary>
        /// Starts with an empty list, so the bookmark list is never null after construction.
        /// </summary>
        public AlarmManagementInfo()
        {
            Bookmarks = new List<Bookmark>();
        }
    }
}
