using System;

namespace VideoOS.Central.Shared.Info
{
    /// <summary>
    /// Identifies a bookmark by alarm, time and camera
    /// </summary>
    [Serializable]
    public class BookmarkId
    {
        public long AlarmId;
        public long Tick;
        public string CameraGuid;

        /// <summary>
        /// The tick is read back as a DateTime of unspecified kind.
        /// </summary>
        public BookmarkId(long alarmId, long tick, string cameraGuid)
        {
            AlarmId = alarmId;
            Tick = tick;
            CameraGuid = cameraGuid;
        }

        /// <summary>
        /// Time of the bookmark
        /// </summary>
        public DateTime Time
        {
            get { return new DateTime(Tick); }
        }
    }
}
